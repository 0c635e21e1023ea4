namespace game.mono.data
{
    /// <summary>
    ///     巡逻徘徊模式
    /// </summary>
    public enum PatrolMode
    {
        /// <summary>
        /// None is 0, so a default value means no patrol.
        /// </summary>
        None,

        /*点范围的徘回*/
        Round,

        /*区域徘回*/
        EventArea,

        /*路径的单向循环*/
        PathOneWay,

        /*路径的往返*/
        PathPingPone
    }
}

namespace game.mediator.enums
{
    /// <summary>
    ///     面板派系 三种派系，控制互斥关系
    /// </summary>
    public enum MediatorType
    {
        /*基本面板*/
        Base,

        //可与基本面板共存的面板
        Free,

        //涵盖一切遮蔽性面板
        Cover,

        /// <summary>
        /// Panel type for children, between Cover and Customized.
        /// </summary>
        Child,

        //自定义面板
        Customized,

        //临时面板
        Temporary
    }
}

namespace game.mono.data
{
    /// <summary>
    ///     拾取策略
    /// </summary>
    public enum DropPickPolicy
    {
        /*独享也就是，第一个玩家唯一*/
        Solo,

        /*保护模式，只有归属用户能拾取*/
        Protected,

        /*多人共享*/
        Share
    }
}

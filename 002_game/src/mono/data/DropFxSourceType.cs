namespace game.mono.data
{
    /// <summary>
    ///     掉落几何的方式
    /// </summary>
    public enum DropFxSourceType
    {
        /*none*/
        None,
        /*资源类型*/
        Asset,
        /*数据类型*/
        Data
    }
}

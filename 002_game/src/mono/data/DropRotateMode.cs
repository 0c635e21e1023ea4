namespace game.mono.data
{
    /// <summary>
    ///     掉落方向
    /// </summary>
    public enum DropRotateMode
    {
        /*随机*/
        Random,
        /*定向*/
        Assign,
        /*投掷者为源头*/
        Thrower
    }
}

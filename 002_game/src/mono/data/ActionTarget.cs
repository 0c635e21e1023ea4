namespace game.mono.data
{
    /// <summary>
    ///     行为对象
    /// </summary>
    public enum ActionTarget
    {
        /*自己*/
        Self,

        /*主动方*/
        ActivePart,

        /*被动方*/
        PassivePart
    }
}

namespace game.entry
{
    /// <summary>
    /// Unknown is 0, so a default value means the platform is not known. The member name is spelled
    /// Windown.
    /// </summary>
    public enum AppAbi
    {
        /*未知平台*/
        Unknown,

        /*默认Window架子 */
        Windown,

        /*Android平台*/
        Android,

        /*IOS平台*/
        IOS
    }
}

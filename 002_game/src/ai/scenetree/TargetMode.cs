namespace game.ai.scenetree
{
    /// <summary>
    /// 目标模式 
    /// </summary>
    public enum TargetMode
    {
        /*自己*/
        Host,

        /*指定对象*/
        AsignObject,

        /*当前战斗对象*/
        CurrentTarget,

        /*跟随的目标*/
        MyFollowTarget,
        /*指定的NPC*/
        AsignNpc,
        /*自己*/
        Self,
    }
}

namespace game.ai.personality
{
    /// <summary>
    /// Idle is 0 through PerAttack at 5.
    /// </summary>
    public enum ThinkPhase
    {
        // 空闲
        Idle,
        //逃跑状态
        Flee,
        // 接收警报状态
        ReceiveAlarm,
        //接收帮助状态
        ReceiveHelp,
        //血量状态
        Health,
        //攻击状态
        PerAttack
    }
}

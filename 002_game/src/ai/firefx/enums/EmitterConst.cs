namespace game.ai.firefx.enums
{
    /// <summary>
    /// Emit toward the target position or at a set angle.
    /// </summary>
    public enum EmitDir
    {
        ///目标方向
        TargetPos = 0,
        ///指定角度
        Orient = 1
    }

    /// <summary>
    /// 捕获时的数量选择
    /// </summary>
    public enum EmitQtyMode
    {
        ///输入
        Input = 0,
        ///距离
        ByDistance = 1
    }
}

using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 跳跃
    /// </summary>
    public sealed class JumpArea : game.mono.mono.JumpArea_Dll
    {
    }
}

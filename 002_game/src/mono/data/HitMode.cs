using System;

namespace game.mono.data
{
    /*击打模式*/
    [Flags]
    public enum HitMode
    {
        None = 0, //未命中
        /// <summary>
        /// Bits 1 and 2, so Hit | Fly is 3.
        /// </summary>
        Hit = 1, //命中，产生伤害
        Fly = 2 // 射程到了，产生失败
    }
}

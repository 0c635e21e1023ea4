/*
 * A serializable range that adds a guide type, which defaults to Map.
 */
using System;
using pure.utils.mathTools;
using UnityEngine;

namespace game.mono.range
{
    /// <summary>
    /// 用于引导显示范围, 对应显示表格中的范围
    /// 使用大致范围对应细化范围
    /// </summary>
    [Serializable]
    public class Range_Guide : RangeBase
    {
        public GuideType type = GuideType.Map;
    }
}

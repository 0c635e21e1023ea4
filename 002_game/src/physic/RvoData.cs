using System;
using UnityEngine;

namespace game.physic
{
    /// <summary>
    /// Avoidance tuning for one agent; the Range attributes only clamp values set in the inspector.
    /// </summary>
    [Serializable]
    public class RvoData
    {
        /// <summary> aoi半径，也是路径规划半径 </summary>
        [Range(0.01f, 5f)] public float neighborDistance = 3;

        /// <summary> 实体间回避时间系数 </summary>
        [Range(0.01f, 5f)] public float timeHorizon = 2;

        /// <summary> 实体与障碍物间回避时间系数 </summary>
        [Range(0.01f, 5f)] public float obstDistance = 2;

        /// <summary> 表示当前障碍物在范围<0,0.5]内范围优选避开，保持原路线方向不变，且不偏离太远，在(0.5, 10]进行以实体相互避免系数为主（开阔地，障碍物较宽建议大于1.0），值越大，预判越久耗费内存和cpu越高，小于0.5表示不避让障碍 </summary>
        [Range(0.01f, 10f)] public float timeHorizonObst = 0.5f;
    }
}

using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// 2D直线的结构定义
    /// </summary>
    public struct Line
    {
        /// <summary>
        /// 直线上的一个点
        /// </summary>
        public Vector2 point;
        /// <summary>
        /// 直线的方向向量
        /// </summary>
        public Vector2 direction;
    }
}

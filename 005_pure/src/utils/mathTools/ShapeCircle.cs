using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// 圆形的结构定义
    /// </summary>
    public struct ShapeCircle
    {
        /// <summary>
        /// 圆心位置
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// 圆的半径
        /// </summary>
        public float radius;
    }
}

using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// 扇形的结构定义
    /// </summary>
    public struct ShapeSector
    {
        /// <summary>
        /// 扇形的位置（圆心位置）
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// 扇形的朝向角度
        /// </summary>
        public float orient;
        /// <summary>
        /// 扇形的张开角度
        /// </summary>
        public float angle;
        /// <summary>
        /// 扇形的半径
        /// </summary>
        public float radius;
    }
}

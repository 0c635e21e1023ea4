namespace pure.utils.atlaspack
{
    /// <summary>
    /// 矩形打包方法类型
    /// </summary>
    public enum RectPackMethod
    {
        /// <summary>
        /// 打包，先打宽还是先打高理论上更合理是通过纹理的宽高来确定的
        /// </summary>
        Pack,

        /// <summary>
        /// X优先
        /// </summary>
        XFisrt,

        /// <summary>
        /// Y优先
        /// </summary>
        YFirst,
    }
}

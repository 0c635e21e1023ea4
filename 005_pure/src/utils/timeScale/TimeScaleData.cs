namespace pure.utils.timeScale
{
    /// <summary>
    /// 时间标尺数据，代表标尺切换后的状态一直生效到标尺状态置空
    /// </summary>
    public struct TimeScaleData
    {
        /// <summary>
        /// 标尺数据
        /// </summary>
        public TimeScale scale;

        /// <summary>
        /// 延迟时间，不为0时临时按延迟时间作用标尺
        /// </summary>
        public double duetime;
    }
}

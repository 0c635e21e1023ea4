namespace game.cam
{
    /// <summary>
    /// Holds deltas, not absolute angles: each call to Rotate applies a change.
    /// </summary>
    public struct CameraOrbit
    {
        /// <summary>
        ///     偏航 
        /// </summary>
        public float deltaYaw;

        /// <summary>
        ///     上下仰角
        /// </summary>
        public float deltaPitch;

    }
}

namespace game.cam
{
    /// <summary>
    /// BIRD is 0, so a default value is the top-down view.
    /// </summary>
    public enum CameraViewMode
    {
        /*俯视*/
        BIRD,
        /*第三人称*/
        TPS,
        /*第一人称*/
        FPS
    }
}

namespace game.ui
{
    /// <summary>
    /// Marks an on-screen stick or skill trigger that steers the followed entity.
    /// </summary>
    public interface IJoystick
    {
    }
}

/*
 * Two init modes; Legacy is zero and so is the default value.
 */
namespace game.entry
{
    public enum GameInitMode
    {
        Legacy,
        VerRotate //动态调整屏幕方向
    }
}

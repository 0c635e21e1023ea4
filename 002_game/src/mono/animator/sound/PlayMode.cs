/*
 * Plain sound mode counted 0 to 2, unlike the bit values of PlayMaskMode.
 */
namespace game.mono.animator.sound
{
    public enum PlayMode
    {
        None,
        /*在切换的时候停止播放*/
        StopAtEnd,
        /*切换激活的AudioSource*/
        NewSource
    }
}

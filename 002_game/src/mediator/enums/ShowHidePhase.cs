/*
 * Phase argument for IMediatorComponent's OnShow and OnHide, with BeforeFade as zero.
 */
namespace game.mediator.enums
{
    public enum ShowHidePhase
    {
        /*界面渐显之前触发*/
        BeforeFade,
        /*渐显之后处理*/
        AfterFade
    }
}

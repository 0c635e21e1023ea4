/*
 * Single hook that receives a PresaveContext.
 */
namespace game.debug
{
    /// <summary>
    /// 预加载回调
    /// </summary>
    public interface IPresaveCallback
    {
        void OnPresave(PresaveContext ctx);
    }
}

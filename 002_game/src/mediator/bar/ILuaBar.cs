/*
 * Lua-implemented loading bar. Each hook receives the UIRendererBase bar, and onUpdate also gets
 * loaded, total and speed.
 */
using game.ui;
using XLua;

namespace game.mediator.bar
{
    [CSharpCallLua]
    public interface ILuaBar
    {
        void setPhase(UIRendererBase bar, int phase);
        void onInit(UIRendererBase bar);
        void onUpdate(UIRendererBase bar, float loaded, float total, float speed);
        /// <summary>
        /// 单参数错误事件分发
        /// </summary>
        void onErrorCode(UIRendererBase bar, int errCode);
        void onError(UIRendererBase bar, string errCode);
        void onDestroy(UIRendererBase bar);
        /// <summary>
        /// BlackList tells xLua's code generator to skip Dispose when building this interface's
        /// bridge.
        /// </summary>
        [BlackList]
        void Dispose();
    }
}

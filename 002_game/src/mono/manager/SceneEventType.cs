/*
 * Lua-visible scene events: Loaded is 0, Started is 1 and Empty is 2.
 */
using pure.lua;

namespace game.mono.manager
{
    [LuaNameSpace]
    public enum SceneEventType
    {
        /*场景加载完成*/
        Loaded,
        /*场景开始处理*/
        Started,
        /*进入到空的场景 */
        Empty
    }
}

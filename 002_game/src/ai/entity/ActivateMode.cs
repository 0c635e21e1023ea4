/*
 * Two values, Client and Server; the enum carries the LuaNameSpace attribute.
 */
using pure.lua;

namespace game.ai.entity
{
    [LuaNameSpace]
    public enum ActivateMode
    {
        Client,
        Server,
    }
}

/*
 * Lua-exposed machine roles, numbered 0 to 5 in declaration order.
 */
namespace game.mono.mono
{
    [pure.lua.LuaNameSpace]
    public enum MachineConfigType { Scene, Host, Player, HostClient, PlayerClient, Robot }
}

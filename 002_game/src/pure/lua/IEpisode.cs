/*
 * Lua-implemented episode read by Runner_Episode: prefab name, duration, lock flag and skip
 * callback.
 */
using UnityEngine;
using XLua;

namespace pure.lua
{
    [CSharpCallLua]
    public interface IEpisode
    {
        string prefab { get; }
        void onQuickComplete();
        float duration { get; }
        bool precast { get; }
    }
}

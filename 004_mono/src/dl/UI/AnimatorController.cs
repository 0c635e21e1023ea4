/*
 * Lets Lua scripts drive a Unity Animator through trigger, float and bool parameter setters; each
 * setter does nothing while _animator is unassigned, so calls made before the field is set are
 * dropped.
 */
using UnityEngine;
using XLua;

namespace dl.UI
{
    [LuaCallCSharp]
    [pure.lua.LuaNameSpace]
    public class AnimatorController: MonoBehaviour
    {
        public Animator _animator;
        
        [pure.lua.LuaNameSpace]
        public void SetTrigger(string key)
        {
            if (_animator == null)
                return;
            _animator.SetTrigger(key);
        }
        
        [pure.lua.LuaNameSpace]
        public void SetFloat(string key, float value)
        {
            if (_animator == null)
                return;
            _animator.SetFloat(key, value);
        }

        [pure.lua.LuaNameSpace]
        public void SetBool(string key, bool value)
        {
            if (_animator == null)
                return;
            _animator.SetBool(key, value);
        }
    }
}

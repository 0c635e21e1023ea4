/*
 * Attribute carrying an optional key name; the parameterless form stores an empty string rather
 * than null.
 */
namespace pure.lua
{
    using System;

    public class LuaNameSpaceAttribute : Attribute
    {
        public string keyName { get; private set; }
        public LuaNameSpaceAttribute() :this(string.Empty)
        {
        }
        public LuaNameSpaceAttribute(string name)
        {
            keyName = name;
        }
    }
}

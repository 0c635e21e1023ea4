using System;

namespace pure.cpp
{
    /// <summary>
    /// Bit flags; both steps can be requested together as value 3.
    /// </summary>
    [Flags]
    public enum CppFileReadMode
    {
        Decompress  = 1 << 0,

        Exor        = 1 << 1
    }
}

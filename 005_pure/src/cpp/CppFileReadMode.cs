using System;

namespace pure.cpp
{
    /// <summary>
    /// Bit flags; both steps can be requested together as value 3.
    /// </summary>
    [Flags]
    public enum CppFileReadMode
    {
        // the bytes as stored
        None        = 0,
        Lazy        = None,

        Decompress  = 1 << 0,

        Exor        = 1 << 1,

        LZ4         = 1 << 2,

        // undoes what the game itself wrote (compressed, then masked)
        Recover     = Decompress | Exor
    }
}

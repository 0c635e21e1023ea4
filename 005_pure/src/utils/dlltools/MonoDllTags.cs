/*
 * Bit flags that tag assemblies; Both equals Server | ServerLib (1 | 2).
 */
using System;

namespace pure.utils.dlltools
{
    [Flags]
    public enum MonoDllTags
    {
        Client = 0,
        Server = 1,
        ServerLib = 2,
        Both = 3,
        Pure = 4,
        Prev = 8,
    }
}

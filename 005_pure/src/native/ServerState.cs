using System;

namespace pure.native
{
    /// <summary>
    /// Bits of the host's network status (NativeManager.GetNetStatus).
    /// </summary>
    [Flags]
    public enum ServerState
    {
        SS_USING_INTERNET = 1 << 0,

        SS_IN_WIFI = 1 << 1,
    }
}

/*
 * Sealed HostSenseData_Dll subclass, registered by MonoDll as host_sense_data, Pure tag.
 */
using game.mono.data;
using pure.utils.dlltools;

namespace mono.data
{
    [MonoDll("host_sense_data",MonoDllTags.Pure)]
    public sealed class HostSenseData : HostSenseData_Dll { }
}

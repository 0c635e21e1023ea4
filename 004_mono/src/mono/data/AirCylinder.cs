/*
 * Sealed AirCylinder_Dll subclass, registered by MonoDll under air_cylinder with the Pure tag.
 */
using game.mono.data;
using pure.utils.dlltools;

namespace mono.data
{
	[MonoDll("air_cylinder", MonoDllTags.Pure)]
    public sealed class AirCylinder : AirCylinder_Dll { }
}

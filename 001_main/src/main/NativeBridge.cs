/*
 * Declares an empty subclass of NativeBridge_Dll in the main namespace.
 */
using pure.native;


namespace main
{
	public class NativeBridge : NativeBridge_Dll
	{

	}
}

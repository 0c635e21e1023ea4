/*
 * Declares an empty sealed subclass of ExceptionHandler_Dll in the main namespace.
 */
using pure.scene;


namespace main
{
	public sealed class ExceptionHandler : ExceptionHandler_Dll
	{

	}
}

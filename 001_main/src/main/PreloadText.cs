/*
 * Declares an empty sealed subclass of PText_Dll in the main namespace.
 */
using pure.ui;

namespace main
{
	public sealed class PreloadText : PText_Dll
	{

	}
}

/*
 * Declares an empty sealed subclass of PImage_Dll in the main namespace.
 */
using pure.ui;

namespace main
{
	public sealed class PreloadImage : PImage_Dll
	{

	}
}

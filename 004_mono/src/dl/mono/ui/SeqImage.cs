/*
 * Concrete sequence image component, adding nothing to its base.
 */
using dl.sequence.ui;

namespace dl.mono.ui
{
	public sealed class SeqImage : SeqImage_Dll
	{
		
	}
}

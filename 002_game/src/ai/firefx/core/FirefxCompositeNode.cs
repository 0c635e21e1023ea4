/*
 * Binds the library's sequence, sequence-selector, parallel and parallel-selector composites to
 * the FireFx input and output types. They add no behavior of their own and give trees concrete
 * sealed types to name.
 */
using pure.behavior;
using game.ai.firefx.input;

namespace game.ai.firefx.core
{
	public sealed class FirefxComposite_Sequence : BehaviorTree_Sequence<FireFxInput, FireFxOutput>
	{
	}

	public sealed class FirefxComposite_SequenceSelector : BehaviorTree_SequenceSelector<FireFxInput, FireFxOutput>
	{
	}

	public sealed class FirefxComposite_Parallel : BehaviorTree_Parallel<FireFxInput, FireFxOutput>
	{
	}

	public sealed class FirefxComposite_ParallelSelector : BehaviorTree_ParallelSelector<FireFxInput, FireFxOutput>
	{
	}

}

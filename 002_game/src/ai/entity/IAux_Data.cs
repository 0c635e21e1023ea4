/*
 * Declares the data auxiliary of an entity, joining relation lookup with per-action-mode times and
 * read-only combat values such as push, hit-fly and hit mode.
 */
namespace game.ai.entity
{
    using mono.data;
    using pure.entity.interfaces;
	public interface IAux_Data : IAux_Relation , IAuxiliary
    {
        void SetModeTime(ActionMode mode, double time);
		double GetModeTime(ActionMode mode);

		bool active { get; }

		bool canPush { get; }

		bool canHitFly { get; }

		HitMode hitMode { get; }

		float dieAwayPossibility { get; }

		AssistData assist { get; }

		int pathFindLoopAdd { get; }

    }
}

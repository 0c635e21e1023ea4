/*
 * Ends an NPC's life when its timeout passes. On exit, if the entity has a BecomeInVisible action,
 * it switches to InActivate and attaches that action's fade-out tree; otherwise it marks the
 * entity for disposal.
 */
using game.ai.scenetree;
using game.mono.data;

namespace game.ai.entity
{
    public sealed class Aux_NpcLife : TimeoutAuxiliary
    {
        public Aux_NpcLife(double due) : base(due)
        {
        }

        protected override void OnExit()
        {
            if (entity.actionCollection.TryGet(ActionType.BecomeInVisible, out var src))
            {
                entity.mode = ActionMode.InActivate;
                entity.Attach(new Aux_FadeOutTree(src.root));
            }
            else
            {
                entity.MarkWillDispose();
            }
        }
    }
}

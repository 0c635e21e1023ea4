/*
 * Rewind requests for the whole model or for one bone. Both return silently for a null or disposed
 * entity; otherwise they log an error and change nothing.
 */
using pure.stateMachine.interfaces;
using pure.utils.debug;

namespace game.ai.entity
{
    internal struct AnimatorRewindJob
    {
        public void Call(IModelEntity self)
        {
            if (self == null || self.isDisposed) return;

            GlobalLogger.Error("NotImplementMethod");
        }
    }

    internal struct AnimatorPartRewindJob
    {
        public void Call(IModelEntity self, string bone)
        {
            if (self == null || self.isDisposed) return;

            GlobalLogger.Error("NotImplementMethod");
        }
    }
}

/*
 * Sets the main animation layer's playback speed. The requested value first passes through every
 * attachment implementing IAnimSpeedModifier, in attach order, and each can rewrite it by ref.
 */
using System;
using pure.stateMachine.interfaces;
using pure.utils.animation;

namespace game.ai.entity
{
    internal struct AnimatorSpeedJob
    {
        public void Call(IModelEntity self, float value)
        {
            if (self == null || self.isDisposed) return;

            var tally = self.countAttaches;

            for (var cur = 0; cur < tally; ++cur)
            {
                var modifier = self.GetAttachAt(cur) as IAnimSpeedModifier;
                modifier?.Modify(self, ref value);
            }

            var collection = self.animCollection.main;
            // Differences within 0.0001 are ignored, so the frame counter advances only on a real
            // change.
            if (Math.Abs(collection.speed - value) > 0.0001)
            {
                collection.frame++;
                collection.speed = value;
            }
        }
    }
}

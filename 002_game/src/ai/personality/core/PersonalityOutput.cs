/*
 * Carries the task the tree settles on: actions write nextTask and Reset clears it. Disposing only
 * sets a flag, and Dispose suppresses the finalizer.
 */
using System;
using game.ai.personality.task;
using pure.behavior;

namespace game.ai.personality.core {
    public class PersonalityOutput : IBehaviorOutput, IDisposable {

        public NpcTask nextTask;

        private bool _disposed;
        public void Reset() { nextTask = null; }

        private void do_dispose() {
            if (_disposed) return;
            _disposed = true;
        }

        ~PersonalityOutput() { do_dispose(); }

        public void Dispose() {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}

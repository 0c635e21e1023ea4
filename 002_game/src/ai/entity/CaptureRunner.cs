/*
 * Runs a bullet action's child nodes as a behavior-tree sequence for a captured character, using
 * cloned firefx input and output. SetInput and SetTarget must be called before Enter, which makes
 * the first pass with the stored target. Tick repeats the pass with the current time until a pass
 * returns something other than Running, and then sets Done. Exit disposes the clones and also sets
 * Done, so later ticks do nothing. Pause and Resume do nothing.
 */
namespace game.ai.entity
{
    using firefx;
    using firefx.bullet;
    using firefx.input;
    using pure.behavior;
    using pure.ticker;
    using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;

    /// <summary>
    ///     角色被抓时的 BehaviorTree
    /// </summary>
    public class CaptureRunner : IBTRunner, IRunner, ITicker
    {
        /// <summary>
        /// Tree root whose direct children are walked in order by update_tree; it is set once in
        /// the constructor.
        /// </summary>
        private readonly BulletAction _node;
        private FireFxInput _input;
        private FireFxOutput _output;
        private IModelEntity _attacker;
        private IModelEntity _currentTarget;

        public bool Done { get; private set; }
        public int runnerId { get; private set; }
        public int sourceId { get; private set; }
        public string sourceKey { get; private set; }
        
        
        public CaptureRunner(BulletAction src)
        {
            this._node = src;
        }


        public CaptureRunner SetInput(FireFxInput input, FireFxOutput output)
        {
            // The clones are stored here, not the arguments, so Exit disposes the objects returned
            // by Clone rather than the ones the caller passed in.
            this._input = input.Clone();
            this._output = output.Clone();
            // workData is replaced with the root's work data after cloning, so the nodes read
            // whatever input.root returns at this call.
            this._input.workData = input.root.GetWorkData();
            return this;
        }

        public CaptureRunner SetTarget(IModelEntity me, IModelEntity target)
        {
            this._attacker = me;
            this._currentTarget = target;
            return this;
        }

        public void Enter()
        {
            // The target is written into the input before the first pass so the nodes can see it;
            // without SetTarget it is null here.
            this._input.currentTarget = this._currentTarget;
            var status = update_tree(this._node, this._input, this._output);

            // Success and Failure both end the runner; only Running keeps it ticking.
            if (status != BehaviorStatus.Running)
            {
                this.Done = true;
            }
        }

        /// <summary>
        /// Runs the active children in order, like a sequence. Children already COMPLETE are skipped. The
        /// first Failure or Running is returned at once, and only an all-Success pass returns
        /// Success. With no active children the result is Success.
        /// </summary>
        private static BehaviorStatus update_tree(BulletAction node, FireFxInput input, FireFxOutput output)
        {
            for (var i = 0; i < node.numChildren; i++)
            {
                var child = node.GetChildAt(i);
                // A child already COMPLETE for this input is skipped, so one that finished on an
                // earlier tick is not rerun when a later sibling was still Running.
                if (child.GetStatus(input) == pure.database.structure.tree.CompStatus.COMPLETE)
                    continue;

                var status = child.Update(input, output);
                switch (status)
                {
                    case BehaviorStatus.Failure:
                    case BehaviorStatus.Running: return status;
                    case BehaviorStatus.Success:
                        break;
                    // Any status outside the three handled values throws instead of being treated
                    // as success.
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            return BehaviorStatus.Success;
        }

        public void Tick(double now)
        {
            // Once a pass has finished or Exit has run, ticks are ignored, so the disposed input
            // is never touched.
            if (this.Done)
                return;

            // The tick time is stored on the input before the pass so time-based nodes see this
            // frame's time.
            this._input.now = now;
            var status = update_tree(this._node, this._input, this._output);

            if (status != BehaviorStatus.Running)
            {
                this.Done = true;
            }
        }

        public void Exit()
        {
            // Null checks let Exit run even if SetInput was never called.
            if (this._input != null)
                this._input.Dispose();

            if (this._output != null)
                this._output.Dispose();

            this.Done = true;
        }


        void IRunner.Pause() {}

        void IRunner.Resume() {}
    }
}

/*
 * Repeats its single child. A child that finishes is reset and run again until maxLoops runs have
 * finished, and then the child's last result is returned. A maxLoops of zero or less repeats
 * without end. Only the first child is used, and having none throws at start.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.debug;

namespace pure.stateMachine.builtin
{
    // - hub for repeat
    public sealed class CpxAct_Repeat : CpxAction
    {
        public int maxLoops;
        sealed class Context : RpxContext
        {
            /// <summary>
            /// Number of finished runs of the child, reset to zero on each start.
            /// </summary>
            internal int loops;
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            if (numChildren == 0)
                throw new Exception("the number children is 0");
            if (numChildren > 1)
                GlobalLogger.Error($"number children {numChildren} > 1, only first only is working");
            var context = this.GetContext<Context>(input);
            context.loops = 0;
            context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            int loop = maxLoops <= 0 ? int.MaxValue : maxLoops;
            var context = this.GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                var child = GetChildAt(0);
                var status = BehaviorStatus.Success;
                // Within one update, a finished child is reset and run again right away, until it
                // reports Running or the loop count is reached; with no limit it runs once per update.
                while(true)
                {
                    status = child.Update(input, output);
                    if (status == BehaviorStatus.Running)
                        break;
                    // For example, with maxLoops 3 and a child that succeeds at once, one update
                    // counts 1, 2, 3 and returns Success, while the node's own status stays
                    // running.
                    if(++context.loops >= loop)
                    {
                        break;
                    }
                    
                    child.Reset(input,output);
                    if (maxLoops <= 0)
                        return BehaviorStatus.Running;
                }
                // The Success or Failure of the last run is passed up unchanged.
                return status;
            }

            return context.status.Get();
        }
    }
}

/*
 * Selector composite that walks its children in order from a saved index, possibly several in one
 * update. A failed child is stopped and the next one tried. The first success is stopped and
 * completes the node. A running child pauses the walk until the next update.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using System;

namespace pure.stateMachine.builtin
{
    // 选择-复合节点
    // 当选择的子节点或下级子节点返回了运行，则它也返回运行
    // 如果选择的子节点或子节点的子节点返回了成功，那么选择返回成功，同时终止运行子节点
    // 如果选择的子节点或子节点的子节点返回了失败，那么此选择将重新选择下一个节点；
    // 如果没有子节点成功，或没有下一个运行的子节点，那么选择节点返回失败。
    public class CpxAct_Selector : CpxAct_Composite
    {
        /// <summary>
        /// When set, the first failing child ends the node with Failure at once; the index stays on
        /// that child, and the context status is not set to failure here.
        /// </summary>
        public bool stopOnfail;

        protected override RpxContext get_context(CpxInput input)
        {
            return this.GetContext<RpxIndexComposite>(input);
        }

        protected override void on_start(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxIndexComposite>(input);
            ctx.index = 0;
        }

        protected override BehaviorStatus on_update(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<RpxIndexComposite>(input);

            while (ctx.index < numChildren)
            {
                var child = base.GetChildAt(ctx.index);
                var behaviorStatus = child.Update(input, output);

                switch (behaviorStatus)
                {
                    case BehaviorStatus.Running:
                        return behaviorStatus;

                    case BehaviorStatus.Success:
                        child.Stop(input, output);
                        ctx.status = CompStatus.COMPLETE;
                        return behaviorStatus;

                    case BehaviorStatus.Failure:
                        child.Stop(input, output);
                        if (stopOnfail)
                            return BehaviorStatus.Failure;

                        ctx.index++;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Reached when every child failed or there are no children.
            ctx.status = CompStatus.FAILURE;
            return BehaviorStatus.Failure;
        }
    }
}

/*
 * Sequence composite that resumes from a saved child index each update and may run several
 * children in one update. Each success is stopped and the index advances, the first failure is
 * stopped and fails the node, and a running child returns Running. The three steps are sealed, so
 * derived classes cannot change them.
 */
using System;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    //  顺序-复合节点
    //  当顺序的子节点或子节点的子节点返回运行时， 那么顺序也要返回运行
    //  当顺序的子节点或子节点的子节点返回结果为失败， 那么这个顺序返回失败
    //  当所有子节点或子节点的子节点返回结果为成功，那么这个顺序返回成功；
    public class CpxAct_Sequence : CpxAct_Composite
    {
        sealed protected override void on_start(CpxInput input, CpxOutput output)
        {
            var context = this.GetContext<RpxIndexComposite>(input);
            context.index = 0;
        }

        sealed protected override RpxContext get_context(CpxInput input)
        {
            return this.GetContext<RpxIndexComposite>(input);
        }

        sealed protected override BehaviorStatus on_update(CpxInput input, CpxOutput output)
        {
            var context =this.GetContext<RpxIndexComposite>(input);
            while (context.index < numChildren)
            {
                var child = GetChildAt(context.index);
                var status = child.Update(input, output);
                switch (status)
                {
                    case BehaviorStatus.Running:
                        return status;

                    case BehaviorStatus.Success:
                        child.Stop(input, output);
                        context.index ++;
                        break;

                    case BehaviorStatus.Failure:
                        child.Stop(input, output);
                        context.status = CompStatus.FAILURE;
                        return status;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Every child succeeded, or there were none. For example, three children that each
            // succeed at once finish the node in a single update.
            context.status = CompStatus.COMPLETE;
            return BehaviorStatus.Success;
        }
    }
}

/*
 * Keeps a per-input RpxRandomSequence context that holds the actions drawn at start and a cursor
 * over them. on_start resets the cursor and has CpxAct_RandomElement.RandomList fill the picked
 * list from the children, and on_update then walks that list from the cursor. Because the cursor
 * lives in the context, a run can span many updates. Clean empties the list and zeroes the cursor.
 */
using System;
using System.Collections.Generic;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    //  随机顺序-复合节点
    //  每次开始时按 randomMode 从 CpxAct_RandomElement 子节点中选出要执行的动作，再按顺序执行：
    //  有动作运行则返回运行，有动作失败则返回失败，全部成功则返回成功。
    public partial class CpxAct_RandomSequence
    {
        /// <summary>
        /// This is the same context on_start and on_update fetch, so the base class and this node
        /// share one picked list and cursor per input.
        /// </summary>
        sealed protected override RpxContext get_context(CpxInput input)
        {
            return this.GetContext<RpxRandomSequence>(input);
        }

        /// <summary>
        /// Each start draws a new pick from the RandomElement children and rewinds to its first
        /// action.
        /// </summary>
        sealed protected override void on_start(CpxInput input, CpxOutput output)
        {
            var context = this.GetContext<RpxRandomSequence>(input);
            // The cursor goes back to zero before the new draw, so a restarted node never resumes
            // part-way through an old pick.
            context.index = 0;
            CpxAct_RandomElement.RandomList(children, context.picked, randomMode, min, max, shuffle);
        }

        sealed protected override BehaviorStatus on_update(CpxInput input, CpxOutput output)
        {
            var context = this.GetContext<RpxRandomSequence>(input);
            var picked = context.picked;
            // The cursor survives between updates. With picked [A, B, C], if A succeeds and B
            // returns Running, index stays at 1, and the next update resumes at B without running
            // A again.
            while (context.index < picked.Count)
            {
                var child = picked[context.index];
                var status = child.Update(input, output);
                switch (status)
                {
                    case BehaviorStatus.Running:
                        return status;

                    case BehaviorStatus.Success:
                        // Each finished child is stopped before the cursor moves on.
                        child.Stop(input, output);
                        context.index++;
                        break;

                    case BehaviorStatus.Failure:
                        child.Stop(input, output);
                        // On failure the actions after it are not run, and the cursor is left on
                        // the failing child.
                        context.status = CompStatus.FAILURE;
                        return status;

                    default:
                        // Any status other than the three handled here throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Nothing picked succeeds at once.
            context.status = CompStatus.COMPLETE;
            return BehaviorStatus.Success;
        }

        /// <summary>
        /// The actions picked at the last start and the cursor over them.
        /// </summary>
        public sealed class RpxRandomSequence : RpxContext
        {
            internal readonly List<CpxAction> picked = new List<CpxAction>();
            internal int index;

            protected override void Clean()
            {
                // Clearing both fields means a reused context starts with no pick and the cursor
                // at zero.
                picked.Clear();
                index = 0;
            }
        }
    }
}

/*
 * Top node of a behavior tree; it ticks its enabled children side by side and pools the BtWorkData
 * objects that runs need. Each pooled BtWorkData has one slot per node, using a node count taken
 * once through Foreach. Returned objects are reset before reuse. The root marks itself RUNING on
 * start and never stores a finished status, so it keeps ticking the children that have not
 * finished.
 */
using System.Collections.Generic;
using pure.database.structure.tree;
using pure.utils.debug;
using UnityEngine;

namespace pure.behavior
{
        /// <summary>
        /// top root node
        /// </summary>
        public abstract class BehaviorTree_Root<T1, T2> : BehaviorTree<T1, T2>
            where T1 : class, IBehaviorInput
            where T2 : class, IBehaviorOutput
        {
            // ReSharper disable once InconsistentNaming
            public static BehaviorStatus UpdateAsRoot(BehaviorTree<T1, T2> node, T1 input, T2 output)
            {
                bool hasRunning = false;
                // successAll stays true only if every enabled child failed or no child is enabled;
                // the return line maps that case to Failure.
                bool successAll = true;
                for (int i = 0, n = node.numChildren; i < n; i++)
                {
                    BehaviorTree<T1, T2> bt = node.GetChildAt(i);
                    if (!bt.enabled)
                    {
                        continue;
                    }
                    var bs = bt.GetStatus(input);
                    if (bs == CompStatus.COMPLETE)
                    {
                        successAll = false;
                    }
                    else if (bs != CompStatus.FAILURE)
                    {
                        var result = bt.Update(input, output);
                        switch (result)
                        {
                            case BehaviorStatus.Success:
                                bt.Stop(input, output);
                                successAll = false;
                                break;
                            case BehaviorStatus.Failure:
                                bt.Stop(input, output);
                                break;
                            case BehaviorStatus.Running:
                                hasRunning = true;
                                successAll = false;
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException();
                        }
                    }
                }
                // Example: A failed and B succeeded gives Success; A failed and B disabled gives
                // Failure.
                return hasRunning ? BehaviorStatus.Running : (successAll ? BehaviorStatus.Failure : BehaviorStatus.Success);
            }

            /// <summary>
            /// -1 marks the node count as not yet computed.
            /// </summary>
            int _countAll = -1;
            readonly Stack<BtWorkData> _stack = new Stack<BtWorkData>();
            void ensure_count_all()
            {
                if (_countAll != -1)
                {
                    return;
                }
                int count = 0;
                try
                {
                    Foreach(delegate (BehaviorTree<T1, T2> o)
                    {
                        count++;
                    }, true);
                    // The count is stored only after Foreach completes; after an exception it
                    // stays -1 and is computed again on the next call.
                    _countAll = count;
                }
                catch (System.Exception e)
                {
                    GlobalLogger.Error($"tree enusource coun fail : {treeSourceKey} \n{e} ");
                    throw;
                }
            }

            public BtWorkData GetWorkData()
            {
                ensure_count_all();
                lock (_stack)
                {
                    // A new BtWorkData is sized to the node count, because nodes index their slots
                    // by hierarchyId.
                    return _stack.Count == 0 ? new BtWorkData(_countAll) : _stack.Pop();
                }
            }

            public void BackWorkData(BtWorkData ele)
            {
                ensure_count_all();
                // A null argument is ignored, after the count has been ensured.
                if (ele == null)
                {
                    return;
                }
                // Work data sized for a different node count is rejected with an exception.
                if (ele.Count != _countAll)
                {
                    throw new UnityException($"Queue.length {ele.Count} not match the tree's cound all {_countAll}");
                }

                lock (_stack)
                {
                    // The duplicate check compares only with the top of the stack.
                    if (_stack.Count != 0 && _stack.Peek() == ele)
                    {
                        GlobalLogger.Error("Internal error. Trying to destroy object that is already released to pool.");
                        return;
                    }
                    // Reset returns every context to IDLE, so the next run starts each node
                    // afresh.
                    ele.Reset();
                    _stack.Push(ele);
                }
            }

            protected sealed override void OnStart(T1 input, T2 output)
            {
                var context = GetContext<DefaultContext>(input);
                context.status = CompStatus.RUNING;

            }

            protected sealed override BehaviorStatus OnUpdate(T1 input, T2 output)
            {
                return UpdateAsRoot(this, input, output);
            }
        }
    }

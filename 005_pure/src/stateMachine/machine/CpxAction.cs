/*
 * Builds trees of state-machine actions from serialized bytes and runs them once per tick. Per-run
 * state lives in input.workData and is keyed by each node's hierarchyId, so one loaded tree can
 * serve many inputs. ReadByte numbers the nodes in pre-order and records their depth. Update
 * starts a node only while workData reports it IDLE. Reset and Stop walk the whole subtree.
 */
using System;
using System.Collections.Generic;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.memory;

namespace pure.stateMachine.machine
{
    public abstract class CpxAction : CpxCore
    {
        /// <summary>
        /// Starts as the shared empty buffer, so loops over numChildren run zero times before any
        /// bytes are read.
        /// </summary>
        protected internal CpxAction[] children { get; private set; } = ZeroBuffer<CpxAction>.Buffer;
        public int priority;
        public string replaceLua = string.Empty;
        public bool useReplace;

        public int numChildren
        {
            get
            {
                if (children == null) return 0;
                return children.Length;
            }
        }

        public int hierarchyId { get; private set; }
        public int indent { get; private set; }

        /// <summary>
        /// 获取指定index的子节点
        /// </summary>
        public CpxAction GetChildAt(int index)
        {
            if (index < 0 || index >= numChildren) return null;
            return children[index];
        }

        /// <summary>
        /// 执行BTAction。
        /// </summary>
        public BehaviorStatus Update(CpxInput input, CpxOutput output)
        {
            // The status comes from workData, not from this object, because the same action
            // instance may be driven by several inputs.
            var status = GetStatus(input);
            // OnStart runs only on the first tick after the node is idle, and OnUpdate then runs
            // in the same call.
            if (status == CompStatus.IDLE) OnStart(input, output);
            var result = OnUpdate(input, output);
            // Only running actions raise output.priority, and it never lowers it: with priorities
            // 3 and 5 both running, output ends at 5.
            if (result == BehaviorStatus.Running)
                output.priority = Math.Max(output.priority, priority);
            return result;
        }

        public void Reset(CpxInput input, CpxOutput output)
        {
            // Clears this node's slot first, then recurses, so the entire subtree returns to its
            // initial state.
            input.workData.Reset(hierarchyId);
            for (var i = 0; i < numChildren; i++)
            {
                var child = GetChildAt(i);
                child.Reset(input, output);
            }
        }

        public void Stop(CpxInput input, CpxOutput output)
        {
            // The subclass hook runs before workData marks the node stopped, and a parent stops
            // before its children.
            OnStop(input, output);
            input.workData.Stop(hierarchyId);
            for (var i = 0; i < numChildren; i++)
            {
                var child = GetChildAt(i);
                child.Stop(input, output);
            }
        }

        protected virtual void OnStop(CpxInput input, CpxOutput output)
        {
        }

        public CompStatus GetStatus(CpxInput input)
        {
            return input.workData.GetStatus(hierarchyId);
        }

        public TC GetContext<TC>(CpxInput input) where TC : RpxContext, IBTContext, new()
        {
            return input.workData.GetContext<TC>(hierarchyId);
        }

        /// <summary>
        /// 将 activity的状态，翻译为行为树中 BehaviorStatus
        /// </summary>
        protected static BehaviorStatus Translate(CompStatus status)
        {
            switch (status)
            {
                case CompStatus.IDLE:
                    // IDLE has no matching behavior status, so callers must translate only after
                    // the action has started.
                    throw new Exception("No behavior status for CompStatus::Idel");
                case CompStatus.WAIT:
                case CompStatus.RUNING:
                    return BehaviorStatus.Running;
                case CompStatus.COMPLETE:
                    return BehaviorStatus.Success;
                case CompStatus.FAILURE:
                    return BehaviorStatus.Failure;
                default:
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
        }


        protected abstract void OnStart(CpxInput input, CpxOutput output);

        /// <summary>
        /// 执行方法
        /// </summary>
        protected abstract BehaviorStatus OnUpdate(CpxInput input, CpxOutput output);

        protected virtual void OnRead()
        {
        }


        private void read_children(IByteReader bytes, IList<string> stringPool, string file, ref int tree_size,
            int depth)
        {
            // Cleared first so that a node whose bytes end here, or whose count is zero or
            // negative, keeps an empty array rather than stale children.
            children = ZeroBuffer<CpxAction>.Buffer;
            if (!bytes.ByteAvailable())
                return;
            var children_num = bytes.ReadInt();
            if (children_num <= 0)
                return;
            children = new CpxAction[children_num];
            var lost = false;
            // Children are one level deeper than their parent, and that depth becomes their
            // indent.
            depth++;
            for (var i = 0; i < children_num; i++)
            {
                var child_bytes = bytes.ReadChild();
                var child_code = child_bytes.ReadInt();
                var action = CpxMachineFactory.GetAction(child_code);
                // An unknown code is logged and skipped, which leaves a null slot in the array.
                if (action == null)
                {
                    GlobalLogger.Error(string.Format("action lost {0}", CpxMachineFactory.GetName(child_code)));
                    lost = true;
                    continue;
                }


                action.ReadByte(child_code, child_bytes, stringPool, file, ref tree_size, depth);
                children[i] = action;
            }

            // Compacts out the null slots. For example, with three children where the second is
            // lost, the array shrinks to two entries in their original order.
            if (lost)
                using (var vo = new RecycleListVO<CpxAction>())
                {
                    var list = vo.list;
                    foreach (var action in children)
                    {
                        if (action != null)
                            list.Add(action);
                    }

                    children = list.ToArray();
                }
        }

        internal void ReadByte(int code, IByteReader bytes, IList<string> stringPool, string file, ref int tree_size,
            int depth)
        {
            srcFile = file;
            indent = depth;
            uuid = bytes.ReadLong();

            // Pre-order numbering through the shared counter: the root gets 0, its first child 1,
            // that child's child 2, and the root's second child 3. tree_size ends as the node
            // count.
            hierarchyId = tree_size;
            tree_size++;
            // Own fields are read before the children because the children's bytes follow them in
            // the stream.
            CpxMachineFactory.Read(this, code, bytes, stringPool);
            read_children(bytes, stringPool, file, ref tree_size, depth);
            OnRead();
        }
    }
}

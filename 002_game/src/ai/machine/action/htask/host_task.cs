/*
 * Defines the base for host movement tasks and a static first-in, first-out queue that Lua fills
 * with them. Each Goto method builds one task, attaches an optional Lua callback and enqueues it.
 * Stations, NPC regions, groups and random region points are resolved at enqueue time into an
 * instance id or a fixed position. When a target can't be resolved, the callback gets false and no
 * task is queued. Other code peeks at and dequeues tasks; ClearTask and Remove abort tasks so
 * their callbacks receive false.
 */
using System;
using System.Collections.Generic;
using XLua;
using pure;
using pure.database.structure.tree;
using pure.lua;
using game.lua;
using game.mono;
using game.mono.mono;
using game.mono.range;
using game.mono.data.npc;
using game.mono.manager;
using game.manager;
using game.ai.entity;
using game.ui;
using pure.physic;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// Base for queued walking tasks. Status moves IDLE, then RUNING via Start, then ends once at
    /// Success or Failed; the callback fires only on that final change.
    /// </summary>
    public abstract class HostTask
    {
        public NavCppPath [] paths;

        private CompStatus _status = CompStatus.IDLE;

        /// <summary>
        /// Only one callback is held; a later Callback call replaces it.
        /// </summary>
        private Action<bool> _callback;

        public abstract HostTaskType type { get; }

        /// <summary>
        /// True only after Accomplish; an aborted task reports false. HostTask_GoScene overrides
        /// this with a scene check.
        /// </summary>
        public virtual bool done { get { return _status == CompStatus.COMPLETE; } }

        public CompStatus GetStatus()
        {
            return _status;
        }

        public HostTask Callback(Action<bool> cb)
        {
            _callback = cb;
            return this;
        }

        /// <summary>
        /// A null LuaFunction leaves any existing callback in place, unlike the Action overload,
        /// which always overwrites it.
        /// </summary>
        public HostTask Callback(LuaFunction cb)
        {
            if (cb != null)
            {
                _callback = cb.Cast<Action<bool>>();
            }

            return this;
        }

        /// <summary>
        /// Both Accomplish and Abort do nothing once the task has ended, so the callback never runs
        /// twice. A task still IDLE can also end this way.
        /// </summary>
        public void Accomplish()
        {
            if (_status == CompStatus.COMPLETE || _status == CompStatus.FAILURE)
                return;
            _status = CompStatus.COMPLETE;
            _callback?.Invoke(true);
        }

        public void Abort()
        {
            if (_status == CompStatus.COMPLETE || _status == CompStatus.FAILURE)
                return;
            _status = CompStatus.FAILURE;
            _callback?.Invoke(false);
        }

        /// <summary>
        /// Only changes the status; the callback is not involved.
        /// </summary>
        public void Start()
        {
            _status = CompStatus.RUNING;
        }
    }

    [LuaNameSpace]
    [LuaCallCSharp]
    public static class HostTaskManager
    {
        private static Queue<HostTask> queue = new Queue<HostTask>();

        public static Queue<HostTask> GetQueue()
        {
            return queue;
        }

        /// <summary>
        /// Every queued task is dequeued and aborted, so callbacks of tasks that haven't ended
        /// receive false.
        /// </summary>
        [LuaNameSpace]
        public static void ClearTask()
        {
            while (queue.Count > 0)
            {
                HostTask t = queue.Dequeue();
                t.Abort();
            }

            queue.Clear();
        }

        [LuaNameSpace]
        public static void GotoScene(int sceneId, int[] path, LuaFunction cb = null)
        {
            queue.Enqueue(new HostTask_GoScene(sceneId, path).Callback(cb));
        }

        [LuaNameSpace]
        public static void GotoRegion(long regionId, LuaFunction cb = null)
        {
            queue.Enqueue(new HostTask_GoRegion
            {
                regionId = regionId
            }.Callback(cb));
        }

        /// <summary>
        /// The random point is picked once, at enqueue time, so the result is a plain position
        /// task; a missing region calls cb with false straight away.
        /// </summary>
        [LuaNameSpace]
        public static void GotoRandomRegion(long regionId, LuaFunction cb = null)
        {
            if (!Region_Dll.TryGetRegionOut(regionId, out var region))
            {
                cb?.Action<bool>(false);
                return;
            }

            var point = region.area.GetRandomPosition();
            queue.Enqueue(new HostTask_GoPosition
            {
                position = point
            }.Callback(cb));
        }

        /// <summary>
        /// Reports failure for a request that never became a task.
        /// </summary>
        private static void abort(LuaFunction cb)
        {
            if (cb == null)
                return;
            cb.Action(false);
        }

        /// <summary>
        /// Stores the station entity's instance id as it is now, so a later change of the station's
        /// entity doesn't affect this task.
        /// </summary>
        [LuaNameSpace]
        public static void GotoStation(int stationId, LuaFunction cb = null)
        {
            var station = StationManager.GetStation(stationId);
            if (!station)
            {
                abort(cb);
                return;
            }
            var npc = station.entity;
            if (npc == null)
            {
                abort(cb);
                return;
            }

            var task = new HostTask_GoEntity
            {
                entityId = npc.id
            };
            queue.Enqueue(task.Callback(cb));
        }

        /// <summary>
        /// The int type id is widened into entityId and read back as an NPC type id by
        /// TryGetTarget.
        /// </summary>
        [LuaNameSpace]
        public static void GotoEntity(int typeNpcId, LuaFunction cb = null)
        {
            queue.Enqueue(new HostTask_GoEntity
            {
                entityId = typeNpcId,
                idType = HostTask_GoEntity.IDType.TypeNpc
            }.Callback(cb));
        }

        [LuaNameSpace]
        public static void GotoEntityInstance(long entityId, LuaFunction cb = null)
        {
            queue.Enqueue(new HostTask_GoEntity
            {
                idType = HostTask_GoEntity.IDType.Instance,
                entityId = entityId
            }.Callback(cb));
        }

        /// <summary>
        /// The region's transform position is captured now, so the task doesn't follow the region
        /// if it moves later.
        /// </summary>
        [LuaNameSpace]
        public static void GotoNpcRegion(int regionGuid, LuaFunction cb = null)
        {
            if (!NpcRegion_Dll.TryGetRegionOut(regionGuid, out var region))
            {
                abort(cb);
                return;
            }

            queue.Enqueue(new HostTask_GoPosition
            {
                position = region.transform.position
            }.Callback(cb));
        }

        /// <summary>
        /// Uses the group location as it is at enqueue time.
        /// </summary>
        [LuaNameSpace]
        public static void GotoGroup(string group, LuaFunction cb = null)
        {
            if (!NpcGroup_Dll.TryGet(group, out var g))
            {
                abort(cb);
                return;
            }

            queue.Enqueue(new HostTask_GoPosition
            {
                position = g.location
            }.Callback(cb));
        }

        [LuaNameSpace]
        public static void GotoPosition(Vector3 v, LuaFunction cb = null)
        {
            queue.Enqueue(new HostTask_GoPosition
            {
                position = v
            }.Callback(cb));
        }

        [BlackList]
        public static HostTask Peek()
        {
            // Null when the queue is empty; Peek<T> also gives null when the head is another task
            // type.
            return queue.Count > 0 ? queue.Peek() : null;
        }

        [BlackList]
        public static T Peek<T>() where T : HostTask
        {
            return Peek() as T;
        }

        [BlackList]
        public static HostTask Dequeue()
        {
            return queue.Count > 0 ? queue.Dequeue() : null;
        }

        /// <summary>
        /// Aborts and removes every task from the head up to and including the given one: with
        /// [A,B,C], Remove(B) aborts A and B and leaves [C]. A task that isn't queued leaves the
        /// queue untouched.
        /// </summary>
        [BlackList]
        public static void Remove(HostTask task)
        {
            if (!queue.Contains(task))
                return;

            while (queue.Count > 0)
            {
                HostTask t = queue.Dequeue();
                t.Abort();
                if (t == task)
                {
                    return;
                }
            }
        }

        [BlackList]
        public static bool IsEmpty()
        {
            return queue.Count == 0;
        }
    }
}

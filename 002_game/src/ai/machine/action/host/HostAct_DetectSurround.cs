/*
 * Each tick finds the nearest eligible scene object around the host and tells Lua when that choice
 * changes. find_surround asks the host's AOI for objects inside a square of side twice range,
 * centred on the host. It keeps those that pass aoi_filter, sorts them by planar distance with the
 * shared comparer and returns the first. OnUpdate compares the result with the pick stored in the
 * per-run Context and calls BridgeCallLua.SurroundNpc only when it differs, so Lua gets one call
 * per change rather than one per tick.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.lua;
using game.manager;
using game.mono.data;
using game.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;


namespace game.ai.machine.action.host
{
    public sealed class HostAct_DetectSurround : CpxAction
    {
        public float range;
        /// <summary>
        /// Every instance of the action shares this comparer, and its pos is overwritten right
        /// before each Sort, so setting the position and sorting must stay together.
        /// </summary>
        private static readonly obj_comparer s_compare = new obj_comparer();

        private class obj_comparer : ArrayObjectComparer<ISceneObject>
        {
            
            internal Vector3 pos;
            
            protected override int CompareUnit(ISceneObject a, ISceneObject b)
            {
                // Distances are squared lengths of the 2D projection, which gives the same
                // nearest-first order without a square root.
                float da = (a.position - pos).ToVec2().sqrMagnitude;
                float db = (b.position - pos).ToVec2().sqrMagnitude;
                return da < db ? -1 : 1;
            }
        }
        
        private ISceneObject find_surround(IModelEntity model)
        {
            IAoi aoi = model.aoi;
            if (aoi == null) return null;
            ActionMode mode = model.mode;
            // No surrounding pick is reported while the host is in either Execute mode.
            if (mode == ActionMode.Execute || mode == ActionMode.ExecuteSelected) return null;
            using (var la = new RecycleListVO<ISceneObject>())
            {
                List<ISceneObject> list = la.list;
                Rect rectangle = new Rect();
                // Example: with range 3 and a projected host position of (10, 4), the rectangle
                // spans 7 to 13 on one axis and 1 to 7 on the other.
                Vector2 vector = Vector2.one * this.range;
                rectangle.position = model.position.ToVec2() - vector;
                rectangle.size = vector * 2f;
                Vector3 pos = model.position;
                aoi.GetObjectInArea(rectangle, list, new aoi_filter(model));
                // Sorting is skipped for zero or one candidate, where list[0] is already the
                // answer.
                if (list.Count > 1)
                {
                    // 进行排序
                    s_compare.pos = pos;
                    list.Sort(s_compare);
                }

                ISceneObject go = null;
                if (list.Count > 0)
                {
                    go = list[0];
                }

                // The pooled list belongs to the using block, so only the chosen object leaves it;
                // null means nothing qualified.
                return go;
            }
            
        }

        private struct aoi_filter : IAOIPredicator<ISceneObject>
        {
            
            private readonly IModelEntity _me;

            internal aoi_filter(IModelEntity model)
            {
                _me = model;
            }
            
            /// <summary>
            /// Model entities must be active, interactive and on the host's nav layer. Every
            /// object, model or not, must also have active, visible nearby data whose range
            /// contains the host's position.
            /// </summary>
            bool IAOIPredicator<ISceneObject>.Check(ISceneObject o)
            {
                var e = o as IModelEntity;
                if (e != null)
                {
                    if (!e.active) return false;
                    if (!e.interactive) return false;
                    if (e.navLayer != _me.navLayer) return false;
                }
                var nearby = o.nearbyData;
                if (nearby == null || !nearby.isActive || !nearby.visible) return false;
                return nearby.range.InRange(_me.position, o.position);
            }
        }

        
        private sealed class Context : RpxContext
        {
            internal object prevpick;
        }


        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            IModelEntity me = input.GetEntity<IModelEntity>();
            var pick = find_surround(me);
            // This is a reference comparison with the last pick, and a null pick is sent as id -1
            // with type 0.
            if (pick != ctx.prevpick)
            {
                ctx.prevpick = pick;
                if (pick != null)
                {
                    BridgeCallLua.SurroundNpc(pick.id,(int)pick.entityType);
                }
                else
                {
                    BridgeCallLua.SurroundNpc(-1,0);
                }
            }
            // Running keeps the action alive so the scan repeats every tick.
            return BehaviorStatus.Running;
        }
    }
}

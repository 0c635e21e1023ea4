/*
 * Each update searches the area around the entity for the nearest entity that passes a filter, and
 * records it in the configured target slot. Start chooses a sight setting and sets the search
 * box's half-size to 1.5 times the sight radius. Each update queries the AOI with a filter struct
 * that checks entity type, NPC type, drop pickability or relation, and finally sight. Among the
 * survivors it keeps the one with the smallest squared distance.
 */
using game.ai.entity;
using game.physic;
using game.manager;

using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.memory;
using pure.utils.mathTools;

using System.Collections.Generic;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core {

    /// <summary>
    /// Behaviour-tree action that picks the nearest entity passing the filter and stores it under
    /// targetType. It keeps running while the status stays RUNING, and a failed search leaves the
    /// stored target unchanged.
    /// </summary>
    public class AIAct_SearchTarget : CpxAction {
        /// <summary>
        /// The target slot that the nearest match is written to.
        /// </summary>
        public TargetType targetType;
        /// <summary>
        /// A flag mask: a candidate passes if its entity type shares any bit with this.
        /// </summary>
        public EntityType type;
        /// <summary>
        /// A flag mask matched against the searcher's relation to each candidate that is not a
        /// drop.
        /// </summary>
        public Relation relation;
        /// <summary>
        /// A flag mask applied only to candidates carrying NPC data.
        /// </summary>
        public NpcType npcType;
        /// <summary>
        /// When true and the scene root has the placement setting component, that component's sight
        /// replaces the entity's own.
        /// </summary>
        public bool usePlaceSetting;

        private mono.range.SightData get_sight(IModelEntity en) {
            if (usePlaceSetting) {
                mono.mono.PlaceAutoModeSetting_Dll p = SceneCenter.root.GetComponent<mono.mono.PlaceAutoModeSetting_Dll>();
                if (p) return p.sight;
            }
            var npc = en.data as Aux_Npc;
            // Entities without NPC data fall back to a fixed round sight.
            return (npc != null) ? npc.sight : new mono.range.SightData(mono.range.SightShape.Round, 8f, 60f);
        }

        protected override void OnStart(CpxInput input, CpxOutput output) {
            IModelEntity model = input.GetEntity<IModelEntity>();
            Context ctx = GetContext<Context>(input);
            ctx.sight = get_sight(model);
            // For example, a sight radius of 8 gives a range of 12, which is a 24 by 24 box around
            // the entity.
            ctx.range = ctx.sight.radius * 1.5f;
            ctx.status = CompStatus.RUNING;
        }


        private void move_next(Context ctx, IModelEntity model) {
            if (ctx.status != CompStatus.RUNING) return;
            IAoi aoi = SceneCenter.aoi;
            // With no AOI the update does nothing and the action stays running.
            if (aoi == null) return;
            using (var scope = new RecycleListVO<IModelEntity>()) {
                List<IModelEntity> result = scope.list;
                Rect rect = new Rect();
                Vector2 size = Vector2.one * ctx.range;
                rect.position = model.position.ToVec2() - size;
                rect.size = size * 2;
                aoi.GetObjectInArea(rect, result, new aoi_filter(model, this, ctx.sight));

                IModelEntity target = null;
                // Squared distances avoid square roots. A strict less-than keeps the first of two
                // equally near candidates.
                float dis = float.PositiveInfinity;
                for (int ii = 0; ii < result.Count; ++ii) {
                    IModelEntity t = result[ii];
                    float d = (t.position - model.position).sqrMagnitude;
                    if (d < dis) {
                        target = t;
                        dis = d;
                    }
                }
                // When nothing matches, the slot keeps whatever target it held before.
                if (target != null) {
                    model.targets.Set(targetType, target);
                }
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            IModelEntity model = input.GetEntity<IModelEntity>();
            Context ctx = GetContext<Context>(input);
            move_next(ctx, model);
            return ctx.status.Get();
        }

        struct aoi_filter : IAOIPredicator<IModelEntity> {
            IModelEntity _me;
            AIAct_SearchTarget _cpx;
            mono.range.SightData _sight;

            internal aoi_filter(IModelEntity model, AIAct_SearchTarget cpx, mono.range.SightData sight) {
                _me = model;
                _cpx = cpx;
                _sight = sight;
            }

            bool IAOIPredicator<IModelEntity>.Check(IModelEntity m) {
                // The filter rejects the searcher itself, disposed entities, and entities that are
                // dead or inactive.
                if (m == _me) return false;
                if (m.isDisposed) return false;
                switch (m.mode) {
                    case mono.data.ActionMode.Dead:
                    case mono.data.ActionMode.InActivate:
                        return false;
                }
                // A configured type of zero shares no bits with anything, so it rejects every
                // candidate.
                if ((m.entityType & _cpx.type) == 0) return false;
                var npc = m.data as Aux_Npc;
                if (npc != null && (npc.type & _cpx.npcType) == 0) {
                    return false;
                }
                var drop = m.data as Aux_Drop;
                if (drop != null) {
                    // Drops are judged for the host: the searcher if it is the host, otherwise its
                    // follow target. A drop is rejected when neither is the host.
                    IModelEntity host = _me;
                    if (!host.isHost) {
                        host = _me.targets.Get(TargetType.Follow);
                    }
                    if (host == null || !host.isHost) {
                        return false;
                    }
                    if (!drop.CanPick(host)) return false;
                } else {
                    // Candidates that are not drops must share a relation bit with the configured
                    // relation.
                    Relation r = _me.GetRelationTo(m);
                    if ((r & _cpx.relation) == 0) return false;
                }
                // The sight test runs last, after all the cheaper checks have passed.
                return _sight.InSight(_me, m, mono.range.SightWork.CanSee);
            }
        }
        sealed class Context : RpxContext {
            /// <summary>
            /// Half the side of the square AOI query, set on start from the sight radius.
            /// </summary>
            internal float range;
            internal mono.range.SightData sight;
        }
    }
}

/*
 * Picks the nearest entity that passes a filter and stores it in the model's HostFocus target
 * slot. OnStart either searches once and completes, or sets RUNING so that OnUpdate searches on
 * every tick. Each search lazily fetches the model's Aux_Sense and builds its SightData in the
 * per-entity Context. A focus that is still valid and was set less than 3 time units ago is kept;
 * otherwise the AOI is queried in a square around the model. The same aio_filter struct decides
 * both which candidates are accepted and whether an existing focus is still valid.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.manager;
using game.mono.data;
using game.mono.range;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.machine.action.host
{
    /// <summary>
    /// 地图上主角寻找目标.
    /// </summary>
    public class HostAct_DetectFocus : CpxAction
    {
        /// <summary>
        /// Bit mask: a candidate's entityType must share at least one bit with it.
        /// </summary>
        public EntityType entityType;
        /// <summary>
        /// Bit mask checked against npc.type, only for candidates whose data is an Aux_Npc.
        /// </summary>
        public NpcType npcType;
        /// <summary>
        /// Bit mask checked against the model's GetRelationTo result for the candidate.
        /// </summary>
        public Relation relation;

        // 只在开始的时候 search 一次.
        public bool once;

        /// <summary>
        /// Per-entity search state; Clean drops the sense, so the next search fetches it again and
        /// rebuilds the sight.
        /// </summary>
        private sealed class Context : RpxContext
        {
            internal SightData sight;
            internal Aux_Sense sense;

            protected override void Clean()
            {
                base.Clean();
                sense = null;
            }
        }

        /// <summary>
        /// Fetches only while the context has no sense. An angle above 350 is treated as a full
        /// circle: angle 360 gives a Round sight with a fixed 60 in the angle slot, and angle 120
        /// gives a Sector sight with 120. Without an Aux_Sense attachment nothing is built, and
        /// later searches do nothing.
        /// </summary>
        private static void ensure_sense(Context ctx, pure.stateMachine.interfaces.IComplexEntity model)
        {
            if (ctx.sense != null)
                return;
            ctx.sense = model.GetAttach<Aux_Sense>();
            if (ctx.sense == null)
                return;
            if (ctx.sense.angle > 350)
            {
                ctx.sight = new SightData(SightShape.Round, ctx.sense.range, 60, 1, new Vector3());
            }
            else
            {
                ctx.sight = new SightData(SightShape.Sector, ctx.sense.range, ctx.sense.angle, 1, new Vector3());
            }
        }
        

        /// <summary>
        /// A valid focus is kept for 3 time units after slot.time: set at 10.0, it is left alone at
        /// 12.5 and searched again at 13.0. If the search returns the same entity, Set is skipped
        /// and slot.time keeps its old value, so every later call searches again.
        /// </summary>
        private void do_search(double now, Context ctx, IModelEntity model)
        {
            ensure_sense(ctx, model);
            if (ctx.sense == null)
                return;
            TargetCollection.Slot slot = model.targets.GetSlot(TargetType.HostFocus);
            IModelEntity previous = slot.entity;
            bool valid = (previous != null && this.is_valid(ctx, model, previous));
            if (valid && now - slot.time < 3)
                return;
            // 刷新目标
            if (!valid && previous != null)
            {
                // Clearing the slot first means it stays empty when no replacement is found,
                // because the ReferenceEquals check below then compares null with null and
                // returns.
                model.targets.Set(TargetType.HostFocus, (IModelEntity)null);
                previous = null;
            }
            IModelEntity next = find_focus(ctx, model);
            if (object.ReferenceEquals(previous, next))
                return;
            model.targets.Set(TargetType.HostFocus, next, now);
        }

        /// <summary>
        /// Returns null when there is no AOI or the model is Dead or ExecuteSelected. The query
        /// rectangle is a square of side 2×radius centred on the model's 2D position: radius 5 at
        /// (10,20) gives a corner of (5,15) and a size of (10,10). The winner is the candidate with
        /// the smallest squared 3D distance. On a tie, the first one listed wins; an empty list
        /// gives null.
        /// </summary>
        private IModelEntity find_focus(Context ctx, IModelEntity model)
        {
            var aoi = SceneCenter.aoi;
            if (aoi == null)
                return null;
            if (model.mode == ActionMode.Dead 
                || model.mode == ActionMode.ExecuteSelected)
                return null;
            // The using block disposes the pooled list wrapper when the method leaves, including
            // through the return inside it.
            using (var _ = new RecycleListVO<IModelEntity>())
            {
                var list = _.list;
                Rect r = new Rect();
                Vector2 range = Vector2.one * ctx.sight.radius;
                r.position = model.position.ToVec2() - range;
                r.size = range * 2;
                Vector3 pos = model.position;
                // The filter runs inside the AOI query, so the list holds only entities that pass
                // Check.
                aoi.GetObjectInArea(r, list, new aio_filter(ctx, model, this));

                float min = float.PositiveInfinity;
                IModelEntity ret = null;
                for (int i = 0; i < list.Count; i++)
                {
                    IModelEntity e = list[i];
                    float v = (pos - e.position).sqrMagnitude;
                    if (v < min)
                    {
                        min = v;
                        ret = e;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// With once set, the single search happens here and the action completes at once;
        /// otherwise searching is left to OnUpdate.
        /// </summary>
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            IModelEntity me = input.GetEntity<IModelEntity>();
            var ctx = GetContext<Context>(input);
            if (once)
            {
                do_search(input.now, ctx, me);
                ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
            }
            else
            {
                ctx.status = pure.database.structure.tree.CompStatus.RUNING;
            }
        }

        /// <summary>
        /// Searches only while RUNING; in once mode the status is already COMPLETE, and that status
        /// is converted and returned.
        /// </summary>
        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == pure.database.structure.tree.CompStatus.RUNING)
            {
                IModelEntity me = input.GetEntity<IModelEntity>();
                do_search(input.now, ctx, me);
            }
            return ctx.status.Get();
        }

        /// <summary>
        /// An existing focus must pass the same checks as a new candidate, including the
        /// distance-or-sight test, or do_search drops it.
        /// </summary>
        private bool is_valid(Context ctx, IModelEntity model, IModelEntity target)
        {
            return target != null && new aio_filter(ctx, model, this).Check(target);
        }

        // 所有 aoi 逻辑，绝对不可以产生 obj reference, 只要产生，就会有无止尽的 new 消耗. 
        private struct aio_filter : game.physic.IAOIPredicator<IModelEntity>
        {
            // 寻找谁的目标.
            private IModelEntity _me;
            private Aux_Sense _sense;
            private HostAct_DetectFocus _cpx;
            private SightData _sight;

            internal aio_filter(Context ctx, IModelEntity model, HostAct_DetectFocus cpx)
            {
                _me = model;
                _cpx = cpx;
                _sight = ctx.sight;
                _sense = ctx.sense;
            }

            /// <summary>
            /// Every check must pass, in order. The candidate must not be null or the model itself,
            /// a sense must exist, the candidate must be active and focusable, the type, npc and
            /// relation masks must overlap, and the mode must not be Dead or Plot. It is then
            /// accepted if its squared distance is within circle.Sqr() or the sight reports it as
            /// visible.
            /// </summary>
            public bool Check(IModelEntity e)
            {
                if (e == null)
                    return false;
                if (ReferenceEquals(e, _me))
                    return false;
                if (_sense == null)
                    return false;
                if (!e.active)
                    return false;
                if ((e.entityType & _cpx.entityType) == 0)
                    return false;
                if (!e.focusable)
                    return false;
                // 如果是 npc 根据 npc 类型过滤一遍
                if (e.data is Aux_Npc npc)
                {
                    if ((npc.type & _cpx.npcType) == 0)
                    {
                        return false;
                    }
                }

                if (e.mode == ActionMode.Dead || e.mode == ActionMode.Plot) return false;

                if ((_me.GetRelationTo(e) & _cpx.relation) == 0)
                {
                    return false;
                }

                var d = (_me.position - e.position).sqrMagnitude;
                return d <= _sense.circle.Sqr() || _sight.InSight(_me, e, SightWork.CanSee);
            }
        }
    }
}

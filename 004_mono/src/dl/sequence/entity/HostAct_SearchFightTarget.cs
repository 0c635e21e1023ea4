/*
 * Aims the host entity's next auto-locked attack as a behaviour-tree action. do_search takes the
 * next attack, asks the scene AOI for entities in a square around the caster that pass aio_filter,
 * and keeps the one with the lowest distance-plus-angle score. The attack then fires at that
 * entity's position, or 5 units ahead when none is found. HostFocus is set to match, and the
 * caster turns toward the aim point. The public fields are the masks the filter tests and whether
 * the search runs once.
 */
using pure.behavior;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using UnityEngine;
using game.ai.machine.vo;
using game.ai.entity;
using game.physic;
using game.manager;
using game.mono.data;
using game.mono.range;

namespace dl.sequence.entity
{
    public class HostAct_SearchFightTarget : CpxAction
    {
        /// <summary>
        /// Bit masks: a candidate passes only if its entity type shares a bit with this one;
        /// npcType and relation are tested the same way.
        /// </summary>
        public EntityType entityType;
        public NpcType npcType;
        public Relation relation;
        public bool once;

        private void do_search(double now, IModelEntity self)
        {
            AttackVO cu = self.attackCollection.next;
            if (cu == null) return;
            // Only auto-locked attacks are aimed here; any other mode is left unchanged.
            if (cu.locateMode != SkillLocateMode.AutoLock) return;

            IModelEntity focus = find_focus(self, cu.maxRange);
            Vector3 ap;

            if (focus == null)
            {
                // With no candidate, HostFocus is cleared and the attack aims 5 units ahead along
                // the caster's facing.
                cu.type = FireLocation.AssignPosition;
                cu.position =
                    VectorMath.Rotate(Vector3.forward, self.orientation) * 5 + self.position;
                self.targets.Set(TargetType.HostFocus, null, now);
                ap = cu.position;
            }
            else
            {
                // cu.target is written only when a focus is found; the other branch leaves it as
                // it was.
                cu.target = focus;
                cu.type = FireLocation.AssignPosition;
                cu.position = focus.position;
                self.targets.Set(TargetType.HostFocus, focus, now);
                ap = focus.position;
            }

            // Every search that gets past the early returns turns the caster toward the point the
            // attack will use.
            self.LookAt(ap);
        }

        private IModelEntity find_focus(IModelEntity self, float range)
        {
            var aoi = SceneCenter.aoi;
            // No search happens without a scene AOI or while the caster is dead, dying or
            // inactive.
            if (aoi == null) return default;

            var md = self.mode;
            if (md == ActionMode.Dead || md == ActionMode.InActivate || md == ActionMode.FakeDead)
                return default;

            // The candidate list is used only inside this block; only the chosen entity leaves it.
            using (RecycleListVO<IModelEntity> ao = default)
            {
                var ls = ao.list;
                Rect rect = default;
                var vs = Vector2.one * range;
                // The query rect is a square of side 2 * range centred on the caster, e.g. range
                // 10 gives a 20 x 20 area.
                rect.position = VectorMath.ToVec2(self.position) - vs;
                rect.size = vs * 2;
                var ps = self.position;
                aoi.GetObjectInArea(
                    rect,
                    ls,
                    new aio_filter(self, this, range)
                );
                // Starting at infinity lets the first candidate always win; an empty list returns
                // null.
                float bestScore = float.PositiveInfinity;
                IModelEntity best = null;
                var fw = VectorMath.Rotate(Vector3.forward, self.orientation);
                for (int i = 0; i < ls.Count; i++)
                {
                    var candidate = ls[i];
                    var dif = candidate.position - ps;
                    float ang = Vector3.Angle(fw, dif.normalized);
                    // The angle term equals ang / 180 * 1.5, so facing adds at most 1.5; a target
                    // 4 units away at 90° scores 4.75 and beats one 5 units dead ahead at 5.0.
                    float score = dif.magnitude + ((1 - ((180 - ang) / 180)) * 1.5f);
                    if (score < bestScore)
                    {
                        bestScore = score;
                        best = candidate;
                    }
                }

                return best;
            }
        }

        /// <summary>
        /// Decides which entities count as candidates: active, focusable, matching the type,
        /// NPC-type and relation masks, not dead or inactive or locked, and in sight.
        /// </summary>
        private struct aio_filter : IAOIPredicator<IModelEntity>
        {
            private IModelEntity _me;
            private HostAct_SearchFightTarget _cpx;
            private SightData _sight;

            internal aio_filter(IModelEntity model, HostAct_SearchFightTarget cpx, float max)
            {
                _me = model;
                _cpx = cpx;
                // The sight check uses the attack's max range passed in from find_focus.
                _sight = new SightData(SightShape.Round, max, 60, 1, default);
            }

            public bool Check(IModelEntity e)
            {
                if (e == null) return false;
                // The caster is excluded so it can never pick itself.
                if (e == _me) return false;
                if (!e.active) return false;
                if ((e.entityType & _cpx.entityType) == 0) return false;
                if (!e.focusable) return false;
                // Only entities whose data is Aux_Npc are tested against npcType; others skip that
                // test.
                if (e.data is Aux_Npc an)
                {
                    if ((an.type & _cpx.npcType) == 0) return false;
                }

                var md = e.mode;
                // Unlike the caster check, FakeDead is not rejected here, but Locked is.
                if (md == ActionMode.Dead || md == ActionMode.InActivate ||
                    md == ActionMode.Locked) return false;

                // Relation and sight are tested last, after the cheaper field checks.
                if ((_me.GetRelationTo(e) & _cpx.relation) == 0) return false;
                return _sight.InSight(_me, e, SightWork.CanSee);
            }
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var sl = input.GetEntity<IModelEntity>();
            var ctx = GetContext<RpxZero>(input);
            // With once set, one search runs at start and the node succeeds; otherwise the status
            // stays RUNING and the search repeats on every update.
            if (once)
            {
                do_search(input.now, sl);
                ctx.status = CompStatus.COMPLETE;
            }
            else
                ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                var sl = input.GetEntity<IModelEntity>();
                do_search(input.now, sl);
            }

            // With once set, no search runs here; the status stored at start is returned.
            return ctx.status.Get();
        }
    }
}

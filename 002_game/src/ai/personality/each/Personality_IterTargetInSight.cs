/*
 * Loop node that searches around the host for entities it could chase and offers each one, nearest
 * first, to its children. The AOI query covers a square whose half-side is the NPC's sight radius,
 * and aoi_filter narrows it to matching, living entities within chase range and sight. Each
 * candidate is put into one shared Message_Attack as sideA, with sideB null, and placed in
 * input.message while the children run. The first child success ends the search. Afterwards the
 * shared message is cleared and the earlier input.message restored.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.personality.core;
using game.ai.personality.message;
using game.manager;
using game.mono.data;
using game.mono.range;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.personality.each {
    public class Personality_IterTargetInSight : PersonalityBase {
        /// <summary>
        /// A shared sorter; pos is set to the host position before each sort.
        /// </summary>
        private static readonly DistanceComprare s_compare = new DistanceComprare();
        /// <summary>
        /// One message object is reused for every candidate and every call, and it is cleared after
        /// each update. Children should therefore not hold on to it.
        /// </summary>
        private static Message_Attack            s_task    = new Message_Attack();

        /// <summary>
        /// Both are bit masks, and a candidate must share at least one bit with each one that
        /// applies.
        /// </summary>
        public EntityType  entityType;
        public NpcType     npcType;

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            var aoi = SceneCenter.aoi;
            if (aoi == null) return BehaviorStatus.Failure;
            using (var recycle = RecycleListVO<IModelEntity>.Create()) {
                var targets = recycle.list;
                var npc = input.npc;
                var sight = npc.sight;
                // For example, a sight radius of 10 with the host's ToVec2 position at (3,4) gives
                // a square from (-7,-6) with size 20x20.
                var radius = Vector2.one * sight.radius;
                var area = new Rect() {
                    position = input.host.position.ToVec2() - radius,
                    size     = radius * 2
                };
                aoi.GetObjectInArea(area, targets, new aoi_filter(entityType, npcType, input.host));
                if (targets.Count > 1) {
                    s_compare.pos = input.host.position;
                    targets.Sort(s_compare);
                }

                // The finally block restores the caller's message even if a child throws.
                var oldMsg = input.message;
                try {
                    return iterator_target(targets, input, output) ? BehaviorStatus.Success : BehaviorStatus.Failure;
                }
                finally {
                    s_task.Clear();
                    input.message = oldMsg;
                }
            }
        }

        private bool iterator_target(IList<IModelEntity> arr, PersonalityInput input, PersonalityOutput output) {
            var msg = s_task;
            input.message = msg;
            for (int i = 0; i < arr.Count; i++) {
                // sideB is null, so children that read sideB as a victim get null.
                msg.Set(arr[i], null);
                for (int w = 0; w < numChildren; w++) {
                    var r = GetChildAt(w).Update(input, output);
                    if (r == BehaviorStatus.Success) {
                        return true;
                    }
                }
            }
            return false;
        }

        private struct aoi_filter : game.physic.IAOIPredicator<IModelEntity> {
            private readonly Aux_Npc    _npc;
            private readonly IModelEntity _me;
            private readonly NpcType    _npcType;
            private readonly EntityType _entityType;
            internal aoi_filter(EntityType rt, NpcType nt, IModelEntity me) {
                _entityType = rt;
                _npcType = nt;
                _me = me;
                // The cast throws if the host's data is not Aux_Npc.
                _npc = (Aux_Npc)me.data;
            }

            bool game.physic.IAOIPredicator<IModelEntity>.Check(IModelEntity a) {
                // Rejects the host itself, inactive entities, entities with no wanted entity-type
                // bit, and dead or fake-dead ones.
                if (a == _me) return false;
                if (!a.active) return false;
                if ((a.entityType & _entityType) == EntityType.None) return false;
                switch (a.mode) {
                    case ActionMode.Dead:
                    case ActionMode.FakeDead:
                        return false;
                }
                // NPC candidates must also share a bit with npcType. NPCs without Aux_Npc data
                // pass this step.
                if ((a.entityType & EntityType.Npc) != EntityType.None) {
                    var aux = a.data as Aux_Npc;
                    if (aux != null && (aux.type & _npcType) == NpcType.None) {
                        return false;
                    }
                }
                Range_Npc r;
                // Needs a chase range on the host NPC; without one, every candidate is rejected.
                // The sight test runs only after the range test passes.
                return _npc.TryGetRange(NpcRangeUsage.Chase, out r) && r.InRange(a.position, _me.position) && _npc.sight.InSight(_me, a, SightWork.CanSee);
            }
        }
    }

}

/*
 * Keeps one target per TargetType, stored as an entity id and a time. The entity is looked up
 * again through EntityManager on every read, so a target that is no longer found reads as null.
 * The slot array has one entry per enum value and is indexed by (int)type, so every TargetType
 * value must be smaller than that count.
 */
using System;
using game.ai.personality;
using game.manager;

namespace game.ai.entity {
    public class TargetCollection {
        public struct Slot {
            /// <summary>
            /// An id of 0 means no target; entity returns null for it without a lookup.
            /// </summary>
            public Slot(long id = 0 ,double time = 0) {
                this.id = id;
                this.time = time;
            }
            public long id { get; }
            public double time { get; }
            public IModelEntity entity {
                get {
                    IModelEntity e;
                    return id  != 0 && EntityManager.TryFind(id, out e) ? e : null;
                }
            }

            /// <summary>
            /// Lets a slot be used directly wherever a target id is expected.
            /// </summary>
            public static implicit operator long(Slot v) {
                return v.id;
            }
        }

        private static readonly int LENGTH = Enum.GetValues(typeof(TargetType)).Length;
        private readonly Slot[] _slots = new Slot[LENGTH ];
        private readonly IModelEntity _entity;

        public TargetCollection Set(TargetType type, IModelEntity target, double time) {
            // A null target stores id 0 and clears the slot, but the time is still recorded.
            var id = target != null ? target.id : 0;
            var slot = new Slot(id, time);
            _slots[(int)type] = slot;
            return this;
        }

        public TargetCollection Set(TargetType type, IModelEntity target) {
            // Stamps the slot with the owning entity's current time.
            return Set(type, target, _entity.time.time);
        }

        public IModelEntity Get(TargetType type) {
            return _slots[(int)type].entity;
        }

        public Slot GetSlot(TargetType type) {
            return _slots[(int)type];
        }

        public TargetCollection Clear() {
            Array.Clear(_slots, 0, LENGTH);
            return this;
        }

        /// <summary>
        /// Clears every target except Follow (the owner that a summoned assist follows).
        /// </summary>
        public TargetCollection Back() {
            for (var i = 0; i < LENGTH; i++) {
                if (i == (int)TargetType.Follow)
                    continue;
                _slots[i] = new Slot();
            }
            return this;
        }

        public TargetCollection(IModelEntity entity) {
            _entity = entity;
        }
    }
}

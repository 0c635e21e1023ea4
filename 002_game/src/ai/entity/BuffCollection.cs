/*
 * Combines the effects of every buff attached to an entity into shared values: control mode,
 * relation, speed multiplier, sight range, locked slots, a tint color and a forced color. Update
 * asks each attachment that implements a modifier interface to fold its effect into running
 * totals. It then stores the results and calls the bridge or shader jobs only for values that
 * changed since the last run. A separate table maps control modes to buff sources, and animator
 * parameters set by buffs are reference counted so overlapping buffs don't reset each other.
 * Set(entity) must run before Update or Add, and the pooled table and list go back to their pools
 * on Dispose or finalization.
 */
using System;
using System.Collections.Generic;
using game.ai.auxliliary;
using game.lua;
using game.mono.data;
using pure.entity.interfaces;
using pure.ticker;
using pure.utils.animation;
using pure.utils.material;
using UnityEngine;
using pure.stateMachine.interfaces;
using pure.utils.memory;

namespace game.ai.entity {
    public class BuffCollection : IDisposable {
        /// <summary>
        /// When true, Update returns at once and none of the values are recomputed.
        /// </summary>
        public bool isPortait;

        struct AnimEntry {
            internal AnimatorControllerParameterType type;
            internal int name;
            /// <summary>
            /// Counts how many Add calls for this type and name have not yet been matched by a
            /// Remove.
            /// </summary>
            internal int usage;
        }

        private IModelEntity _entity;
        private Dictionary<BuffControlMode, SourceBuff> _hash;
        private List<AnimEntry> _anims = ListPool<AnimEntry>.Get();

        /// <summary>
        /// The tint color is pushed only when the number of color modifiers changes, not when the
        /// color alone changes.
        /// </summary>
        private int _countColor;
        private bool _forceColor;

        public static void Remove(IModelEntity entity) {
            if (entity == null) return;
            entity.DetachAll<IAuxBuff>();
        }

        /// <summary>
        /// Walks from the end so that detaching by index does not move entries that have not been
        /// checked yet.
        /// </summary>
        public static void Remove(IModelEntity entity, long buffId) {
            if (entity == null) return;
            var c = entity.countAttaches;
            while (--c >= 0) {
                var unit = entity.GetAttachAt(c) as IAuxBuff;
                if (unit != null && unit.buffId == buffId) {
                    entity.Detach(c);
                }
            }
        }

        /// <summary>
        /// Stays at 0 until Set(entity) sets it to 1.
        /// </summary>
        public float speedMultiple { get; private set; }

        public BuffControlMode mode { get; private set; }

        public float maxSight { get; private set; }

        public int lockSlots { get; private set; }

        public Relation relation { get; private set; }

        public long relationChangeFrame { get; private set; }

        public double skipHitDuetime { get; set; }

        /// <summary>
        /// An empty or null list empties the table but keeps the pooled dictionary. Entries with a
        /// false source are skipped, and Dictionary.Add throws if two entries share a mode.
        /// </summary>
        public void Set(SourceBuff[] list) {
            lock (_root) {
                if (list == null || list.Length == 0) {
                    if (_hash != null)
                        _hash.Clear();
                    return;
                }
                if (_hash == null) {
                    _hash = DictionaryPool<BuffControlMode, SourceBuff>.Get();
                }
                else {
                    _hash.Clear();
                }
                for (var c = 0; c < list.Length; c++) {
                    if (list[c].source) {
                        _hash.Add(list[c].mode, list[c]);
                    }
                }
            }
        }

        public bool TryGet(BuffControlMode m, out SourceBuff buff) {
            lock (_root) {
                buff = null;
                // Returns false until Set has created the table.
                return _hash != null && _hash.TryGetValue(m, out buff);
            }
        }

        public BuffCollection Set(IModelEntity entity) {
            _entity = entity;
            speedMultiple = 1;
            return this;
        }

        internal void Update() {
            if (isPortait) return;
            var modify = (BuffControlMode)0;
            var unmodify = (BuffControlMode)0;
            var setRelation = Relation.None;
            // Starts from neutral values: no mode, relation None, speed 1, sight 100000, no locked
            // slots and white colors. Modifiers receive these by reference in attachment order, so
            // each one sees the earlier ones' result.
            var speed = 1f;
            var maxSight = 100000f;
            var lockSlots = 0;
            var colorModify = Color.white;
            var countColor = 0;
            var forceColor = false;
            var forceColorModify = Color.white;
            for (var i = 0; i < _entity.countAttaches; i++) {
                var v = _entity.GetAttachAt(i);
                if (v is IControlModeModifier)
                    ((IControlModeModifier)v).Modify(_entity, ref modify, ref unmodify);
                if (v is IRelationModifier)
                    ((IRelationModifier)v).Modify(_entity, ref setRelation);
                if (v is ISpeedModifier)
                    ((ISpeedModifier)v).Modify(_entity, ref speed);
                if(v is IColorModifier) 
                    ((IColorModifier)v).Modify(_entity, ref colorModify, ref countColor);
                if(v is IForceColorModifier) 
                    ((IForceColorModifier)v).Modify(_entity, ref forceColorModify, ref forceColor);
                if (v is ISightModifer)
                    ((ISightModifer)v).Modify(_entity, ref maxSight);
                if (v is ISlotLockModifier)
                    ((ISlotLockModifier)v).Modify(_entity, ref lockSlots);
            }

            speedMultiple = speed;
            // Any bit that a modifier cleared wins over bits that others set. For example, modify
            // 0b011 with unmodify 0b010 gives 0b001.
            modify &= ~unmodify;
            if (mode != modify)
                BridgeCallBuff.SetMode(_entity.id, modify);
            mode = modify;

            // Changes smaller than 0.01 are ignored. The bridge only learns whether sight is below
            // 1000, so the default of 100000 turns the mask off.
            if (Math.Abs(this.maxSight - maxSight) > 0.01f)
                BridgeCallBuff.SetSightMask(_entity.id, maxSight < 1000);
            this.maxSight = maxSight;
            if (this.lockSlots != lockSlots)
                BridgeCallBuff.SetSlotLock(_entity.id, lockSlots);
            this.lockSlots = lockSlots;
            if (setRelation != relation) {
                // Records the entity's frame at the moment the relation changes.
                relationChangeFrame = _entity.time.frame;
                relation = setRelation;
            }

            if (_countColor != countColor) {
                _countColor = countColor;
                new SetShaderPropertyColorJob().Call(_entity, ShaderProperty.BuffColor, colorModify);
            }

            // The forced color, its keyword and the render queue (3000 when on, 2000 when off) are
            // pushed only when the flag flips. A new color while the flag stays on is not pushed.
            if (_forceColor != forceColor) {
                new SetShaderPropertyColorJob().Call(_entity, ShaderProperty.ForceColor, forceColorModify);
                new SetShaderKeywordEnabledJob().Call(_entity, ShaderProperty.KForceColorOn, forceColor);
                new SetShaderPropertyFloatJob().Call(_entity, ShaderProperty.RenderQueue, forceColor ? 3000 : 2000);
                _forceColor = forceColor;
            }
        }
        
        private void do_dispose() {
            lock (_root) {
                if (_disposed) return;
                _disposed = true;
                if (_hash != null) {
                    DictionaryPool<BuffControlMode, SourceBuff>.Release(_hash);
                    _hash = null;
                }
                if (_anims != null) {
                    ListPool<AnimEntry>.Release(_anims);
                    _anims = null;
                }
            }
        }

        ~BuffCollection() {
            do_dispose();
        }

        public void Dispose() {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        private readonly object _root = new object();

        /// <summary>
        /// Only the first Add of a type and name writes val to the animator. Later Adds only raise
        /// usage and ignore their value.
        /// </summary>
        public void Add(AnimatorControllerParameterType type, int name, float val) {
            lock (_root) {
                for (var i = 0; i < _anims.Count; i++) {
                    var temp = _anims[i];
                    if (temp.type == type && temp.name == name) {
                        temp.usage++;
                        _anims[i] = temp;
                        return;
                    }
                }
                var next = new AnimEntry {
                    type = type,
                    name = name,
                    usage = 1
                };
                _anims.Add(next);
                new AnimatorSetJob().Call(_entity, name, type, val);
            }
        }

        /// <summary>
        /// When usage reaches zero the entry is removed and the parameter is reset: a trigger
        /// resets the Block int to 0, and any other type resets the parameter itself to 0. A pair
        /// that was never added is ignored.
        /// </summary>
        public void Remove(AnimatorControllerParameterType type, int name) {
            lock (_root) {
                for (var i = 0; i < _anims.Count; i++) {
                    var temp = _anims[i];
                    if (temp.type == type && temp.name == name) {
                        temp.usage--;
                        if (temp.usage > 0) {
                            _anims[i] = temp;
                        }
                        else {
                            _anims.RemoveAt(i);
                            if (type == AnimatorControllerParameterType.Trigger) {
                                new AnimatorSetJob().SetInt(_entity, AnimatorType.Block, 0);
                            } else {
                                new AnimatorSetJob().Call(_entity, name, type, 0);
                            }
                        }
                        break;
                    }
                }
            }
        }
    }
}

/*
 * Spawns pooled effect prefabs at the entity's feet each time its animator reports the ground-hit
 * event. Add registers one shared, reference-counted slot per prefab, and callers raise and lower
 * its count through Use and Release. Enter hooks on_fire to an animator_watcher on the animator's
 * object. Tick drops slots whose count is zero and returns spawned instances to the pool once
 * their time is up. Exit unhooks the callback.
 */
using System.Collections.Generic;
using pure.assetdb;
using pure.database.structure;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.animation;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity.foot
{
    public class Aux_FootEffectRenderer : IAuxInternalTick
    {
        private IModelEntity _entity;
        private animator_watcher _watcher;

        /// <summary>
        /// Returns the existing slot when the same prefab was added before, so several callers
        /// share one count. A new slot starts at zero and is dropped on the next Tick unless Use is
        /// called first.
        /// </summary>
        public IRefCounter Add(GameObject prefab, float duration)
        {
            for (var i = 0; i < _effects.Count; i++)
            {
                if (_effects[i].prefab == prefab)
                {
                    return _effects[i];
                }
            }

            var slot = new effect_slot(prefab, duration);
            _effects.Add(slot);
            return slot;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
            // SetEntity must have given a model entity; otherwise the cast there leaves _entity
            // null.
            var animator = _entity.physic.animator;
            _watcher = get_watcher(animator);
            // Removing before adding keeps a second Enter from subscribing on_fire twice.
            _watcher.callback -= on_fire;
            _watcher.callback += on_fire;
        }

        void ITicker.Tick(double now)
        {
            // Drops every slot whose usage count is zero or below.
            ArrayUtils.RemoveOn(_effects, new remove_struct());

            // Walks backwards so that RemoveAt does not skip the next player.
            for (var i = _players.Count - 1; i >= 0; i--)
            {
                var player = _players[i];
                if (!player.move_next())
                {
                    _players.RemoveAt(i);
                }
            }
        }

        void IAuxiliary.Exit()
        {
            if (_watcher)
            {
                _watcher.callback -= on_fire;
                _watcher = null;
            }
        }

        private class effect_slot : IRefCounter
        {
            private int _usage;

            internal GameObject prefab { get; private set; }
            internal float duration { get; private set; }

            internal effect_slot(GameObject go, float d)
            {
                prefab = go;
                duration = d;
            }

            void IRefCounter.Use()
            {
                _usage++;
            }

            void IRefCounter.Release()
            {
                _usage--;
            }

            /// <summary>
            /// True only while Use calls outnumber Release calls.
            /// </summary>
            internal bool available { get { return _usage > 0; } }
        }

        private readonly List<effect_slot> _effects = new List<effect_slot>();

        protected class animator_watcher : MonoBehaviour
        {
            internal System.Action callback;

            /// <summary>
            /// Only the ground-hit event value invokes the callback; all other values are ignored.
            /// </summary>
            protected void fire_animator_event(int e)
            {
                if (e == AnimatorType.HIT_GROUD_EVENT && callback != null)
                {
                    callback();
                }
            }
        }

        private struct remove_struct : ArrayUtils.ICheck<effect_slot>
        {
            public bool Check(effect_slot v)
            {
                return !v.available;
            }
        }

        private static animator_watcher get_watcher(Component a)
        {
            var watcher = a.GetComponent<animator_watcher>();

            // Adds the watcher to the animator's GameObject the first time it is needed; later
            // calls reuse it.
            if (!watcher)
            {
                watcher = a.gameObject.AddComponent<animator_watcher>();
            }
            return watcher;
        }

        private void on_fire()
        {
            for (var i = 0; i < _effects.Count; i++)
            {
                var effect = _effects[i];
                if (!effect.available)
                {
                    continue;
                }

                // A slot whose prefab is null or destroyed is kept but spawns nothing.
                if (effect.prefab)
                {
                    var go = GameObjectPool.Get(effect.prefab, LifeMode.SceneLife);
                    GameObjectUtils.SetActive(go, true);

                    go.transform.position = _entity.position;
                    // Uses only the entity's yaw, so the effect stays upright.
                    go.transform.eulerAngles = new Vector3(0, _entity.orientation, 0);

                    var fx = go.GetComponent<FxBulletPrefab_Dll>();
                    if (fx) fx.Play();

                    _players.Add(new foot_player(go, effect.duration));
                }
            }
        }

        private class foot_player
        {
            private GameObject _instance;
            private readonly float _due;

            internal foot_player(GameObject go, float duration)
            {
                _instance = go;
                // Expiry is measured on unscaled time: a duration of 0.5 started at time 10 ends
                // once the clock passes 10.5, whatever the time scale.
                _due = SystemTime.unityUnScaleTime + duration;
            }

            internal bool move_next()
            {
                var play = true;

                if (SystemTime.unityUnScaleTime > _due)
                {
                    // The pooled instance is returned once; later calls only report false.
                    if (_instance)
                    {
                        GameObjectPool.Back(_instance);
                        _instance = null;
                    }

                    play = false;
                }

                return play;
            }
        }

        private readonly List<foot_player> _players = new List<foot_player>();
    }
}

/*
 * Runs a single attack for an entity. Enter either preloads synchronously and starts at once, or
 * stores a coroutine that Tick drives until an AttackPreloader is done. Starting picks one fire
 * position, notifies BridgeSkillUtils.StartFire and creates one FxFireRunner per tree in the
 * AttackVO's fxlist. Tick advances these runners, drops the finished ones, and sets Done when none
 * remain. The expected order is SetEntity, SetVO, Enter, repeated Tick, then Exit or Dispose,
 * which releases the runners and undoes the attack's effects on the entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pure.utils.mathTools;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.interfaces;
using game.ai.firefx.input;
using game.ai.machine.vo;
using game.asset;
using game.lua;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using Object = UnityEngine.Object;
using pure.utils.memory;


namespace game.ai.runner
{
    public class AttackRunner : IRunner
    {
        /// <summary>
        /// Rented from ListPool and returned in clear. It is null after that, which is why clear
        /// checks it.
        /// </summary>
        List<IFireFxControl> _fxlist = ListPool<IFireFxControl>.Get();

        public bool Done { get; private set; }
        IModelEntity _entity;
        AttackVO _vo;
        bool _disposed;

        public AttackRunner SetEntity(IModelEntity val)
        {
            _entity = val;
            return this;
        }

        public AttackRunner SetVO(AttackVO vo)
        {
            _vo = vo;
            return this;
        }

        public void Enter()
        {
            // In Read mode the whole preload and start happen inside Enter. Otherwise nothing
            // starts until Tick has run the begin coroutine.
            if (AnimatorManager.loadMethod == pure.assetdb.AssetLoadMethod.Read)
            {
                new AttackPreloader(_entity, _vo).Read();
                start();
                return;
            }

            _process = begin();
        }

        IEnumerator begin()
        {
            var preloader = new AttackPreloader(_entity, _vo).Load();
            while (!preloader.isDone) yield return null;
            start();
        }

        void start()
        {
            // Computed once, so every fx runner of this attack shares the same targetPos.
            var origin = getFirePosByType();
            var time = _entity.time.time;
            BridgeSkillUtils.StartFire(_entity.id, _vo.source, time);
            var fxlist = _vo.fxlist;
            for (int i = 0; i < fxlist.Count; i++)
            {
                var runner = new FxFireRunner(_entity, fxlist[i]);
                runner.targetPos = origin;
                _fxlist.Add(runner);
                // Each runner gets its index in fxlist, which FxFireRunner stores as fxIndex.
                runner.SetVO(_vo, i).Enter();
            }
        }

        /// <summary>
        /// A live target in front of the entity wins. Otherwise AssignPosition uses vo.position and
        /// Target uses a point ahead at maxRange, with a minimum of 1. For example, maxRange 0.5
        /// places the point 1 unit ahead of the entity.
        /// </summary>
        Vector3 getFirePosByType()
        {
            Vector3 fire_pos;
            if (tryget_position_on_target(out fire_pos)) return fire_pos;

            switch (_vo.type)
            {
                case FireLocation.AssignPosition:
                    fire_pos = _vo.position;
                    break;
                case FireLocation.Target:
                    var r = _entity.orientation;
                    var dir = Vector3.forward.Rotate(r);
                    var maxRange = Mathf.Max(_vo.maxRange, 1);
                    fire_pos = _entity.position + dir * maxRange;
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            // An exactly zero result, such as an AssignPosition at the origin, is treated as unset
            // and replaced by the point ahead.
            if (fire_pos == Vector3.zero)
            {
                var r = _entity.orientation;
                var dir = Vector3.forward.Rotate(r);
                var maxRange = Mathf.Max(_vo.maxRange, 1);
                fire_pos = _entity.position + dir * maxRange;
            }

            return fire_pos;
        }

        /// <summary>
        /// Fails for non-Target attacks, for a missing or inactive target, and for a target behind
        /// the entity. For example, forward (0,0,1) and an offset of (0,0,-3) give a dot product of
        /// -3, so the call fails.
        /// </summary>
        bool tryget_position_on_target(out Vector3 pos)
        {
            pos = Vector3.zero;
            if (_vo.type != FireLocation.Target) return false;

            var e = _vo.target;
            if (e == null || !e.active) return false;

            var forward = Vector3.forward.Rotate(_entity.orientation);
            var ret = e.position;
            if (VectorMath.Dot(forward, ret - _entity.position) < 0.0f) return false;
            pos = ret;
            return true;
        }

        IEnumerator _process;

        public void Tick(double now)
        {
            // While preloading, the coroutine runs first and no fx runner ticks until it has
            // finished.
            if (_process != null && !_process.MoveNext())
            {
                _process = null;
            }

            if (_process != null) return;
            if (Done || _disposed) return;
            var fxls = _fxlist;
            var breakAttack = false;
            for (int i = 0; i < fxls.Count; i++)
            {
                var fx = fxls[i];
                if (!fx.isDisposed)
                {
                    fx.Tick(now);
                }
                // If this runner was cleared during an fx tick, _fxlist has already been released,
                // so the loop stops at once.
                if (_disposed)
                {
                    return;
                }

                
                if (fx.breakale) breakAttack = true;
            }

            // One breakable fx plus a queued next attack disposes every fx, which empties the list
            // and ends the attack in this same tick.
            if (breakAttack && _entity.attackCollection.next != null)
            {
                for (int i = 0; i < fxls.Count; i++)
                {
                    fxls[i].Dispose();
                }
                fxls.Clear();
            }
            // Walks backwards so that RemoveAt does not skip the element after a removed one.
            for (int i = fxls.Count - 1; i >= 0; --i)
            {
                var fx = fxls[i];
                if (!fx.Done) continue;
                fx.Dispose();
                fxls.RemoveAt(i);
            }

            // An attack whose fxlist is empty becomes Done on the first Tick after start.
            if (fxls.Count != 0) return;
            Done = true;
        }

        /// <summary>
        /// Runs only once. Only the disposing path touches the entity: it ends the fire, resets
        /// animator speed to 1 and removes the anti-hit entry. The finalizer path only returns the
        /// pooled list and drops references.
        /// </summary>
        void clear(bool disposing)
        {
            if (_disposed) return;
            _disposed = true;
            if (disposing)
            {
                if (_fxlist != null)
                {
                    for (int i = 0; i < _fxlist.Count; i++)
                    {
                        _fxlist[i].Dispose();
                    }

                    _fxlist.Clear();
                }

                BridgeSkillUtils.OnFireDone(_entity.id, _vo.source);
                new AnimatorSpeedJob().Call(_entity, 1);
                _entity.antiHit.Remove(_vo.uuid);
            }

            if (_fxlist != null)
            {
                ListPool<IFireFxControl>.Release(_fxlist);
                _fxlist = null;
            }

            _entity = null;
        }

        /// <summary>
        /// Exit and Dispose share the full cleanup, so the finalizer is not needed afterwards.
        /// </summary>
        public void Exit()
        {
            clear(true);
            GC.SuppressFinalize(this);
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        ~AttackRunner()
        {
            clear(false);
        }

        public void Dispose()
        {
            Exit();
        }
    }
}

/*
 * Shows a pooled arrow attached to an entity's model that points along the path to the current
 * direction guide location, but only while the entity stands still. Tick steps two coroutines by
 * hand, in order: first the prefab load, which must finish before anything else runs, then an
 * asynchronous path query. While neither coroutine is running, try_findpath decides whether a new
 * query is worth starting. A finished query stores the next path point in _next, and Tick turns
 * the arrow toward it with smoothing. Exit returns the arrow to the pool and sets a flag so later
 * ticks do nothing but release again.
 */
using UnityEngine;
using System;
using System.Collections;
using game.ai.entity;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.mono.range;
using game.physic;
using pure.assetdb;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.physic;

namespace game.ai.auxliliary
{
    public class Aux_GuideArrow:IAuxInternalTick
    {
        private readonly string _prefab;
        /// <summary>
        /// Minimum distance, in position units, the entity must move from _prevpos before a new
        /// query; it is compared squared.
        /// </summary>
        private readonly float  _threshold;
        /// <summary>
        /// Sector angle passed to VectorMath.InSector when testing whether _next still lies ahead
        /// of the direction of travel.
        /// </summary>
        private readonly float  _angle;
        /// <summary>
        /// Minimum gap between query requests, measured in the same time base as the tick's now.
        /// </summary>
        private readonly float  _interval;

        private GameObject          _obj;
        private Transform           _transform;
        private IEnumerator         _loadproc;
        private IEnumerator         _findproc;
        private Vector3             _destiny;
        /// <summary>
        /// True once a query has produced a next point; cleared when no guide location exists.
        /// </summary>
        private bool                _hasnext;
        private Vector3             _next;
        /// <summary>
        /// Entity position at the last successful query, reset to zero when the destination
        /// changes.
        /// </summary>
        private Vector3             _prevpos;
        private double              _prevtime;
        private IModelEntity        _entity;
        private float               _orient;
        private bool                _exit;
        
        public Aux_GuideArrow(string prefab, float interval, float threshold, float angle)
        {
            _prefab    = prefab;
            _interval  = interval;
            _threshold = threshold;
            _angle     = angle;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
            if (_entity == null)
                throw new Exception(entity + " must be typeof IModelEntity");
            _prevpos = _entity.position;
        }

        public void Enter()
        {
            _exit = false;
            _loadproc = load_process();
        }

        void ITicker.Tick(double now)
        {
            if (_exit)
            {
                do_exit();
                return;
            }
            // MoveNext advances the load by one tick; once it returns false the coroutine is
            // dropped, and until then nothing below runs.
            if (_loadproc != null && !_loadproc.MoveNext())
                _loadproc = null;
            if (_loadproc != null)return;
            if (_findproc != null && !_findproc.MoveNext())
                _findproc = null;
            if (_findproc != null) return;
            try_findpath(now);
            if (!_obj) return;
            // A known next point and a stopped entity are both needed to show the arrow; while
            // moving it is hidden.
            if (_hasnext && _entity.movement == Movement.Stop)
            {
                GameObjectUtils.SetActive(_obj, true);
                var dir = _next - _entity.position;
                // Within 0.1 units of the next point (squared 0.01) the arrow keeps its last
                // heading.
                if (dir.sqrMagnitude < 0.01) return;
                var orient = VectorMath.CalcOrientation(dir);
                // Moves 10% of the way to the target yaw each tick along the shorter arc, e.g.
                // from 350 toward 10 it goes to 352, not 284.
                _orient = Mathf.LerpAngle(_orient, orient, 0.1f);;
                _transform.eulerAngles = new Vector3(0, _orient, 0);
            }
            else
            {
                GameObjectUtils.SetActive(_obj, false);
            }
        }

        private IEnumerator load_process()
        {
            var loader = new PrefabLoader();
            var e      = loader.Load(_prefab, AssetLife.Scene);
            while (e.MoveNext()) yield return null;
            if (!loader.prefab)
            {
                throw new Exception("Guide arrow prefab lost");
            }

            var prefab = loader.prefab;
            _obj = GameObjectPool.Get(prefab, LifeMode.SceneLife);
            _transform      = _obj.transform;
            _obj.name       = "__GUIDE_ARROW__";
            GameObject   root;
            // Waits tick by tick until the entity has a renderer with a model; parenting with
            // false keeps the arrow's local offset so it follows the model.
            while (true)
            {
                var r = _entity.GetAttach<RendererCore>();
                root = r?.model;
                if (root && root!=null) break;
                yield return null;
            }
            _obj.transform.SetParent(root.transform, false);
            GameObjectUtils.SetActive(_obj, false);
             _loadproc = null;
        }

        private void try_findpath(double now)
        {
            if (!_obj) return;
            Vector3 destiny;
            if (!PathGuideManager.TryFindLocation(GuideType.Direction, out destiny))
            {
                _hasnext = false;
                GameObjectUtils.SetActive(_obj, false);
                return;
            }
            // A new destination resets _prevpos to zero, so the movement check in require_newpath
            // is measured from the origin instead of the old query point.
            if (destiny != _destiny)
            {
                _destiny     = destiny;
                _prevpos = Vector3.zero;
            }
            if (_findproc != null) return;
            if (!require_newpath(_entity.position, now))return;
            _findproc = findpath_process(now);
        }
        
        /// <summary>
        /// Requests a query only when the entity has moved, _interval has passed since the last
        /// request, the move is at least _threshold long, and _next lies outside the _angle sector
        /// around the direction of travel. With threshold 2, a 1.5-unit move returns false whatever
        /// the heading.
        /// </summary>
        private bool require_newpath(Vector3 curr, double now)
        {
            if (curr == _prevpos) return false;
            if (now - _prevtime < _interval) return false;

            if ((curr - _prevpos).sqrMagnitude < _threshold.Sqr()) return false;
            var orient = VectorMath.CalcOrientation(curr - _prevpos);
            return !VectorMath.InSector(_next, curr, orient, _angle);
        }
        
        /// <summary>
        /// _prevtime is set when the request starts, so the interval counts from the request, not
        /// the result. On error, on an empty result or when there is no next point, _next and
        /// _prevpos stay as they were. The using block disposes the query when the coroutine
        /// finishes or breaks.
        /// </summary>
        private IEnumerator findpath_process(double now)
        {
            using (var ao = new AsyncPath())
            {
                _prevtime = now;
                var curr = _entity.position;
                var findBuilder = ao.finder.Find(_entity, _destiny);
                while (!findBuilder.isDone) yield return null;
                if (findBuilder.error) yield break;
                var paths = findBuilder.path;
                if (paths.Length==0) yield break;
                var path  = paths[0];
                // The next point is taken relative to the position at request time, while _prevpos
                // records the position at completion.
                if (!path.GetNextPoint(curr, out var next)) yield break;
                _next    = next;
                _prevpos = _entity.position;
                _hasnext = true;
            }
        }

        private void do_exit()
        {
            if (_obj) GameObjectPool.Back(_obj);
            _obj = null;
        }

        void IAuxiliary.Exit()
        {
            // With _exit set, Tick returns before stepping the coroutines, so a pending load is
            // never resumed.
            _exit = true;
            do_exit();
        }
    }
}

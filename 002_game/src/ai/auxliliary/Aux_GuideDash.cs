/*
 * Lays a trail of pooled markers along the path to the current direction guide location. One end
 * marker sits at the destination, and mid markers are spaced about _distance apart, each turned to
 * face the next marker toward the end. Tick steps the asynchronous path query by hand, and while
 * none is running, try_findpath checks whether a new one is needed. All markers are held in
 * _marks, which clear_marks returns to the pool before each redraw, when no guide location exists,
 * and on exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.mono.range;
using game.physic;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.physic;
using pure.ticker;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;
using Movement = pure.physic.Movement;

namespace game.ai.auxliliary
{
    public class Aux_GuideDash : IAuxInternalTick
    {
        private readonly GameObject _midePrefab;
        private readonly GameObject _endPrefab;
        /// <summary>
        /// Marker spacing along the path in position units; path length divided by it gives the
        /// segment count.
        /// </summary>
        private readonly float      _distance;
        private readonly float      _retryThreshold;
        private readonly float      _retryAngle;
        /// <summary>
        /// Minimum gap between query requests, in the tick's time base.
        /// </summary>
        private readonly float      _retryInterval;

        private IEnumerator _findproc;
        private Vector3     _destiny;
        private Vector3     _targetPos;
        private double      _prevtime;
        /// <summary>
        /// Entity position when the trail was last drawn; require_newpath measures movement from
        /// here.
        /// </summary>
        private Vector3     _moveBegin;
        private IModelEntity _entity;
        private bool _exit;
        private readonly PathInterpolator  _interpolator = new PathInterpolator();
        /// <summary>
        /// When non-empty, index 0 is the end marker, followed by mid markers from the farthest to
        /// the nearest.
        /// </summary>
        private readonly List<land_mark>   _marks        = new List<land_mark>();
        public Aux_GuideDash(
            GameObject mid,
            GameObject end, 
            float distance,
            float interval, 
            float threshold, 
            float angle)
        {
            _midePrefab     = mid;
            _endPrefab      = end;
            _distance       = distance;
            _retryInterval  = interval;
            _retryThreshold = threshold;
            _retryAngle     = angle;
            // Straight segments between waypoints, so fractions of the path map to positions along
            // a polyline.
            _interpolator.pathType = EasePathType.LINE;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
            if (_entity == null)
            {
                throw new Exception(entity + " must be typeof IModelEntity");
            }

            _targetPos     = _entity.position;
        }

        public void Enter()
        {
            _exit = false;
        }

        void ITicker.Tick(double now)
        {
            if (_exit)
            {
                do_exit();
                return;
            }
            // Stepping the query one tick at a time blocks new requests until the current one
            // ends.
            if (_findproc != null && !_findproc.MoveNext())
                _findproc = null;
            if (_findproc != null) return;
            try_findpath(now);
        }

        private void clear_marks()
        {
            foreach (var mark in _marks)
            {
                GameObjectPool.Back(mark.go);
            }
            _marks.Clear();
        }
        
        private void try_findpath(double now)
        {
            Vector3 destiny;
            if (!PathGuideManager.TryFindLocation(GuideType.Direction, out destiny))
            {
                clear_marks();
                return;
            }
            if (destiny != _destiny)
            {
                _destiny     = destiny;
                _targetPos = Vector3.zero;
            }
            if (_findproc != null) return;
            if (!require_newpath(now))return;
            _findproc = findpath_process(now);
        }
        
        /// <summary>
        /// Waits at least _retryInterval since the last request and _retryThreshold of movement
        /// since the last draw. A trail with only the end marker is never redrawn, and an empty one
        /// always is. Otherwise the trail is redrawn when the entity falls outside the _retryAngle
        /// sector placed at marker 1 and oriented toward the end marker.
        /// </summary>
        private bool require_newpath(double now)
        {
            if (now - _prevtime < _retryInterval) return false;
            var curr = _entity.position;

            if ((curr - _moveBegin).sqrMagnitude < _retryThreshold.Sqr()) return false;
            if (_marks.Count == 1) return false;
            if (_marks.Count == 0) return true;
            var a = _marks[0].go.transform.position;
            var b = _marks[1].go.transform.position;
            var orient = VectorMath.CalcOrientation(a-b);
            return !VectorMath.InSector(curr, b, orient, _retryAngle);
        }
        
        private IEnumerator findpath_process(double now)
        {
            using (var ao = new AsyncPath())
            {
                // The interval counts from the request, so a failed query also delays the next
                // try.
                _prevtime = now;
                var findBuilder = ao.finder.Find(_entity, _destiny);
                while (!findBuilder.isDone)
                {
                    yield return null;
                }
                if (findBuilder.error)
                {
                    yield break;
                }
                
                var paths = findBuilder.path;
                if (paths.Length==0)
                {
                    yield break;
                }
                draw_line(paths[0]);
            }
        }

        private void draw_line(NavCppPath path)
        {
            clear_marks();
            _moveBegin = _entity.position;
            _interpolator.waypoints = path.GetWaypoints();
            float len = _interpolator.totalDistance;

            // Segment count; mid markers go at fractions i/count for i from count-1 down to 1,
            // giving count-1 of them. With length 10 and spacing 3, count is 3 and markers sit at
            // 2/3 and 1/3 of the path. A path shorter than twice the spacing gets only the end
            // marker.
            var count = (int) (len / _distance);
            var endObj = GameObjectPool.Get(_endPrefab, LifeMode.SceneLife);
            GameObjectUtils.SetActive(endObj, true);
            // The end marker is placed at the guide destination itself rather than at the path's
            // last waypoint.
            endObj.transform.position = _destiny;
            _marks.Add(new land_mark{go = endObj});
            var last = endObj;
            for (int i = count - 1; i >= 1; i--)
            {
                var pos = _interpolator.Interpolate(i/(float) count);
                var hit = GameObjectPool.Get(_midePrefab, LifeMode.SceneLife);
                GameObjectUtils.SetActive(hit, true);
                hit.transform.position = pos;
                _marks.Add(new land_mark{go = hit});
                // Each mid marker faces the marker placed just before it, which is the next one
                // toward the end.
                hit.transform.LookAt(last.transform.position);
                last          = hit;
                _targetPos = pos;
            }
        }

        private void do_exit()
        {
            clear_marks();
        }

        void IAuxiliary.Exit()
        {
            // With _exit set, every later tick clears the markers and stops, so no new trail is
            // drawn.
            _exit = true;
            do_exit();
        }

        private struct land_mark
        {
            public GameObject go;
        }
    }
}

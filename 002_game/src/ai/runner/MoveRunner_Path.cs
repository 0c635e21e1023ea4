/*
 * Base class for runners that move an entity through an array of waypoints. Set binds the entity
 * and an optional speed source, Preset supplies the points, the start time and the first index,
 * and Enter either aims at the first point or finishes at once. Tick turns wall time into an
 * elapsed delta for the subclass's Calc. Calc moves the entity and calls TurnPoint to take the
 * next waypoint, or Arrive at the end. start, destiny, segmentLength, totalPass and currIndex hold
 * the state of the current segment for subclasses.
 */
using game.ai.entity;
using game.physic;

using pure.database.structure.tree;
using pure.ticker;
using pure.utils.animation;

using UnityEngine;

namespace game.ai.runner
{
    public abstract class MoveRunner_Path : IRunner
    {
        /// <summary>
        /// When false, SetRunAnimation does nothing, so an outer runner can own the running
        /// animation.
        /// </summary>
        public bool updateAnim;
        public bool blockAtEnd;

        protected  Vector3 start { get; private set; }
        protected  Vector3 destiny { get; private set; }
        protected  float segmentLength { get; private set; }
        protected Vector3[] path;
        protected CompStatus status;
        protected int currIndex;
        protected float totalPass;
        /// <summary>
        /// -1 is a sentinel for "no previous tick"; the next Tick replaces it with its own time, so
        /// the first delta is zero.
        /// </summary>
        protected double prevtime;
        protected IMovable entity;
        protected ISpeedSource speedSource;

        public void Set(IMovable val)
        {
            Set(val, null);
        }

        public virtual void Set(IMovable val, ISpeedSource speed)
        {
            entity = val;
            speedSource = speed;
        }

        public void Preset(Vector3[]val, double time, int index = 0)
        {
            path = val;
            prevtime = time;
            currIndex = index;
        }

        public virtual void Enter()
        {
            _pause = false;
            status = CompStatus.RUNING;

            // A path that is empty, or whose preset index is already past the end, finishes at
            // once: at the last point, or at the current position for an empty path.
            if (reachEnd)
            {
                Vector3 arriveStart = path.Length > 0 ? path[path.Length - 1] : entity.localPosition;
                destiny = arriveStart;
                Arrive();
            }
            else
            {
                TurnPoint();
            }
            SetRunAnimation(status != CompStatus.COMPLETE);
        }

        private bool _pause;

        public void Tick(double now)
        {
            if (_pause) return;
            if (path != null && status == CompStatus.RUNING)
            {
                // Example: Preset(points, -1) then Tick(12.5) sets prevtime to 12.5 and calls
                // Calc(0), so no distance is covered until the following tick.
                if (prevtime.Equals(-1)) prevtime = now;
                Calc(now - prevtime);
                prevtime = now;
            }
        }


        public virtual void Pause()
        {
            _pause = true;
        }

        public virtual void Resume()
        {
            // Going back to the sentinel makes the first tick after resuming use a zero delta, so
            // time spent paused is not turned into distance.
            prevtime = -1;
            _pause = false;
        }

        protected void TurnPoint()
        {
            // Loops so that waypoints equal to the entity's current position are skipped. Each
            // pass consumes one point by post-incrementing currIndex, and running out of points
            // calls Arrive instead.
            while (true)
            {
                if (reachEnd)
                {
                    Arrive();
                }
                else
                {
                    start = entity.localPosition;
                    var dest = path[currIndex++];
                    // segmentLength is measured from the entity's current position, not from the
                    // previous waypoint, and totalPass restarts at zero for each new segment.
                    var vector = start - dest;
                    segmentLength = vector.magnitude;
                    destiny = dest;
                    totalPass = 0;
                    if (destiny == start) continue;
                }
                break;
            }
        }

        //  reach end
        protected virtual void Arrive()
        {
            if (moveToDestinty)
                entity.MoveTo(destiny);
            SetRunAnimation(false);
            status = CompStatus.COMPLETE;
        }
        /// <summary>
        /// Subclasses return false when the entity's position is driven elsewhere and must not be
        /// snapped onto the final point.
        /// </summary>
        protected virtual bool moveToDestinty => true;

        protected void SetRunAnimation(bool val)
        {
            if (!updateAnim) return;
            var e = entity as IModelEntity;
            if (e == null) return;
            new AnimatorSetJob().SetBool(e, AnimatorType.IsRunning, val);
        }

        /// <summary>
        /// currIndex is the index of the next point to aim at, so this turns true once the last
        /// point has been taken as destiny.
        /// </summary>
        protected bool reachEnd => currIndex >= path.Length;

        protected abstract void Calc(double delta);

        /// <summary>
        /// Exit leaves status at COMPLETE, so Done stays true until the next Enter.
        /// </summary>
        public virtual void Exit()
        {
            entity = null;
            path = null;
            currIndex = 0;
            status = CompStatus.COMPLETE;
        }

        public bool Done { get { return status == CompStatus.COMPLETE; } }
    }
}

/*
 * Models a light shield as an entity pinned to its host. Each tick it is placed at distance along
 * the host's facing turned by angle, and it keeps the two endpoints of a segment, width wide,
 * across that direction. Width, distance and angle come from a Lua table, and radius is half the
 * width. MoveTo only logs an error, because position is always derived from the host. The shield
 * can also record which entity broke it and with what attack source.
 */
using game.mono.data;
using pure.stateMachine.core;
using UnityEngine;
using XLua;

namespace game.ai.entity
{
    public sealed class LightShield : ComplexEntity, ILightShield
    {
        IModelEntity _broker;
        game.ai.machine.vo.IAttackSource _attackSrc;

        public int hit { get; set; }
        public float width { get; }
        public float angle { get; }
        public float distance { get; }
        public Vector3 position { get; private set; }
        public Vector3 localPosition{ get{ return position;} }
        public float radius { get; set; }
        public float height { get; set; }
        public float speed { get; set; }

        public game.physic.IAoiBlock aoiblock { get; set; }
        public game.physic.IAoi aoi{ get{ return game.manager.SceneCenter.aoi;}}

        public game.physic.IPhysicScene navScene
        {
            get
            {
                return host == null ? null : host.navScene;
            }
        }

        public pure.physic.PhysicStatus physicStatus { get; set; }

        public pure.physic.Movement movement { get; set; }

        public Vector3 velocity { get; set; }

        public Vector3 preferVelocity { get; set; }

        public float maxSpeed { get; set; }

        public int triangle { get; set; }

        public short navLayer { get; set; }

        public game.physic.RvoData rvo { get; set; }

        public float orientation { get; private set; }
        public Vector3 pointA { get; private set; }
        public Vector3 pointB { get; private set; }
        public ActionMode mode { get; set; }
        public IModelEntity host { get; set; }
        public AnimCollection animCollection { get; }
        public LightShield(LuaTable tb)
        {
            animCollection = new AnimCollection();
            width = tb.Get<float>("width");
            distance = tb.Get<float>("distance");
            angle = tb.Get<float>("angle");
            radius = width * 0.5f;
        }


        public override void Initialize()
        {

        }

        /// <summary>
        /// Example: a host at the origin facing 0, with angle 0 and distance 2, gives offset
        /// (0,0,1) and position (0,0,2); left is (-1,0,0), so width 2 puts pointA at (1,0,2) and
        /// pointB at (-1,0,2). An unchanged position returns early, and a moved shield is
        /// reinserted into the area index.
        /// </summary>
        void calc_position()
        {
            if (host == null)
            {
                return;
            }
            orientation = host.orientation + angle;

            Vector3 d = host.position;

            Vector3 offset = pure.utils.mathTools.VectorMath.Rotate(Vector3.forward, orientation);
            Vector3 go = d + offset * distance;
            if (go == position)
                return;
            position = go;
            // (-z, 0, x) is the offset turned a quarter turn in the ground plane.
            Vector3 left = new Vector3(-offset.z, 0, offset.x);
            pointA = position - left.normalized * width * 0.5f;
            pointB = position + left.normalized * width * 0.5f;
            if (aoi != null)
                aoi.Insert(this);
        }


        public override void Tick(double now)
        {
            // Position is refreshed before the base tick, so anything run there sees the current
            // placement.
            calc_position();
            base.Tick(now);
        }

        public float DistanceTo(game.physic.IMovable tgt)
        {
            return (tgt.position - position).magnitude;
        }


        public void MoveTo(Vector3 coords)
        {
            pure.utils.debug.GlobalLogger.Error("shield move is not available");
        }

        /// <summary>
        /// Built from the host position plus distance and orientation, not from the shield's stored
        /// position.
        /// </summary>
        public pure.utils.mathTools.ShapeShield GetShape()
        {
            var shape = new pure.utils.mathTools.ShapeShield()
            {
                position = host.position,
                orient = orientation,
                width = width,
                distance = distance
            };
            return shape;
        }

        void do_dispose()
        {
            if (aoiblock != null)
            {
                aoiblock.Remove(this);
            }
        }

        public void SetBroken(IModelEntity broker, game.ai.machine.vo.IAttackSource src)
        {
            _broker = broker;
            _attackSrc = src;
        }

        public bool GetBroken(out IModelEntity broker, out game.ai.machine.vo.IAttackSource src)
        {
            broker = _broker;
            src = _attackSrc;
            // True only once SetBroken has stored a non-null breaker.
            return broker != null;
        }

        protected override void DoDispose(bool disposing)
        {
            // Removes the shield from its area block before base disposal.
            do_dispose();
            base.DoDispose(disposing);
        }
    }
}

/*
 * Contract for anything that moves in a scene. It groups position, size, speed, AOI membership,
 * physics and movement state, avoidance velocities and its navigation location.
 */
using game.ai.firefx;
using pure.physic;
using UnityEngine;

namespace game.physic
{
    public interface IMovable
    {
        Vector3 position { get; }
        Vector3 localPosition { get; }

        float radius { get; set; }
        float height { get; set; }

        void MoveTo(Vector3 coords);
        float speed { get; set; }

        /// <summary>
        /// aoiblock can be assigned while aoi is read-only. IAoiBlock's only member, Remove, takes
        /// an entity out of the block.
        /// </summary>
        IAoiBlock aoiblock { get; set; }
        IAoi aoi { get; }

        PhysicStatus physicStatus { get; set; }
        Movement movement { get; set; }
        float DistanceTo(IMovable tgt);

        RvoData rvo { get; set; }

        Vector3 velocity { get; set; }
        Vector3 preferVelocity { get; set; }
        float maxSpeed { get; set; }

        /// <summary> 落脚点所在三角形的编号 </summary>
        int triangle { get; set; }

        /// <summary> 落脚点所在导航层的编号 </summary>
        short navLayer { get; set; }

        /// <summary> 场景的导航系统 </summary>
        IPhysicScene navScene { get; }
    }
}

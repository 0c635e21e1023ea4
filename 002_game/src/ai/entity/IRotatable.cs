/*
 * Declares rotation both as a quaternion and as an orientation value, with a read-only local
 * orientation and LookAt toward a point or a movable.
 */
using UnityEngine;

namespace game.ai.entity
{
    using game.physic;

    public interface IRotatable
    {

        Quaternion rotate { get; set; }

        float orientation { get; set; }

        float localOrient { get; }

        void LookAt(Vector3 position);

        void LookAt(IMovable target);

    }
}

/*
 * Serializable settings that place a helper near a followed entity. CalcPosition picks a random
 * point on a ring outside both bodies' radii and folds it onto the sides named by the location
 * flags. defaultV is one shared instance that keeps to the target's back.
 */
using System;
using game.manager;
using UnityEngine;
using Random = System.Random;
using pure.utils.mathTools;

namespace game.mono.data
{
    [Serializable]
    public class AssistData
    {
        public AssistLocation location = AssistLocation.None;
        public FollowDistance[] determindDistance = new FollowDistance[] { new FollowDistance() { distance = 3.0f, standTime = 2.0f }, new FollowDistance() { distance = 5.0f, standTime = 1.0f }, new FollowDistance() { distance = 10.0f, standTime = 1.0f } };
        [Range(0.5f, 10.0f)]
        public float maxRange = 2.0f;

        public static readonly AssistData defaultV = new AssistData()
        {
            location = AssistLocation.Backward
        };

        public Vector3 CalcPosition(game.ai.entity.IModelEntity followTarget, float radius, Random random)
        {
            float angle = (360.0f * (float)random.NextDouble());
            float totalRadius = (radius + followTarget.radius);
            // The ring starts where the two radii touch and reaches out by up to maxRange. For
            // example, radius 0.5, target radius 1 and maxRange 2 give a distance from 1.5 to 3.5.
            float realRadius = totalRadius + Mathf.Lerp(0, maxRange, (float)random.NextDouble());
            Vector3 pos = (VectorMath.Rotate(Vector3.forward, angle) * realRadius);
            // Location is tested as bit flags, and each set flag mirrors the offset into its half
            // in the target's local frame. If both Forward and Backward are set, z ends up not
            // above zero, because the Backward check runs second.
            if ((location & AssistLocation.Forward) != 0 && pos.z < 0)
            {
                pos.z = -pos.z;
            }
            if ((location & AssistLocation.Backward) != 0 && pos.z > 0)
            {
                pos.z = -pos.z;
            }
            if ((location & AssistLocation.Left) != 0 && pos.x > 0)
            {
                pos.x = -pos.x;
            }
            if ((location & AssistLocation.Right) != 0 && pos.x < 0)
            {
                pos.x = -pos.x;
            }
            // Rotating by the target's orientation turns the local offset into world space before
            // the target's position is added.
            Vector3 realPos = VectorMath.Rotate(pos, followTarget.orientation);
            return ((followTarget.position) + realPos);
        }
    }


}

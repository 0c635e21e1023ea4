/*
 * A camera operator that puts the camera at the entity position plus an unrotated offset, and
 * derives its orientation from the offset's direction.
 */
using game.ai.entity;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.cam
{
    public class CameraOperator_Bird : ICameraOperator
    {
        Vector3 ICameraOperator.CalcPosition(IModelEntity entity, Vector3 cam, Vector3 offset)
        {
            return entity.position + offset;
        }

        float ICameraOperator.CalcOrientation(IModelEntity entity, Vector3 offset)
        {
            return VectorMath.CalcOrientation(offset.normalized);
        }
       
    }
}

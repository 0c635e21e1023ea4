/*
 * A first-person operator: the offset turns with the entity's rotation before it is added to the
 * entity position, and the entity's own orientation is returned.
 */
using game.ai.entity;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.cam
{
    public class CameraOperator_Fps : ICameraOperator
    {
       

        Vector3 ICameraOperator.CalcPosition(IModelEntity entity, Vector3 cam, Vector3 offset)
        {
            return entity.rotate * offset + entity.position;
        }

        float ICameraOperator.CalcOrientation(IModelEntity entity, Vector3 offset)
        {
            return entity.orientation;
        }
    }
}

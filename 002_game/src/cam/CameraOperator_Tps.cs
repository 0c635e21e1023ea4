/*
 * A third-person operator that turns the offset to face along the horizontal line from the camera
 * to the entity, so the offset stays relative to the current viewing direction. Orientation comes
 * from the offset's direction.
 */
using game.ai.entity;
using game.physic;
using pure.utils.mathTools;
using UnityEngine;

namespace game.cam
{
    public class CameraOperator_Tps : ICameraOperator
    {
        Vector3 ICameraOperator.CalcPosition(IModelEntity entity, Vector3 cam, Vector3 offset)
        {
            var dir = entity.position - cam;
            dir.y = 0;
            // When the camera is straight above or below the entity, the flattened direction is
            // zero and could not define a look rotation, so world forward is used in its place.
            if (dir.magnitude == 0)
            {
               dir = Vector3.forward;
            }
            Quaternion rotation = Quaternion.LookRotation(dir.normalized, Vector3.up);
            return entity.position + rotation*offset;
        }

        float ICameraOperator.CalcOrientation(IModelEntity entity, Vector3 offset)
        {
            return VectorMath.CalcOrientation(offset.normalized);
        }
    }
}

/*
 * Computes a camera position and an orientation angle for an entity from camera and offset
 * vectors.
 */
using game.ai.entity;
using UnityEngine;

namespace game.cam
{
    public interface ICameraOperator
    {
        Vector3 CalcPosition(IModelEntity entity,Vector3 cam, Vector3 offset);

        float CalcOrientation(IModelEntity entity, Vector3 offset);
    }
}

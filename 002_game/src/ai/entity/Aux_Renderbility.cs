/*
 * Each tick sets the entity's inView flag by testing a box around the entity against the scene
 * camera, or Camera.main when the scene has none.
 */
using game.manager;
using game.mono;
using UnityEngine;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.mathTools;

namespace game.ai.entity
{
    public class Aux_Renderbility : IAuxInternalTick
    {
        private IModelEntity _entity;

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
        }

        private bool calc()
        {
            Camera cam = SceneCenter.mainCamera;
            if (cam == null) cam = Camera.main;
            if (!cam) return false;
            // An invisible entity counts as out of view, so view-driven renderers hide or stop
            // loading.
            if (!_entity.visible) return false;
            Vector3 v = _entity.position;
            float r = _entity.radius;
            float h = _entity.height;

            // The box sits on the entity's feet, e.g. position (0,0,0), radius 0.5 and height 2
            // give center (0,1,0) and size (1,2,1).
            Vector3 center = new Vector3(v.x, v.y + h * 0.5f, v.z);
            Vector3 size = new Vector3(r * 2, h, r * 2);

            Bounds b = new Bounds(center, size);

            return cam.InCamera(b);
        }

        void ITicker.Tick(double now)
        {
            _entity.inView = calc();
        }

        void IAuxiliary.Exit()
        {
        }
    }
}

/*
 * Draws a flat round shadow under a model entity as a ticked auxiliary. SetEntity must run before
 * Enter, which uses the entity's name. Enter loads the material and builds a shadow object on one
 * shared static quad, scaled to the diameter. Tick hides the shadow while the entity is invisible,
 * out of view or mounted, and places it at ground level under the entity. Exit destroys the
 * object.
 */
using System;
using UnityEngine;
using pure.assetdb;
using pure.entity.interfaces;
using pure.ticker;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.utils.mesh;
using game.ai.entity;
using game.physic;

namespace dl.sequence.entity
{
    public class CircleShadowRenderer : IAuxInternalTick
    {
        /// <summary>
        /// Built by the first Enter of any instance and then shared by every shadow; Exit destroys
        /// only the GameObject, not this mesh.
        /// </summary>
        private static Mesh s_mesh;
        private Material _material;
        private GameObject _shadow;
        private readonly string _asset;
        private IModelEntity _entity;
        private readonly float _radius;

        public CircleShadowRenderer(string asset, float radius)
        {
            _asset = asset;
            _radius = radius;
        }

        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            _entity = entity as IModelEntity;
        }

        void IAuxiliary.Enter()
        {
            _material = AssetUtils.Read<Material>(_asset,AssetLife.GameReady);
            // Without the material no shadow object is made, and Tick then returns at once because
            // _shadow stays null.
            if (!_material) return;
            _shadow = new GameObject("SHADOW_"+_entity.name, typeof(MeshRenderer), typeof(MeshFilter))
            {
                hideFlags = HideFlags.DontSave,
            };
            var mr = _shadow.GetComponent<MeshRenderer>();
            var mf = _shadow.GetComponent<MeshFilter>();

            if (!s_mesh)
            {
                s_mesh = new Mesh();
                QuadGenerator.Generate(s_mesh, 1f, 1f, 1, 1, 0.002f);
            }

            mr.sharedMaterial = _material;
            mf.sharedMesh = s_mesh;
            // The quad is stretched to the diameter on x and z, e.g. radius 0.5 gives a 1 x 1
            // footprint; y stays 1.
            _shadow.transform.localScale = new Vector3(_radius * 2, 1, _radius * 2);
        }

        void ITicker.Tick(double now)
        {
            if (!_shadow) return;
            var crd = _entity.GetAttach<ComplexRenderer>();
            // Only host entities are checked for a mount; for any other entity both lookups are
            // skipped and mounted stays false.
            var mnt = _entity.isHost ? crd.GetChildByName("Mount_Shadow") : null;
            var horse = _entity.isHost ? crd.GetChildByName("horse") : null;
            // && binds tighter than ||, so the entity counts as mounted when either child exists
            // and is not off.
            bool mounted = horse != null && !horse.isOff || mnt != null && !mnt.isOff;

            GameObjectUtils.SetActive(_shadow, _entity.visible && _entity.inView && !mounted);
            var ps = _entity.position;
            // Height is fixed in world space whatever the entity's height, and x and z are moved
            // back by the radius, e.g. radius 0.5 at (3, 2, 4) gives (2.5, 0.001, 3.5).
            ps.y = 0.001f;
            ps.x -= _radius;
            ps.z -= _radius;
            _shadow.transform.position = ps;
        }

        void IAuxiliary.Exit()
        {
            if (_shadow)
            {
                UnityEngine.Object.DestroyImmediate(_shadow);
                _shadow = null;
            }
        }
    }
}

/*
 * Collects distortion planes and, each tick, enables the linked distortion effect only while at
 * least one of those planes is inside the camera frustum. OnEnable registers this instance on
 * SceneCenter, and OnDestroy clears that slot only if it still points here. Planes join through
 * Add, which ignores duplicates.
 */
using System.Collections.Generic;
using game.manager;
using game.mono.mono;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.mono.screen
{
    /*
	 * 场景中可能会有多个distorting对象, 铺一层容器, 方便管理启用相关distito效果
	 */
    public abstract class PostFx_DistortCollect_Dll : TickableMono
    {
        public PostFx_Distortion_Dll distortion;
        private List<DistortPlane_Dll> _planes = new List<DistortPlane_Dll>();

        protected override void OnEnable()
        {
            base.OnEnable();
            SceneCenter.distionGroup = this;
        }

        public void Add(DistortPlane_Dll plane)
        {
            if (!_planes.Contains(plane))
            {
                _planes.Add(plane);
            }
        }

        public override void Tick(double now)
        {
            var enable = has_render_content();
            if (distortion && enable != distortion.enabled)
            {
                distortion.enabled = enable;
            }
        }
        
        /// <summary>
        /// This frustum-plane buffer is static, so all instances reuse it rather than allocating
        /// one per tick.
        /// </summary>
        private static readonly Plane[] plants = new Plane[6];

        private bool has_render_content()
        {
            Camera camera = SceneCenter.mainCamera;
            // Falls back to Camera.current when SceneCenter has no main camera; if neither camera
            // exists, nothing counts as visible.
            if (camera == null) camera = Camera.current;
            if (!camera) return false;
            GeometryUtility.CalculateFrustumPlanes(camera, plants);

            // Iterates backward so that RemoveAt on destroyed, inactive or renderer-less planes
            // skips no entry. It returns at the first plane whose renderer bounds intersect the
            // frustum.
            for (var i = _planes.Count-1;i>=0; i--)
            {
                var ele = _planes[i];
                if(!ele || !ele.isActiveAndEnabled)
                {
                    _planes.RemoveAt(i);
                    continue;
                } 

                var render = ele.GetRenderer();
                if(!render)
                {
                    _planes.RemoveAt(i);
                    continue;
                }

                if (!GeometryUtility.TestPlanesAABB(plants, render.bounds)) continue;
                return true;
            }
            return false;
        }

        protected override void OnDestroy()
        {
            if (SceneCenter.distionGroup == this)
            {
                SceneCenter.distionGroup = null;
            }
            base.OnDestroy();
        }
    }
}

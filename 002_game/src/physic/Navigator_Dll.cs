/*
 * Unity component that turns its serialized navigation bytes, layer and type into a NavScene when
 * it wakes, and registers that scene with EntityManager. For layer 0 it also installs a quadtree
 * AOI, sized to the scene's bounds, in SceneCenter.aoi. OnDestroy reverses this: the scene is
 * unregistered and disposed, and a layer-0 navigator also disposes and clears the shared AOI.
 */
using pure.physic;
using UnityEngine;

using game.manager;
using game.ai.entity;
using pure.utils.debug;

namespace game.physic
{
    /// <summary>
    /// 动态/静态寻路网格导航器
    /// </summary>
    public abstract class Navigator_Dll : MonoBehaviour
    {
        /// <summary>
        /// 静态导航数据
        /// </summary>
        [HideInInspector]
        public byte[] storeData = new byte[0];

        /// <summary>
        /// layer
        /// </summary>
        [HideInInspector]
        public short layer;

        /// <summary>
        /// type
        /// </summary>
        [HideInInspector]
        public NavType type;

        /// <summary>
        /// 场景物理接口，只读
        /// </summary>
        public NavScene navScene { get; private set; }

        /// <summary>
        /// If the scene reports an error, this logs it and returns before registration and AOI
        /// setup.
        /// </summary>
        private void make_scene()
        {
            if (navScene == null)
            {
                this.navScene = new NavScene(this);
                if (navScene.error)
                {
                    GlobalLogger.Error(string.Format("init{0} failure", this));
                    return;
                }
            }

            EntityManager.RegisterNav(navScene);

            // 构造default AOI
            if (layer == 0)
            {
                // Replaces any AOI already held by SceneCenter.
                SceneCenter.aoi = new AOI_QTree(6, navScene.rect);
            }
        }

        protected void Awake()
        {
            // The mesh collider's shared mesh is destroyed and the collider disabled before the
            // scene is built, so navigation uses only storeData.
            var msh = GetComponent<MeshCollider>();
            if (msh && msh.sharedMesh)
            {
                DestroyImmediate(msh.sharedMesh); // 删除中间网格
            }

            if (msh) msh.enabled = false;

            // 创建物理场景
            make_scene();
        }
        
        protected void OnDestroy()
        {
            if (navScene != null)
            {
                EntityManager.RemoveNav(navScene);
                navScene.Dispose();
                navScene = null;
            }

            // Any layer-0 navigator clears the shared AOI, whether or not it built the one now
            // held.
            if (layer == 0 && SceneCenter.aoi != null)
            {
                SceneCenter.aoi.Dispose();
                SceneCenter.aoi = null;
            }
        }
    }
}

/*
 * Unity component that owns a TileScene built from its storeData. Awake creates the scene if
 * needed and registers it with EntityManager, and OnDestroy unregisters it, disposes it and drops
 * the reference. A scene whose error flag is set is logged and never registered.
 */
using UnityEngine;

using game.ai.entity;
using game.manager;
using pure.utils.debug;

namespace game.physic
{
    /// <summary>
    /// tile导航器
    /// </summary>
    public abstract class NavTile_Dll : MonoBehaviour
    {
        public const int VERSION = 1;
        public const uint MAGIC = 0xFABCCBAF;

        public short layer;

        /// <summary>
        /// 静态导航数据
        /// </summary>
        public byte[] storeData = new byte[0];

        /// <summary>
        /// 该tile的场景
        /// </summary>
        public TileScene tileScene { get; private set; }

        protected void Awake()
        {
            // 创建寻路场景
            if (tileScene == null)
            {
                this.tileScene = new TileScene(this);
                if (tileScene.error)
                {
                    GlobalLogger.Error(string.Format("init{0} failure", this));
                    return;
                }
            }

            EntityManager.RegisterNav(tileScene);
        }

        /// <summary>
        /// The scene is removed from EntityManager before its native data is disposed.
        /// </summary>
        protected void OnDestroy()
        {
            if (tileScene != null)
            {
                EntityManager.RemoveNav(tileScene);
                tileScene.Dispose();
                tileScene = null;
            }
        }
    }
}

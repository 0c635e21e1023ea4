/*
 * Registers each configured wall with EntityManager when enabled and unregisters it when disabled,
 * but only while autoActive is set. Only entries whose transform is assigned take part. Before
 * each one is added, it is forced to a GameObject host type and given this component's sceneLayer,
 * so the inspector value of those fields on the wall itself is overwritten.
 */
using game.manager;
using game.physic;
using UnityEngine;


namespace game.mono.data
{
	public abstract class AirCylinder_Dll : MonoBehaviour
    {
        public CollideWall[] units = new CollideWall[0];
        public bool autoActive = false;         //决定是否随mono自动增删墙壁
        public int runtimeId { get; set; }    //提供给AI/效果系统使用的、和场景机关对应的唯一ID（在地图中提供详细的列表）
        public short sceneLayer = 0;            //墙壁所存在的场景层

        protected void OnEnable()
        {
            if (autoActive)
            {
                for (int i = 0; i < units.Length; ++i)
                {
                    if (units[i].transform)
                    {
                        units[i].type = CollideWall.HostType.GameObject;          //强制指定host类型
                        units[i].sceneLayer = sceneLayer;
                        EntityManager.AddWall(units[i]);
                    }
                }
            }
        }

        protected void OnDisable()
        {
            if (autoActive)
            {
                for (int i = 0; i < units.Length; ++i)
                {
                    // This is the same transform check used on enable, so removal is limited to
                    // the entries that qualified for adding.
                    if (units[i].transform)
                    {
                        EntityManager.RemoveWall(units[i]);
                    }
                }
            }
        }
    }

}

/*
 * Abstract component base for map icon generators, holding the word id for icon titles and a
 * rotate flag and leaving Create and Visible to subclasses.
 */
using game.ai.entity;
using pure.refactor.attributes;
using UnityEngine;

namespace game.ui
{
    public abstract class MapIconGenBase : MonoBehaviour,IMapIconGenerator
    {
        public int word;
        [PropertyDescriptor("是否旋转")] public bool rotate;

        #region 接口实现
        
        public abstract IMapIcon Create(MapContainer_Dll map, ISceneObject en);
        public abstract bool Visible(ISceneObject self,MapSize size, Vector3 to);
        
        #endregion
    }
}

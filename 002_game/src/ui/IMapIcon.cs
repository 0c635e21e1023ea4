/*
 * Map icon contracts. Generators create icons for scene objects in a container and decide
 * visibility per MapSize; icons then enter, update and exit.
 */
using game.ai.entity;
using System;
using UnityEngine;

namespace game.ui
{
    /// <summary>
    /// MapSize is a flags enum, so Big | Small = 3 covers both maps.
    /// </summary>
    [Flags]
    public enum MapSize
    {
        /// <summary> 大地图 </summary>
        Big = 1,
        /// <summary> 小地图 </summary>
        Small = 2,
    }

    public interface IMapIcon
    {
        ISceneObject entity { get; }
        RectTransform rectTransform { get; }
        MapContainer_Dll container { get; }
        bool rotatable { get; }

        void Enter();
        bool UpdateNow(double now, IModelEntity host);
        void Exit();
    }

    public interface IMapIconGenerator
    {
        IMapIcon Create(MapContainer_Dll map, ISceneObject en);
        bool Visible(ISceneObject self, MapSize size, Vector3 to);
    }
}

/*
 * Fog parameters as a struct; IFogVOSource implementers return a copy of it from GetVO.
 */
using UnityEngine;

namespace game.mono.mono
{
    public interface IFogVOSource
    {
        FogVO GetVO();
    }

    public struct FogVO
    {
        public UnityEngine.Vector3 position;
        public UnityEngine.Vector2 distance;
        public UnityEngine.Vector2 fog;
        public Color color;

    }
}

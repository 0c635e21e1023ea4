/*
 * Describes a local fog influence at this transform's position by packing its blend distance
 * range, fog range and color into a FogVO.
 */
using UnityEngine;

namespace game.mono.mono
{
    public abstract class FogProbe_Dll : MonoBehaviour
    {
        /// <summary>
        /// FogSetting_Dll gives the probe full weight up to minDistance from the camera target and
        /// fades it to none at maxDistance.
        /// </summary>
        public float minDistance = 20f;

        public float maxDistance = 30f;

        public Color color = Color.white;

        public float fogMin = 25f;

        public float fogMax = 60f;

        public FogVO GetVO()
        {
            var vo = new FogVO()
            {
                position = transform.position,
                distance = new Vector2(minDistance, maxDistance),
                fog = new Vector2(fogMin, fogMax),
                color = color
            };

            return vo;
        }
    }
}

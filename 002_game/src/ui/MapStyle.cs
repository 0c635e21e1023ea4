/*
 * Serializable icon style: range, prefab, map sizes it applies to, and module gate.
 */
using game.mono.range;
using UnityEngine;

namespace game.ui
{
    [System.Serializable]
    public class MapStyle
    {
        public Range_Data range;
        public GameObject prefab;
        public MapSize mapType = MapSize.Big | MapSize.Small;
        public int moduleId = -1;
    }
}

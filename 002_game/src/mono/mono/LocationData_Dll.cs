/*
 * Marks an object with a serialized location type; the enum's only value is Npc.
 */
using UnityEngine;

namespace game.mono.mono
{
    public abstract class LocationData_Dll : MonoBehaviour
    {
        public enum LocationType
        {
            Npc
        }
        public LocationType type = LocationType.Npc;
    }
}

/*
 * Declares an abstract MonoBehaviour base that only subclasses can construct, plus a plain context
 * bundling a GameObject, an NPC instance and a component.
 */
using game.mono.data.npc;
using pure.ui;
using UnityEngine;

namespace game.debug
{
    public abstract class HostDebug_Dll : MonoBehaviour
    {
        protected HostDebug_Dll()
        {
        }
    }

    public class PresaveContext
    {
        public GameObject go;
        public NpcInstance_Dll npc;
        public Component component;
    }
}

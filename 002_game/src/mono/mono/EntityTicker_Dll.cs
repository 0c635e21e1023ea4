/*
 * On Awake, assigns this object's inspector-set Outline array to the static
 * EntityManager.outlines.
 */
using game.manager;
using UnityEngine;
using EntityManager = game.manager.EntityManager;

namespace game.mono.mono
{
    public abstract class EntityTicker_Dll:MonoBehaviour
    {
        public Outline[] outline = new Outline[0];

        protected void Awake()
        {
            EntityManager.outlines = outline;
        }
    }
}

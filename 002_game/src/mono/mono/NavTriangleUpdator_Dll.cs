/*
 * Sets each listed navmesh triangle to onMode when enabled and back to offMode when disabled. When
 * enabling, it first waits in a coroutine until the navigator's navScene exists. Unlike
 * NavSwitcher_Dll, it keeps no record of the mode and sets the triangles one call at a time.
 */
using System.Collections;
using game.mono.area;
using game.physic;
using pure.physic;
using pure.refactor.attributes;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class NavTriangleUpdator_Dll:MonoBehaviour
    {
        public Navigator_Dll navigator;
        public int[] triangles = new int[0];

        [EnumDescriptor] public TerrainMode onMode;
        [EnumDescriptor] public TerrainMode offMode;

        protected void OnEnable()
        {
            // The coroutine runs on this component, and a missing navigator ends it at once.
            StartCoroutine(set_on());
        }

        /// <summary>
        /// A triangle index appearing twice is simply set twice to the same mode.
        /// </summary>
        private IEnumerator set_on()
        {
            if (!navigator)
            {
                yield break;
            }

            while (navigator.navScene == null)
            {
                yield return null;
            }

            for (int i = 0; i < triangles.Length; i++)
            {
                navigator.navScene.SetTerrainMode(triangles[i],onMode);
            }
        }

        private void set_off()
        {
            if (!navigator) return;
            var scene = navigator.navScene;
            // Off is applied only if navScene already exists; otherwise no triangle is reset.
            if (scene == null) return;
            for (int i = 0; i < triangles.Length; i++)
            {
                scene.SetTerrainMode(triangles[i], offMode);
            }
        }

        protected void OnDisable()
        {
            set_off();
        }
    }

}

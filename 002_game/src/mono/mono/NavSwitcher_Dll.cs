/*
 * Switches the terrain mode of a fixed set of navmesh triangles between onMode and offMode as the
 * component is enabled and disabled, but only when activeAsAwake is set. Switching on waits in a
 * coroutine run on the Navigator_Dll until its navScene exists, while switching off applies at
 * once. _current remembers the last requested mode so that repeated requests are skipped. SetScene
 * applies a mode directly without touching that state.
 */
using System.Collections;
using game.mono.area;
using game.physic;
using pure.physic;
using pure.refactor.attributes;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class NavSwitcher_Dll : MonoBehaviour
    {
        public Navigator_Dll nav;
        public int[] triangles = new int[0];
        public EventArea_Dll area;
        public bool activeAsAwake;

        [EnumDescriptor]
        public TerrainMode onMode;
        
        [EnumDescriptor]
        public TerrainMode offMode;

        /// <summary>
        /// Starts at the enum's default value, so a first request for that mode is skipped as if
        /// already applied.
        /// </summary>
        private TerrainMode _current = default(TerrainMode);

        private Coroutine _process;

        public NavScene navScene
        {
            get { return nav ? nav.navScene : null; }
        }
        
        protected void Awake()
        {
            if (activeAsAwake)
            {
                // Chooses onMode or offMode from the current active state. OnEnable, when it
                // follows, requests onMode and is skipped if that mode is already current.
                set_to(isActiveAndEnabled ? onMode : offMode, false);
            }
        }

        protected void OnEnable()
        {
            if (activeAsAwake)
            {
                set_to(onMode, false);
            }
        }

        private void set_to(TerrainMode mode, bool imediately)
        {
            if (!nav || _current == mode) return;
            
            // The coroutine is started and stopped on nav, so deactivating this object does not
            // stop it. A new request cancels the pending one, so only the latest mode is applied.
            if (_process != null)nav.StopCoroutine(_process);
            _current = mode;

            if (imediately)
            {
                set_scene(mode);
            }
            else
            {
                _process = nav.StartCoroutine(set_process(mode));
            }
        }

        private void set_scene(TerrainMode mode)
        {
            if (!nav || nav.navScene == null) return;
            navScene.SetTerrainMode(triangles, triangles.Length, mode);
        }

        /// <summary>
        /// Does not update _current, so set_to still compares against the last mode it requested
        /// itself.
        /// </summary>
        public void SetScene(TerrainMode mode)
        {
            set_scene(mode);
        }

        private IEnumerator set_process(TerrainMode mode)
        {
            _current = mode;
            // Polls every frame, with no timeout, until nav has a navScene.
            while (nav.navScene == null)
            {
                yield return null;
            }
            
            set_scene(mode);
            
            _process = null;
        }

        protected void OnDisable()
        {
            if (activeAsAwake)
            {
                // Off is applied immediately. If navScene is missing at this point, the mode is
                // not applied, though _current already holds offMode.
                set_to(offMode, true);
            }
        }
    }
}

/*
 * Registers areas that offer jump paths. On enable, an area waits for the navigator of its nav
 * layer, asks it for a jump path at each jump point, and then adds itself to a static registry.
 * FindArea returns the first registered area that contains a position, and FindPath picks the
 * stored path whose first point is nearest. Areas leave the registry when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using game.manager;
using game.mono.area;
using game.physic;
using pure.physic;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class JumpArea_Dll:MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances and filled as each Parse finishes, so FindArea checks areas in
        /// the order they finished parsing.
        /// </summary>
        private static List<JumpArea_Dll> areaList = new List<JumpArea_Dll>();
        public static JumpArea_Dll FindArea(Vector3 position)
        {
            for (int i = 0; i < areaList.Count; i++)
            {
                var area = areaList[i];
                if (area.in_area(position))
                {
                    // The first containing area decides. If it has no paths, the result is null
                    // even when a later area also contains the position.
                    return area._paths != null && area._paths.Count > 0 ? area : null;
                }
            }

            return null;
        }
        public short navLayer;
        public Vector3[] jumpPoints = new Vector3[0];
        [SerializeField]
        private EventArea_Dll _area;

        public EventArea_Dll area
        {
            get { return _area; }
            set { _area = value; }
        }

        private bool in_area(Vector3 pos)
        {
            return _area && _area.InRange(pos);
        }

        protected void OnEnable()
        {
            // Parse starts only while _paths is null, so once the list is built, later enables do
            // not rebuild it.
            if (_paths == null)
            {
                StartCoroutine(Parse());
            }
        }

        private IPhysicScene _scene;

        private List<NavCppJumPath> _paths;

        private IEnumerator Parse()
        {
            // Polls every frame, with no timeout, until EntityManager has a navigator for
            // navLayer.
            while (true)
            {
                if (EntityManager.TryGetNavigator(navLayer, out _scene))
                {
                    break;
                }
                yield return null;
            }

            _paths = new List<NavCppJumPath>();
            for (int i = 0; i < jumpPoints.Length; i++)
            {
                NavCppJumPath path = null;
             
                // Jump points without a path are skipped, so _paths can be shorter than jumpPoints
                // or even empty, and an empty list keeps FindArea from returning this area.
                if (_scene.TryFindJumpPath(jumpPoints[i], ref path) && path!=null)
                {
                    _paths.Add(path);
                }

                path = null;
            }

            // Registered only after parsing, so FindArea cannot see the area until then. The
            // Contains check prevents duplicate entries.
            if(!areaList.Contains(this))areaList.Add(this);
            
        }

        /// <summary>
        /// Returns null outside the area. Inside it, the method compares the squared distance from
        /// p to each path's first point, so it needs Parse to have built _paths.
        /// </summary>
        public NavCppJumPath FindPath(Vector3 p)
        {
            if (!_area || !_area.InRange(p))
            {
                return null;
            }
            
            NavCppJumPath path = null;

            var distance = float.MaxValue;

            for (int i = 0; i < _paths.Count; i++)
            {
                var pathp = _paths[i].paths[0].ToVec3();
                var dis = (pathp -p).sqrMagnitude;
                if (path == null || dis < distance)
                {
                    path = _paths[i];
                    distance = dis;
                }
            }

            return path;
        }

        protected void OnDestroy()
        {
            areaList.Remove(this);
        }
    }
}

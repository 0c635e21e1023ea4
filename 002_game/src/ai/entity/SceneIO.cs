/*
 * Static entry point for scene touch and click input. It owns a shared TouchEvent source and binds
 * it to a host entity's input handler. It also reports whether the pointer is over UI, and turns a
 * screen click into a list of clicked entity ids. locked and sceneReady are read-only state flags
 * for callers.
 */
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.manager;
using pure.stateMachine.interfaces;
using pure.utils.input;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ai.entity
{
    public static class SceneIO
    {
        public static TouchEvent events { get; } = new TouchEvent();

        /// <summary>
        /// 是否锁定场景交互
        /// </summary>
        public static bool locked { get; set; }


        public static bool sceneReady => SceneManager.ready;

        public static bool IsOverUI()
        {
            var currentEventSystem = EventSystem.current;
            return currentEventSystem && currentEventSystem.IsPointerOverGameObject();
        }

        /// <summary>
        /// Raycasts every UI raycaster at the given screen point, and any hit counts as over UI.
        /// The using block returns the pooled list. Without an EventSystem the answer is false.
        /// </summary>
        public static bool IsOverUI(Vector2 screen)
        {
            if (EventSystem.current)
            {
                using (var result = new RecycleListVO<RaycastResult>())
                {
                    var data = new PointerEventData(EventSystem.current) {position = screen};
                    EventSystem.current.RaycastAll(data, result.list);
                    return result.list.Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Every host's input reads the same shared events instance.
        /// </summary>
        public static void Init(IModelEntity host)
        {
            host.io = new AuxIO_Phone(events);
        }

        internal static void ClickEntity(Vector2 screen)
        {
            // Falls back to Camera.main when SceneCenter has no camera. A NaN projection matrix
            // would give an invalid ray, so the click is dropped.
            var cam = SceneCenter.mainCamera ? SceneCenter.mainCamera : Camera.main;
            if (!cam) return;
            var projection = cam.projectionMatrix;
            if (projection.IsNaN()) return;
            var ray = cam.ScreenPointToRay(screen);

            // Only colliders on layers 15 and 16 are hit, up to 1000 units away.
            const int mask = 1 << 16 | 1 << 15;

            var hits = Physics.RaycastAll(ray, 1000, mask);

            using (var list = new RecycleListVO<long>())
            {
                for (var cur = 0; cur < hits.Length; ++cur)
                {
                    var collider = hits[cur].collider;
                    var retriver = collider.GetComponentInParent<IEntityRetriver>();
                    var entity = retriver?.entity;
                    // Skips hits without an entity, the followed entity and non-interactive
                    // entities. Ids keep RaycastAll's order, which is not sorted by distance, and
                    // one entity hit by several colliders is listed more than once.
                    if (entity == null || entity == SceneCenter.followTarget) continue;
                    if (!entity.interactive) continue;

                    list.list.Add(entity.id);
                }

                if (list.list.Count > 0)
                {
                    BridgeNotify.NotifyClickEntity(list.list.ToArray(), screen);
                }
            }
        }
    }
}

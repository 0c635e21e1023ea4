/*
 * Places pooled splash objects at random hit points around this transform, and also runs in edit
 * mode. Each of qty slots loops on unscaled time: it waits a random interval, casts a ray along
 * the transform's forward from a random point in a disc of radius range, shows the prefab at the
 * hit point, and after duration returns it to the pool. The slot array is rebuilt in LateUpdate
 * whenever the dirty flag is set. OnEnable and OnDisable both set that flag, and OnDisable also
 * hands every live instance back to the pool.
 */
using pure.refactor.attributes;
using UnityEngine;
using pure.utils.memory;
using pure.scene.asset;
using Random = UnityEngine.Random;

namespace game.mono.fx {
    [ExecuteInEditMode]
    public abstract class RainDropHit_Dll : MonoBehaviour {
        [PropertyDescriptor("时间间隔范围")]
        public Vector2 intervalRange = new Vector2(1f, 5f);

        [PropertyDescriptor("半径")]
        public float range = 3f;

        [PropertyDescriptor("长度")]
        public float maxDistance = 10f;

        [PropertyDescriptor("数量")]
        public int qty = 20;

        [PropertyDescriptor("水花预制体")]
        public GameObject prefab;

        [PropertyDescriptor("水花时长")]
        public float duration = 2f;

        /// <summary>
        /// Starts true, so the first LateUpdate allocates the slot array.
        /// </summary>
        private bool _dirty = true;
        /// <summary>
        /// Slots start null and are created on first use in LateUpdate.
        /// </summary>
        private Drop[] _drops;

        protected void OnEnable() {
            _dirty = true;
        }
        protected void LateUpdate() {
            // With no prefab, nothing is allocated or scheduled, and any existing slots stay as
            // they are.
            if (!prefab)
                return;
            create_list();
            // Unscaled time keeps splashes running when Time.timeScale is zero.
            var real = UnityEngine.Time.unscaledTime;
            for (int i = 0; i < _drops.Length; i++) {
                if (_drops[i] == null) {
                    _drops[i] = new Drop();
                }
                update_drop(real, _drops[i]);
            }
        }

        enum Status {
            None,
            Wait,
            Play
        }

        class Drop {
            internal GameObject go;
            internal Status status;
            internal float due;
        }

        /// <summary>
        /// Steps one slot through None → Wait → Play → Wait. Several transitions can happen in one
        /// call, because each check reads the status the previous check may have just set.
        /// </summary>
        void update_drop(float now, Drop drop) {
            if (drop.status == Status.None) {
                // For example, with intervalRange (1, 5) and Random.value 0.25, the first splash
                // is due 2 seconds from now.
                drop.due = now + Mathf.Lerp(intervalRange.x, intervalRange.y, Random.value);
                drop.status = Status.Wait;
            }
            // If the ray misses, the slot stays in Wait with a due time already past, so it tries
            // a new random point on the next frame.
            if (drop.status == Status.Wait && now > drop.due) {
                // pick position
                var dir = transform.forward;
                var far = Mathf.Lerp(0, range, Random.value);
                var degree = Mathf.Lerp(0, 360, Random.value);
                // Rotating up about Z gives a point in the local XY plane. After the transform's
                // rotation below, that plane lies perpendicular to the forward ray direction.
                var pos = Quaternion.Euler(0, 0, degree) * Vector3.up;
                pos = pos.normalized * far;
                pos = transform.rotation * pos + transform.position;

                // The mask int.MinValue sets only bit 31, so only colliders on layer 31 can be
                // hit.
                if (Physics.Raycast(new Ray(pos, dir), out var info, maxDistance, int.MinValue)) {
                    var go = GameObjectPool.Get(prefab, LifeMode.SceneLife);
                    GameObjectUtils.SetActive(go, true);
                    // Unparents the instance so it stays at the hit point when this object moves.
                    go.transform.SetParent(null, false);
                    go.transform.position = info.point;
                    var asset = go.GetComponent<FxBulletPrefab_Dll>();
                    if (asset)
                        asset.Play();
                    drop.due = now + duration;
                    drop.status = Status.Play;
                    drop.go = go;
                }
            }
            // Once duration has passed, the instance goes back to the pool and the slot waits a
            // fresh random interval.
            if (drop.status == Status.Play && now > drop.due) {
                if (drop.go) {
                    GameObjectPool.Back(drop.go);
                    drop.go = null;
                }
                drop.due = now + Mathf.Lerp(intervalRange.x, intervalRange.y, Random.value);
                drop.status = Status.Wait;
            }
        }

        private void create_list() {
            if (!_dirty)
                return;
            _dirty = false;
            // Live instances are pooled before the old array is dropped, so resizing qty does not
            // leave them in the scene.
            clear_list();
            _drops = new Drop[qty];
        }

        void clear_list() {
            if (_drops != null) {
                for (int i = 0; i < _drops.Length; i++) {
                    var drop = _drops[i];
                    if (drop.go) {
                        GameObjectPool.Back(drop.go);
                        drop.go = null;
                    }
                }
                _drops = null;
            }
        }

        protected void OnDisable() {
            clear_list();
            _dirty = true;
        }
    }
}

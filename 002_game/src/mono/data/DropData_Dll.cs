/*
 * Inspector-set settings for a dropped item, plus the coroutine that flies the item from its
 * source point to its destination. GetFx resolves the item's fire effect once, either from a named
 * tree asset or from an attached data component as sourceType selects, and caches the result even
 * when it is null. Drop moves the entity along a path shaped by three curves sampled over
 * flyDuration and spins the transform while in flight. It then snaps the entity and the transform
 * to the destination and sets the final facing according to rotateMode.
 */
using System;
using System.Collections;
using UnityEngine;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.physic;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.mathTools;




namespace game.mono.data {
    // 掉落的数据。
    public abstract class DropData_Dll : MonoBehaviour, IDropCurve {

        //是否启用重力
        public bool useGravity = false;

        //是否启用碰撞
        public bool useCollide = false;

        //掉落物最短存在时间
        public float protectDuration = 1.5f;

        //是否自动拾取
        public bool autoPick;


        //当rotateMode为Assign时有效，标志朝向角度0-360
        public float assignOrient = 0f;

        //水平方向，电脑时间为速度
        [DontExportServer()]
        public AnimationCurve horizotal;
        //垂直方向，电脑时间为速度
        [DontExportServer()]
        public AnimationCurve vertical;

        //垂直方向，电脑时间为速度
        [DontExportServer()]
        public AnimationCurve perp;

        [EnumDescriptor]
        public DropPickPolicy policy = DropPickPolicy.Solo;
        public int rangeProperty = -1;
        public float detectRange = 5.0f;
        public float duration = 30.0f;
        public Vector2 horizontalRange = new Vector2(0, 3);
        public Vector2 verticalRange = new Vector2(1f, 2f);
        public Vector2 perpRange = new Vector2(0f, 0f);
        public float flyDuration = 1;

        /// <summary>
        /// Selects the GetFx branch: no effect, a tree asset named by fxAsset, or the control of
        /// fxData.
        /// </summary>
        public DropFxSourceType sourceType = DropFxSourceType.Asset;

        [AssetAttribute("tree")]
        public string fxAsset;
        public FireFxData_Dll fxData;


        public float autoTimeThreshold = 2;
        public float autoDistanceThreshold = 0;

        public NearbyData nearbyData;

        [EnumDescriptor]
        public DropRotateMode rotateMode;

        public Vector3 rotateSpeed;

        private FireFxRoot _fx;

        /// <summary>
        /// Set after the first GetFx call, so later calls return the cached _fx unchanged, null
        /// included.
        /// </summary>
        private bool _detected = false;

        [DontExportServer()]
        public GameObject effectPrefab;

        [DontExportServer()]
        public GameObject label;

        public FireFxRoot GetFx() {
            if (_detected) return _fx;
            switch (sourceType) {
                case DropFxSourceType.None:
                    _fx = null;
                    break;
                case DropFxSourceType.Asset:
                    // With an empty asset path _fx stays null, and the source is still marked as
                    // detected.
                    if (!string.IsNullOrEmpty(fxAsset)) {
                        var name = FileTools.GetFileName(fxAsset);
                        // Only the file-name part of the path is used for the lookup, and a failed
                        // lookup caches null.
                        _fx = !TreeFileUtils.TryGet(name, out FireFxRoot fx) ? null : fx;
                    }

                    break;
                case DropFxSourceType.Data:
                    _fx = fxData ? fxData.GetControl() : null;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _detected = true;
            return _fx;
        }

        public IEnumerator Drop(IModelEntity en, IDropData source) {
            var src = source.src;
            var dst = source.dst;
            // Each axis gets 0.5 minus a random draw, which Scale then multiplies by rotateSpeed
            // per axis; a draw of 0.2 with rotateSpeed.y 360 gives a y step of 0.3 * 360 = 108
            // degrees per frame.
            var rotate = new Vector3(0.5f - en.nextRandom, 0.5f - en.nextRandom, 0.5f - en.nextRandom);
            rotate = Vector3.Scale(rotate, rotateSpeed);
            var spin = rotate;
            // A flyDuration of zero or less skips the flight, and the item lands at dst at once.
            if (flyDuration > 0) {
                // The horizontal curve's value is a fraction of this straight distance, and the
                // result is capped at it so the item never passes dst along dir.
                var max = (src - dst).magnitude;
                var dir = (dst - src).normalized;
                var lerp = Mathf.Lerp(perpRange.x, perpRange.y, en.nextRandom);
                // The sideways direction comes from VectorMath's 2D perpendicular of dir; the perp
                // curve times lerp offsets the path along it.
                var perpDir = VectorMath.ToVec3(VectorMath.GetPerp(VectorMath.ToVec2(dir)));
                var height = Mathf.Lerp(verticalRange.x, verticalRange.y, en.nextRandom);
                var start = Time.time;
                var invDuration = 1f / flyDuration;
                float percent;
                while (true) {
                    var now = Time.time;
                    // The clamp to 0..1.001 lets one frame run past the end: with flyDuration 1
                    // and 1.2 s elapsed, percent becomes 1.001, that frame is still placed, and
                    // then the loop breaks.
                    percent = Math.Max(0, Math.Min(((now - start) * invDuration), 1.001f));
                    var length = horizotal.Evaluate(percent) * max;
                    if (length > max) length = max;
                    var vert = vertical.Evaluate(percent) * height;
                    var pertOff = perp.Evaluate(percent) * perpDir * lerp;
                    var p = dir * length + pertOff;
                    // The y value is replaced by the vertical curve times height, and adding src
                    // afterwards makes it relative to the starting height.
                    p.y = vert;
                    p += src;
                    en.MoveTo(p);
                    transform.eulerAngles = rotate;
                    // Adds the same spin step every frame, so the rotation turns at a steady rate.
                    rotate += spin;
                    // Checked after moving, so the last frame placed uses the curves' end values.
                    if (percent > 1f) {
                        break;
                    }

                    yield return null;
                }
            }

            // The final position is dst, wherever the curves ended.
            en.MoveTo(dst);
            transform.position = dst;
            float orient;
            switch (rotateMode) {
                case DropRotateMode.Random:
                    // Random keeps the yaw reached by the accumulated spin.
                    orient = rotate.y;
                    break;
                case DropRotateMode.Assign:
                    orient = assignOrient;
                    break;
                case DropRotateMode.Thrower:
                    var droper = EntityManager.Find<IModelEntity>(source.dropper);
                    // Uses assignOrient when the dropper can no longer be found.
                    orient = droper == null ? assignOrient : droper.orientation;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only yaw is kept, so the landed item sits level.
            rotate = new Vector3(0, orient, 0);
            transform.eulerAngles = rotate;
            en.orientation = rotate.y;
        }
    }
}

/*
 * Plays the clip of a pooled prefab's legacy Animation component and moves the bullet along with
 * it. Each update samples the clip at the time elapsed since start, rotates the animated object's
 * world position by the bullet's starting rotation, and moves the bullet to its starting position
 * plus that offset. The per-run Context owns the pooled instance and returns it to the pool when
 * cleaned. Setup fails when there is no prefab, no Animation component or no clip. In that case
 * the node completes at once and OnUpdate reports Success on its first call.
 */
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 播放一个动画并按动画移动替身
    /// 需要能移动
    /// </summary>
    public class BulletAct_AnimationMove : BulletAction
    {
        /// <summary>
        /// Per-input run state: the pooled instance being animated, its clip, and the bullet pose
        /// captured at start.
        /// </summary>
        private class Context : BTContext
        {
            internal double startTime;
            internal GameObject path
            {
                get;
                private set;
            }

            internal AnimationClip clip
            {
                get;
                private set;
            }

            internal Quaternion rotate;
            internal Vector3    position;

            /// <summary>
            /// Returns false when the instance has no Animation component or the component has no
            /// clip. In that case path stays unset, so the caller must return the instance to the
            /// pool itself.
            /// </summary>
            internal bool setup(UnityEngine.GameObject go) {
                var anim = go.GetComponent<UnityEngine.Animation>();
                if (!anim) return false;

                clip = anim.clip;
                if (!clip) return false;

                // The legacy Animation component plays only legacy clips, so the clip is marked
                // legacy before it is sampled.
                clip.legacy = true;
                path        = go;
                return true;
            }

            /// <summary>
            /// Returns the held instance to the pool, then nulls path so that a second call does
            /// nothing.
            /// </summary>
            internal void clear() {
                if (path) {
                    GameObjectPool.Back(path);
                    path = null;
                }
            }

            protected override void Clean() {
                base.Clean();
                clear();
            }
        }

        public string                     asset;
        public entity.OrientMode          orientMode;
        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var ctx   = GetContext<Context>(input);
            // The pool is looked up by file name only, while the fallback read uses the full asset
            // path.
            var name  = FileTools.GetFileName(asset);
            GameObject res;
            if(!GameObjectPool.TryGetPrefab(name, LifeMode.SceneLife, out res))
            {
                res = AssetUtils.Read<GameObject>(asset);
                // If the asset cannot be read either, the node completes without moving the
                // bullet.
                if (!res) {
                    ctx.status = CompStatus.COMPLETE;
                    return;
                }
            }

            var bullet = input.bullet;
            var go     = GameObjectPool.Get(res, LifeMode.SceneLife);
            if (ctx.setup(go)) {
                // Offsets sampled later are relative to this pose, so it must be captured before
                // the first update.
                ctx.rotate   = bullet.rotate;
                ctx.position = bullet.position;
                bullet.orientMode = orientMode;
                ctx.startTime = input.now;
                ctx.status   = CompStatus.RUNING;
            }
            else {
                // The instance was never stored in ctx, so it is returned here directly. ctx.clear
                // then releases any instance still held from an earlier run.
                GameObjectPool.Back(go);
                ctx.clear();
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                var diff   = (float)(input.now - ctx.startTime);
                // Sampling is skipped while no time has passed, for example on an update in the
                // same tick as OnStart.
                if (diff > 0) {
                    var bullet = input.bullet;
                    ctx.clip.SampleAnimation(ctx.path, diff);
                    // Example: the start rotation is 90° of yaw and the sampled object sits at
                    // (0,0,2). The offset becomes (2,0,0), and the bullet moves to start +
                    // (2,0,0).
                    var offset = ctx.rotate * ctx.path.transform.position;
                    UpdateRotate(offset, bullet);
                    bullet.MoveTo(ctx.position + offset);
                }

                // The update whose elapsed time first exceeds the clip length still samples and
                // moves; completion takes effect from the next status check.
                if (diff > ctx.clip.length) {
                    ctx.status = CompStatus.COMPLETE;
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                       BehaviorStatus.Success;
        }
    }
}

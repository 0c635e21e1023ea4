/*
 * Binds the bullet to a bone slot of the host, the current target or the preset target for a set
 * duration. Each update moves the bullet to the slot position plus a world-space offset. The slot
 * rotation, composed with an Euler offset, is applied as yaw in 2D orient mode or as the full
 * rotation in 3D mode. Context.Start picks the entity and the bone key. TimeUp advances prevTime
 * and passTime in the chosen time scale, and the node reports Running until time is up, then
 * Success.
 */
using System;
using game.ai.firefx.enums;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 同步目标骨骼位置
    /// </summary>
    public sealed class BulletAct_BindBone : BulletAction
    {
        private class Context : BTContext
        {
            internal double prevTime;
            internal double passTime;
            internal entity.IModelEntity target;
            internal int bone;

            /// <summary>
            /// Resolves the bound entity from boneTarget and resets timing. An unlisted BoneTarget
            /// value throws instead of leaving the target unset.
            /// </summary>
            internal void Start(input.BulletInput input, BulletAct_BindBone def) {
                entity.IModelEntity target;
                switch (def.boneTarget) {
                case BoneTarget.Host:
                    target = input.host;
                    break;
                case BoneTarget.Target:
                    target = input.currentTarget;
                    break;
                case BoneTarget.MainTarget:
                    target = input.presetTarget;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                }

                this.target  = target;
                // Bones are looked up by the string hash of their name; an empty or null name
                // passes 0 to GetSlot.
                this.bone    = string.IsNullOrEmpty(def.boneName) ? 0 : def.boneName.GetHashCode();
                this.prevTime = input.now;
                this.passTime = 0;
                this.status  = CompStatus.RUNING;
            }

            /// <summary>
            /// Only timing is reset here; target and bone are overwritten by the next Start.
            /// </summary>
            protected override void Clean() {
                base.Clean();
                prevTime = 0;
                passTime = 0;
            }
        }

        public float                      duration;
        public TimeScaleType              durationScaleType;
        public BoneTarget                 boneTarget;
        public string                     boneName;
        public UnityEngine.Vector3        offset;
        public UnityEngine.Vector3        rotate;
        public UnityEngine.Vector3        scale;

        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var ctx    = GetContext<Context>(input);
            ctx.Start(input, this);
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                // Time is checked before the bullet moves, so the update on which time runs out
                // leaves the bullet where it was.
                var up = input.TimeUp(durationScaleType, duration, ref ctx.prevTime, ref ctx.passTime);
                if (up) {
                    ctx.status = CompStatus.COMPLETE;
                }
                else if( ctx.target != null ){
                    var slot   = ctx.target.boneCollection.GetSlot(ctx.bone);
                    var bullet = input.bullet;
                    // The offset is added in world space; it is not rotated by the slot's
                    // rotation.
                    bullet.MoveTo(slot.position + offset);
                    // The slot rotation is applied first, then the configured Euler offset as a
                    // local rotation on top of it.
                    var rot = slot.rotate * Quaternion.Euler(this.rotate);
                    // Bullets in any other orient mode follow the slot's position only.
                    if (bullet.orientMode == entity.OrientMode.Orient2D) {
                        bullet.orientation = rot.eulerAngles.y;
                    }
                    else if (bullet.orientMode == entity.OrientMode.Orient3D) {
                        bullet.rotate = rot;
                    }
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                       BehaviorStatus.Success;
        }
    }
}

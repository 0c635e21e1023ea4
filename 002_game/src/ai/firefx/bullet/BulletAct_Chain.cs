/*
 * Builds a chain of pooled prefab segments under a new container GameObject placed at the launcher
 * bullet's position at start. Each update turns the container toward that bullet's current
 * position and sizes the chain to the distance between the two. In Tile mode there is one segment
 * per whole size of distance; otherwise one segment is stretched along z. Segments are kept on a
 * stack, so growing and shrinking happen at the far end. The chain is torn down when the launcher
 * is gone or disposed, and again in OnStop, which also destroys the container.
 */
using System.Collections.Generic;
using game.ai.firefx.enums;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;
 

namespace game.ai.firefx.bullet
{
    /// <summary>
    /// 创建一个连接起点和目标的桥梁
    /// </summary>
    public sealed class BulletAct_Chain : BulletAction
    {
        public string                     asset;
        public BulletChainMode            mode;
        public float                      size;
        private class Context : BTContext
        {
            internal Vector3                         position;
            internal interfaces.IBullet              target;
            internal Stack<Transform>                children = new Stack<Transform>();
            internal UnityEngine.Transform           container;
            internal UnityEngine.GameObject          prefab;
        }

        protected override void OnStart(input.BulletInput input, input.BulletOutput output) {
            var ctx    = GetContext<Context>(input);
            // The asset is read only when AssetUtils reports it present; otherwise prefab stays
            // null and the node fails.
            ctx.prefab = AssetUtils.Contains<UnityEngine.GameObject>(asset) ? AssetUtils.Read<UnityEngine.GameObject>(asset) : null;
            // The tracked object is the launcher, which must be a bullet; any other launcher fails
            // the node.
            ctx.target = input.launcher as interfaces.IBullet;
            if (ctx.prefab && ctx.target != null) {
                ctx.position  = ctx.target.position;
                // The container is a plain new GameObject, not pooled. Only OnStop destroys it.
                ctx.container = new GameObject("bulletChain").transform;
                ctx.container.localPosition = ctx.position;
                ctx.status                  = CompStatus.RUNING;
            }
            else {
                ctx.status = CompStatus.FAILURE;
            }
        }

        protected override BehaviorStatus OnUpdate(input.BulletInput input, input.BulletOutput output) {
            var ctx = GetContext<Context>(input);
            // Failure is sticky: later updates return Failure without touching the chain.
            if (ctx.status == CompStatus.FAILURE) return BehaviorStatus.Failure;

            // Checked before the status, so a missing or disposed launcher always clears segments.
            // build_go(0) on an empty stack does nothing.
            if (ctx.target == null || ctx.target.isDisposed) {
                build_go(0, ctx);
                ctx.status = CompStatus.COMPLETE;
            }
            else if (ctx.status == CompStatus.RUNING) {
                var pos = ctx.target.position;
                // LookAt points the container's local z axis at the target, and segments are laid
                // out along that axis.
                ctx.container.LookAt(pos);
                var distance = (pos - ctx.position).magnitude;
                if (mode == BulletChainMode.Tile) {
                    // Example: distance 7.5 and size 2 give 3 segments at local z 0, 2 and 4. A
                    // distance under 2 gives none, because the cast truncates.
                    build_go((int)(distance / size), ctx);
                }
                else {
                    // Example: distance 6 and size 2 give one segment scaled to 3 on z.
                    build_go(1, ctx);
                    var trans = ctx.children.Peek();
                    trans.localScale = new Vector3(1, 1, distance / size);
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running :
                       BehaviorStatus.Success;

        }

        /// <summary>
        /// Adds or removes segments until the stack holds exactly count.
        /// </summary>
        private void build_go(int count, Context ctx) {
            if (count > ctx.children.Count) {
                while (ctx.children.Count < count) {
                    var go    = GameObjectPool.Get(ctx.prefab, LifeMode.SceneLife);
                    var trans = go.transform;
                    // The new segment goes at size times the current count, so the k-th segment
                    // from zero sits at z = size·k. SetParent with worldPositionStays false keeps
                    // that value as the local position.
                    trans.localPosition = new Vector3(0, 0, size * ctx.children.Count);
                    trans.SetParent(ctx.container, false);
                    go.SetActive(true);
                    ctx.children.Push(trans);
                }
            }
            if (count < ctx.children.Count) {
                while (ctx.children.Count > count) {
                    var trans = ctx.children.Pop();
                    // Pops the most recently added segment, which is the farthest one.
                    GameObjectPool.Back(trans.gameObject);
                }
            }
        }

        protected override void OnStop(input.BulletInput input, input.BulletOutput output) {
            // The fire-fx runner's own stop also reaches this node, without a bullet input; the
            // chain belongs to the bullet's run only.
            if (input == null) return;
            // Reached only with a bullet input; this clears the segments and drops the container
            // so that a later OnStart builds a fresh one.
            var ctx    = GetContext<Context>(input);
            build_go(0, ctx);
            if (ctx.container) GameObject.Destroy(ctx.container.gameObject);
            ctx.container = null;
            ctx.status = CompStatus.IDLE;
        }
    }
}

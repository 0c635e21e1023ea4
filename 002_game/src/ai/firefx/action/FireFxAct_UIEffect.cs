/*
 * Shows a pooled UI prefab on the FloatText canvas layer for a set time, as a behavior-tree
 * action. OnStart builds a coroutine that loads and places the prefab. OnUpdate advances that
 * coroutine one step per update and, only after it finishes, counts the duration on the chosen
 * time scale. When time runs out the instance goes back to the pool and the node succeeds. Per-run
 * state lives in Context, whose Clean also returns the instance and zeroes the timer.
 */
using System;
using System.Collections;
using game.ai.firefx.input;
using game.mediator;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.timeScale;
using UnityEngine;
using pure.assetdb;
using game.ai.firefx.core;
using game.ui;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_UIEffect : FirefxAction
    {
        private class Context : BTContext
        {
            /// <summary>
            /// prevtime and pass are passed to input.TimeUp by reference, so elapsed time
            /// accumulates across updates.
            /// </summary>
            internal double prevtime, pass;
            internal GameObject effect;
            internal IEnumerator runner;

            internal void Clear()
            {
                if (effect)
                {
                    GameObjectPool.Back(effect);
                }
                effect = null;
            }

            protected override void Clean()
            {
                base.Clean();
                Clear();
                prevtime = 0;
                pass = 0;
            }
        }

        public string prefab;
        public float duration;
        public TimeScaleType timeScaleType;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.prevtime = input.now;
            ctx.pass = 0;
            ctx.status = CompStatus.RUNING;
            ctx.runner = load_process(input, ctx);
        }

        private IEnumerator load_process(FireFxInput input, Context ctx)
        {
            // With no scene group or no FloatText layer the coroutine ends at once. The duration
            // timer still runs afterwards, and the node succeeds without showing anything.
            var ly = CanvasManager.sceneGroup != null ? CanvasManager.sceneGroup.GetLayerByName("FloatText") : null;
            if (ly == null)
            {
                GlobalLogger.Error("no float text layer");
                yield break;
            }

            var loader = new PrefabLoader();
            var e = loader.Load(prefab,AssetLife.KeepForever);
            while (e.MoveNext()) yield return null;

            if (!loader.prefab)
            {
                GlobalLogger.Error($"fx [{input.root.sourceFile}] {this}.prefab lost");
                yield break;
            }

            var o = loader.prefab;
            ctx.effect = GameObjectPool.Get(o, LifeMode.SceneLife);
            // Passing false keeps the prefab's local layout under the layer rect instead of
            // preserving its world position.
            ctx.effect.transform.SetParent(ly.rect, false);
            ctx.effect.SetActive(true);

            var bullet = ctx.effect.GetComponent<FxBulletPrefab_Dll>();
            if (bullet) bullet.Play();
            // Resets the timer after loading so the duration is counted from when the effect
            // appears, not from OnStart.
            ctx.prevtime = input.host.time.time;
            ctx.pass = 0;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (ctx.runner != null)
                {
                    if (!ctx.runner.MoveNext())
                    {
                        ctx.runner = null;
                    }
                }

                // The timer only starts once the loader coroutine has finished.
                if (ctx.runner == null)
                    if (input.TimeUp(timeScaleType, duration, ref ctx.prevtime, ref ctx.pass))
                    {
                        ctx.Clear();
                        ctx.status = CompStatus.COMPLETE;
                    }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}

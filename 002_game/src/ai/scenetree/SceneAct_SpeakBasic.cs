/*
 * Shows speech bubbles from this node's SceneAct_Bubble children, one after another. OnStart
 * collects the children that fit the current hero into a pooled list, shuffles it for random
 * order, and subscribes process_next to the runner's processNext event. Each speak call removes
 * the previous bubble, attaches the next one to the host or the followed target, and sets the next
 * due time. A bubble appears when that time passes in OnUpdate or when processNext fires. The node
 * ends once the list is used up.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.lua;
using game.manager;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SpeakBasic : SceneActBase
    {
        public SpeakOrder order;
        /// <summary>
        /// Range of the extra pause added after each bubble's duration. For example, (1, 3) with a
        /// draw of 0.25 adds 1.5.
        /// </summary>
        public Vector2 interval;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            if (input.mode == ProcessMode.Quick)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            // The list is taken from the pool once per context and reused across starts. Clean
            // returns it.
            if (ctx.contents == null)
            {
                ctx.contents = ListPool<SceneAct_Bubble>.Get();
            }
            else
            {
                ctx.contents.Clear();
            }
            for (int i = 0; i < numChildren; i++)
            {
                var bub = GetChildAt(i) as SceneAct_Bubble;
                if (bub == null)
                {
                    continue;
                }

                // A heroId of -1 matches every hero; any other value must equal the current
                // BridgeCallEntity.heroId.
                if (bub.heroId != -1 && bub.heroId != BridgeCallEntity.heroId)
                {
                    continue;
                }
                ctx.contents.Add(bub);
            }

            // With no usable bubbles the node ends at once and never subscribes to processNext.
            if (ctx.contents.Count == 0)
            {
                ctx.status = CompStatus.COMPLETE;
                ctx.duetime = 0;
                return;
            }

            if (order == SpeakOrder.Random)
            {
                ArrayUtils.Shuffle(ctx.contents);
            }
            // Setting duetime to now shows the first bubble on the first update, because the check
            // is >=.
            ctx.duetime = input.now;
            ctx.index = 0;
            ctx.status = CompStatus.RUNING;

            // The listener is removed by speak when the list runs out, or by OnStop. A processNext
            // call cuts short the current bubble's wait.
            input.runner.processNext.AddListener(process_next);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
            {
                // Quick mode only marks the node complete. The current bubble and the listener are
                // left for OnStop to remove.
                if (input.mode == ProcessMode.Quick)
                    ctx.status = CompStatus.COMPLETE;

                if (ctx.status == CompStatus.RUNING)
                {
                    if (input.now >= ctx.duetime)
                    {
                        speak(input, ctx);
                    }
                }
            }
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        void process_next(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            speak(input, ctx);
        }

        void speak(SceneInput input, Context ctx)
        {
            // The previous bubble is detached first, so the last call ends the node with nothing
            // shown.
            ctx.RemoveBubble();
            if (!(ctx.index < ctx.contents.Count))
            {
                input.runner.processNext.RemoveListener(process_next);
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            var sa_bub = ctx.contents[ctx.index];
            // forHost picks the followed target instead of the host. If that target is not an
            // IModelEntity, no bubble is attached, but the index and due time still advance.
            ctx.entity = sa_bub.forHost ? SceneCenter.followTarget as IModelEntity : input.host;
            if (ctx.entity != null)
            {
                // Other bubbles are cleared first, so this one is the only bubble on the entity.
                ctx.entity.DetachAll<SpeakBubble>();
                ctx.bubble = sa_bub.GetBubble();
                ctx.entity.Attach(ctx.bubble);
            }
            var add = Mathf.Lerp(interval.x, interval.y, (float)GameTicker.systemRandom.NextDouble());

            // For example, duration 2, now 10 and a pause of 1.5 give a duetime of 13.5.
            ctx.duetime = sa_bub.duration + input.now + add;
            ctx.index++;
        }

        protected override void OnStop(SceneInput input, SceneOutput output)
        {
            if (input.runner != null)
            {
                input.runner.processNext.RemoveListener(process_next);
            }
            var ctx = GetContext<Context>(input);
            ctx.RemoveBubble();
        }

        class Context : BTContext
        {
            internal List<SceneAct_Bubble> contents = null;
            internal double duetime = 0;
            internal int index;
            internal IModelEntity entity;
            internal SpeakBubble bubble = null;

            internal void RemoveBubble()
            {
                if (bubble != null && entity != null)
                {
                    this.entity.Detach(bubble);
                }
                this.entity = null;
                this.bubble = null;
            }

            /// <summary>
            /// Detaches any shown bubble and hands the list back to the pool.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                RemoveBubble();
                if (contents != null)
                {
                    ListPool<SceneAct_Bubble>.Release(contents);
                    contents = null;
                }
            }
        }
    }

}

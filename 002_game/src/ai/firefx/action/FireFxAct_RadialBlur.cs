/*
 * Drives a radial blur post effect on the scene camera toward the strength in blur. OnStart finds
 * the effect component on the camera, adding it if needed. A static last-start time, shared by
 * every instance, skips triggers that come closer than interval, unless blur is near zero. With no
 * duration the strength is set at once. Otherwise OnUpdate lerps lerpFactor from the component's
 * blurFactor to blur over duration, timed by input.TimeUp in the chosen time scale. When the
 * target is zero it disables the effect at the end.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.manager;
using game.mono.screen;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_RadialBlur:FirefxAction
    {
        /// <summary>
        /// prevtime and pass carry TimeUp's clock between updates; start is rewritten in OnStart
        /// before the tween reads it.
        /// </summary>
        private class Context : BTContext
        {
            internal double prevtime;
            internal double pass;
            internal PostFx_RadiaBlur_Dll blur;
            internal float start;
            protected override void Clean()
            {
                base.Clean();
                prevtime = 0.0;
                pass = 0.0;
                blur = null;
            }
        }
        

        public float duration;
        public TimeScaleType timeScaleType;
        public float blur;
        public float interval;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            context.prevtime = input.now;
            context.pass = 0.0;
 
            // Example: with interval 0.5 and a previous start at 10.2, a start at 10.5 is skipped
            // (0.3 ≤ 0.5) and completes without touching the camera. A blur of 0.01 or less always
            // passes, so switching the blur off is not throttled.
            if (input.now - PostFx_RadiaBlur_Dll.prevTime > interval || blur <= 0.01f)
            {
                PostFx_RadiaBlur_Dll.prevTime = input.now;
                // Prefers the SceneCenter camera and falls back to Camera.main; with neither, the
                // step completes below.
                var camera = SceneCenter.mainCamera ? SceneCenter.mainCamera : Camera.main;
                if (camera)
                {
                    var comp = camera.GetComponent<PostFx_RadiaBlur_Dll>();
                    if (!comp)
                    {
                        comp = camera.gameObject.AddComponent<PostFx_RadiaBlur_Dll>();
                        comp.blurCenter = Vector2.one * 0.5f;
                        comp.blurFactor = 0.02f;
                    }
                    // The tween starts from blurFactor (0.02 on a freshly added component) while
                    // it writes lerpFactor.
                    context.start = comp.blurFactor;
                    context.blur = comp;
                    context.blur.enabled = true;
                    if (duration <= 0)
                    {
                        context.blur.lerpFactor = blur;
                        // An immediate target of exactly zero also disables the component.
                        if (blur.Equals(0))
                            context.blur.enabled = false;
                        context.status = CompStatus.COMPLETE;
                    }
                    else
                        context.status = CompStatus.RUNING;
                    return;
                }
            }
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (input.TimeUp(timeScaleType, duration, ref ctx.prevtime, ref ctx.pass))
                {
                    ctx.status = CompStatus.COMPLETE;
                    if (ctx.blur && blur.Equals(0))
                    {
                        ctx.blur.enabled = false;
                        ctx.blur.lerpFactor = 0;
                    }
                }
                else if(ctx.blur)
                {
                    // pass is the scaled time accumulated by TimeUp; pass 0.25 of a duration of 1
                    // puts lerpFactor a quarter of the way from start to blur.
                    var progress = ctx.pass/duration;
                    var value = Mathf.Lerp(ctx.start, blur, (float)progress);
                    ctx.blur.lerpFactor = value;
                }
            }
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}

/*
 * Shakes the scene camera for duration. OnStart registers a CameraShakeCeoff with the camera
 * control's shaker, and each OnUpdate rewrites its offset and orthographic size. The offset is
 * Perlin noise per axis, scaled by magnitude and fading linearly to zero, with time taken from
 * input.TimeUp in the chosen time scale. Context keeps the coefficient and the camera control so
 * Clear can remove the coefficient when time is up or when the context is cleaned early.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.cam;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed class FireFxAct_ShakesScreen: FirefxAction
    {
        private class Context : BTContext
        {
            internal double prevtime;
            internal double pass;
            internal CameraShakeCeoff ceoff;
            internal ICameraControl ctrl;

            internal void Clear()
            {
                // Removes the coefficient from the shaker stored at start, not from whatever
                // SceneCenter holds now.
                ctrl?.shaker.Remove(ceoff);
                ctrl = null;
                ceoff = null;
            }
            protected override void Clean()
            {
                base.Clean();
                Clear();
                prevtime = 0.0;
                pass = 0.0;
            }
        }
        

        public float duration;
        public TimeScaleType timeScaleType;
        public float speed;
        public float magnitude;
        public float orthSizeOffset;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            var cam = SceneCenter.camCtrl;
            if (cam == null)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }
            context.status = CompStatus.RUNING;
            context.prevtime = input.now;
            context.pass = 0.0;

            var ceoff = new CameraShakeCeoff();
            context.ceoff = ceoff;
            context.ctrl = cam;
            cam.shaker.Add(ceoff);

        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (input.TimeUp(timeScaleType, duration, ref ctx.prevtime, ref ctx.pass))
                {
                    ctx.Clear();
                    ctx.status = CompStatus.COMPLETE;
                }
                else if (input.host.isRendering)
                {
                    // Example: magnitude 0.4 at pass = duration/4 gives scale 0.3.
                    var progress = (float)ctx.pass/duration;
                    var scale = (1-progress) * magnitude;
                    // Each axis samples noise on its own fixed row and maps [0,1] to [-1,1]; speed
                    // sets how fast the noise is traversed.
                    var x = (Mathf.PerlinNoise(0.33f, progress * speed) * 2 - 1.0f);
                    var y = (Mathf.PerlinNoise(0.66f, progress * speed) * 2 - 1.0f);
                    var z = (Mathf.PerlinNoise(1, progress * speed) * 2 - 1.0f);
                    ctx.ceoff.offset = new Vector3(x, y, z) * scale;
                    // Size is rawOrthsize plus (0.5 − random) × orthSizeOffset, redrawn on every
                    // update; a random of 0 adds half of orthSizeOffset.
                    ctx.ceoff.size = (0.5f - input.host.nextRandom) * orthSizeOffset + ctx.ctrl.rawOrthsize;
                }
            }

            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}

/*
 * Coroutine helpers for legacy Animation. PlayProcess restarts playback once and yields frame by
 * frame until each enabled state finishes, then pins every state to its last frame.
 */
using System.Collections;
using UnityEngine;

namespace pure.utils.animation
{
    public static class AnimationExtentsions
    {
        public static IEnumerator PlayProcess(this Animation a, PlayMode mode = PlayMode.StopAll)
        {
            var c = a.clip;

            if (c) c.legacy = true;

            a.wrapMode = WrapMode.Once;
            a.Rewind();
            a.Play(mode);
            a.Sample();
            foreach (AnimationState state in a)
            {
                if (!state || state == null || !state.enabled) continue;
                var played = false;
                state.normalizedTime = 0;
                while (state)
                {
                    var t = state.normalizedTime;
                    if (t >= 0.1f) played = true;
                    // A state counts as done at 0.995, or when it has passed 0.1 and then dropped
                    // back below it, which catches a wrap to the start.
                    if (t >= 0.995 || played && t < 0.1f) break;
                    yield return null;
                }

                if (!a) break;
            }
            // Forces the end pose in case the loop stopped just short of it.
            a.SetNotmalizeTime(1);
            if (a) a.Sample();
        }

        public static void SetNotmalizeTime(this Animation a, float v)
        {
            if (!a) return;
            foreach (AnimationState state in a)
            {
                if (!state || state == null || !state.enabled) continue;
                state.normalizedTime = v;
            }
        }
    }
}

/*
 * A serializable set of four hit-animation timings; Default supplies 0.1, 0.1, 0.3 and 0.5 and is
 * the starting value of PhysicData_Dll.hitTime.
 */
using System;



namespace game.mono.data {
    [Serializable]
    public struct HitAnimationTime {
        public static readonly HitAnimationTime Default = new HitAnimationTime(0.1f, 0.1f, 0.3f, 0.5f);

        public float begin;
        public float mid;
        public float end;
        public float back;

        public HitAnimationTime(float s, float m, float e, float b) {
            begin = s;
            mid = m;
            end = e;
            back = b;
        }
    }
}

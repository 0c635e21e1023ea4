/*
 * A serializable speed setting for one action mode; the constructor's optional defaults are Idle,
 * speed 0, speedMode 0 and weight 1.
 */
using System;


namespace game.mono.data {
    [Serializable]
    public struct SpeedData {
        public ActionMode mode;
        public float speed;
        public int speedMode;
        public float weight;

        public SpeedData(ActionMode m = ActionMode.Idle, float s = 0f, int sm = 0, float w = 1f) {
            mode = m;
            speed = s;
            speedMode = sm;
            weight = w;
        }
    }
}

/*
 * Inspector-edited movement and collision settings for one object; speedData holds per-mode
 * speeds, and hitTime starts from HitAnimationTime.Default.
 */
using game.physic;
using UnityEngine;


namespace game.mono.data {
    public abstract class PhysicData_Dll : MonoBehaviour {
        public float speed = 8f;
        public int weight = 10;
        public int collideLevel = 10;
        public float orientInterpolate = 0f;
        public RvoData rvoData = new RvoData();
        public SpeedData[] speedData = new SpeedData[0];
        public HitAnimationTime hitTime = HitAnimationTime.Default;
    }
}

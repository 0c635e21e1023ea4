/*
 * An inspector-tunable version of the punch timings, with defaults matching DefaultPunch. Each of
 * the four hit kinds, rolling, bouncing and standing up has its own field. GetHitTime maps a hit
 * kind to its field and throws ArgumentOutOfRangeException for any other value.
 */
using System;
using game.ai.entity.handler.punch;
using UnityEngine;


namespace game.mono.data {
    public abstract class PunchData_Dll : MonoBehaviour, IPunchSetting {
        public float timeHitFly = 0.165f;
        public float timeHitAir = 0.165f;
        public float timeHitNormal = 0.165f;
        public float timeHitLaydown = 0.165f;
        public float timeRoll = 0.165f;
        public float timeBounce = 0.5f;
        public float timeStandUp = 1f;

        /// <summary>
        /// GetHitTime is public, while the roll, stand and bounce getters can be reached only
        /// through IPunchSetting.
        /// </summary>
        public float GetHitTime(PunchHit hit) {
            switch (hit) {
                case PunchHit.Fly:
                    return timeHitFly;
                case PunchHit.Air:
                    return timeHitAir;
                case PunchHit.Normal:
                    return timeHitNormal;
                case PunchHit.Laydown:
                    return timeHitLaydown;
                default:
                    throw new ArgumentOutOfRangeException(nameof(hit), hit, null);
            }
        }

        float IPunchSetting.GetRollTime() {
            return timeRoll;
        }

        float IPunchSetting.GetStandTime() {
            return timeStandUp;
        }

        float IPunchSetting.GetBounceTime() {
            return timeBounce;
        }
    }
}

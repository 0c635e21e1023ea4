/*
 * A single shared IPunchSetting with fixed timings: 0.165 for every hit kind and for rolling, 1
 * for standing up and 0.5 for bouncing.
 */
using game.ai.entity.handler.punch;


namespace game.mono.data {
    public class DefaultPunch : IPunchSetting {
        public static readonly DefaultPunch Default = new DefaultPunch();

        /// <summary>
        /// The private constructor leaves Default as the only instance.
        /// </summary>
        private DefaultPunch() {
        }

        float IPunchSetting.GetHitTime(PunchHit hit) {
            return 0.165f;
        }

        float IPunchSetting.GetRollTime() {
            return 0.165f;
        }

        float IPunchSetting.GetStandTime() {
            return 1f;
        }

        float IPunchSetting.GetBounceTime() {
            return 0.5f;
        }
    }
}

/*
 * Declares timing lookups for a punch hit kind and for rolling, standing and bouncing.
 */
using UnityEngine;

namespace game.ai.entity.handler.punch
{
	public interface IPunchSetting
	{

		float GetHitTime( PunchHit hit );

		float GetRollTime();

		float GetStandTime();

        float GetBounceTime();
    }
}

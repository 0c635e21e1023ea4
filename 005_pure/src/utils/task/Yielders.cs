/*
 * Caches Unity yield instructions so coroutines reuse one WaitForEndOfFrame, one
 * WaitForFixedUpdate and one WaitForSeconds per duration instead of allocating each time. Setting
 * enabled to false makes every getter return a new instance. The seconds cache grows with each new
 * duration until ClearWaitForSeconds empties it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions.Comparers;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace pure.utils.task {
	public static class Yielders {
		public static bool enabled = true;

		static readonly WaitForEndOfFrame m_end_frame = new WaitForEndOfFrame();
		public static WaitForEndOfFrame endOfFrame { get {
				if (!enabled) return new WaitForEndOfFrame();
				return m_end_frame;
			} }
		static readonly WaitForFixedUpdate m_fixed_calls = new WaitForFixedUpdate();
		public static WaitForFixedUpdate fixUpdate { get {
				if (!enabled) return new WaitForFixedUpdate();
				return m_fixed_calls;
			} }
		/// <summary>
		/// Keys are compared with Unity's FloatComparer rather than exact float equality, and the
		/// dictionary starts with room for 100 durations.
		/// </summary>
		static readonly Dictionary<float, WaitForSeconds> m_waitpool = new Dictionary<float, WaitForSeconds>(100, new FloatComparer());

		public static WaitForSeconds GetWaitForSeconds(float seconds) {
			if (!enabled) return new WaitForSeconds(seconds);
			WaitForSeconds w;
			// For example, two calls with 0.5f return the same WaitForSeconds object, because the
			// second call finds the first one's entry.
			if (!m_waitpool.TryGetValue(seconds, out w)) m_waitpool.Add(seconds, w = new WaitForSeconds(seconds));
			return w;
		}

		public static void ClearWaitForSeconds() {
			m_waitpool.Clear();
		}
	}

}

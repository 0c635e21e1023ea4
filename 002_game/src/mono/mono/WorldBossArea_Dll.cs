/*
 * Registers enabled areas that have an event area, and picks a random one that lists a given boss
 * npc id. The registry is cleared along with EntityManager's clear.
 */
using System.Collections.Generic;
using UnityEngine;
using game.manager;
using game.mono.area;
using pure.ticker;

namespace game.mono.mono
{
	/// <summary>
	/// 世界boss专用区域
	/// </summary>
	public abstract class WorldBossArea_Dll : MonoBehaviour
	{
		private static readonly List<WorldBossArea_Dll> areaList = new List<WorldBossArea_Dll>();
		/// <summary>
		/// Scratch list reused by TryGetArea and emptied after each pick.
		/// </summary>
		private static readonly List<WorldBossArea_Dll> h_list = new List<WorldBossArea_Dll>();

		public int[] bossList = new int[0];
		public EventArea_Dll area;

		static WorldBossArea_Dll()
		{
			EntityManager.ClearCallback -= areaList.Clear;
			EntityManager.ClearCallback += areaList.Clear;
		}

		public static bool TryGetArea(int npcId, out WorldBossArea_Dll area)
		{
			h_list.Clear();
			for (var i = 0; i < areaList.Count; i++) {
				var el = areaList[i];
				if (el.support_npc(npcId)) {
					h_list.Add(el);
				}
			}

			if (h_list.Count > 0) {
				// The upper bound is exclusive: with three matching areas, the index is 0, 1 or 2,
				// each equally likely.
				var idx = GameTicker.systemRandom.Next(0, h_list.Count);
				area = h_list[idx];
				h_list.Clear();
				return true;
			}

			area = null;
			return false;
		}

		protected void OnEnable()
		{
			// Falls back to an EventArea_Dll on the same object; areas with none are never
			// registered.
			if (!area) {
				area = GetComponent<EventArea_Dll>();
			}

			if (area) {
				areaList.Add(this);
			}
		}

		private bool support_npc(int npcId)
		{
			if (!area) return false;
			for (var i = 0; i < bossList.Length; i++) {
				var el = bossList[i];
				if (el == npcId) {
					return true;
				}
			}

			return false;
		}


		protected void OnDisable()
		{
			areaList.Remove(this);
		}
	}
}

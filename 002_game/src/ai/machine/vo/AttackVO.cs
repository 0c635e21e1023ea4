/*
 * Snapshot of one skill attack built from an attack source: range, speed, locate and fire settings
 * are copied once at construction, the listed fire effect trees are loaded by file name, and load
 * failures set an error flag. Target, position, slot and the ready flag stay writable, and Fetch
 * fills a skill-locate command only while the attack is not ready.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.core;
using game.lua;
using pure.assetdb;
using pure.database.structure;
using pure.lua;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.machine.vo {

	public class AttackVO {
		private static int count = 0;

		/// <summary>
		/// Interlocked increment gives each instance a distinct id starting at 1, even when
		/// instances are built on several threads.
		/// </summary>
		public readonly int  uuid = System.Threading.Interlocked.Increment(ref count);
		public          bool cdClearFlag;
		public FireLocation type = FireLocation.AssignPosition;

		public readonly long  skillId;
		public readonly int   typeSkillId;
		public readonly float minRange;
		public readonly float maxRange;
		public readonly float animSpeed;
		public readonly float fireRangeMul;

		public readonly SkillLocateMode locateMode;
		public readonly string          locatePrefab;
		public readonly FireMode        fireMode;
		public readonly bool            error;
		public readonly bool            bulletEliminator;


		public AttackVO    prev;
		public IModelEntity target;
		public Vector3     position;

		internal int slot = 0;

		public IList<FireFxRoot> fxlist { get; }

		public bool ready { get; private set; }

		public readonly IAttackSource source;

		public AttackVO(IAttackSource src, bool ok) {
			ready         = ok;
			source        = src;

			animSpeed     = source.animSpeed;
			fireRangeMul  = source.fireRangeMul;
			minRange      = source.minRange;
			maxRange      = source.maxRange;
			locateMode    = (SkillLocateMode)source.locateMode;
			locatePrefab  = source.locatePrefab;
			skillId       = source.skillId;
			typeSkillId   = source.typeSkillId;
			fireMode      = (FireMode)source.fireMode;

			// Any value of buff property 6 above zero marks the attack as a bullet eliminator.
			bulletEliminator = source.getBuffProperty(6) > 0;

			var ls = to_stringlist(source.fxlist) ?? new string[0];
			// If fxlist is neither a string list nor a LuaTable, to_stringlist returns null and
			// an empty list is used instead.
			if (ls.Count == 0) {
				GlobalLogger.Error($"fireskill {skillId:X} fxlist is empty");
				error = true;
			}

			fxlist  = new RecycleList<FireFxRoot>();
			// Stops at the first tree that cannot be found, keeping only the trees loaded before
			// it.
			for (int i = 0; i < ls.Count; i++) {
				var  dag = ls[i];
				FireFxRoot item;
				if (!TreeFileUtils.TryGet(dag, out item)) {
					GlobalLogger.Error($"Fx Tree {dag} : {item} lost");
					error = true;
					return;
				}
				item.sourceFile = dag;
				fxlist.Add(item);
			}
		}

		public void MarkReady() {
			ready = true;
		}

		/// <summary>
		/// Returns a string list as is or converts a Lua table to a string array; anything else
		/// yields null.
		/// </summary>
		static IList<string> to_stringlist(object obj) {
			if (obj is IList<string>) return (IList<string>)obj;
			if (obj is XLua.LuaTable) return ((XLua.LuaTable)obj).Cast<string[]>();
			return null;
		}

		/// <summary>
		/// Each source file is followed by a semicolon, so files a and b give a;b;.
		/// </summary>
		public string fxFiles {
			get {
				var builder = new System.Text.StringBuilder();
				for (int i = 0; i < fxlist.Count; i++) {
					builder.AppendFormat("{0};", fxlist[i].sourceFile);
				}
				return builder.ToString();
			}
		}

		public void Fetch(ref  game.ai.client.Action_SkillLocate info) {
			// The command is cleared first, so a ready attack leaves it empty; otherwise the range
			// is packed as (min, max).
			info.Clear();
			if (ready) return;

			info.prefab  = PrefabLoader.PathToGuid(locatePrefab);
			info.range   = new Vector2(minRange, maxRange);
			info.skillId = skillId;
			info.slot    = slot;
		}
	}
}

/*
 * After each hotfix tick, Update scans every entity and collects players and follow-type NPCs,
 * then sets their visibility flags. Players are sorted by distance to the follow target, and only
 * the nearest s_max_player of them lose Shield. Pets get Hide while HidePet is on, unless their id
 * is in the own-pet set. Lua sets the limit, the flags, the pet ids and a default render prefab
 * through the public static methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using dl.sequence.entity;
using game.ai.client;
using game.ai.entity;
using game.ai.entity.avatar;
using game.manager;
using game.physic;
using pure.assetdb;
using pure.lua;
using UnityEngine;
using XLua;

namespace dl.entity.impl
{
	/**
	 * 适用于unity场景内同时有许多角色的处理逻辑，支持设置
	 * 1. 一共显示多少名角色
	 * 2. 决定显示人物的优先级
	 * 3. 过滤宠物角色列表
	 * 4. 为其他类型角色设置统一的纸娃娃
	 *
	 * 提供给lua使用
	 */
	[LuaCallCSharp]
	[LuaNameSpace]
	public static class EntityVisibiltyManager
	{
		[Flags]
		private enum display_setting
		{
			HidePet = 1
		}
		[BlackList]
		public static readonly RenderCollection defaultRc = new RenderCollection();

		/// <summary>
		/// Bit flags from SetDisplaySetting; passing 1 turns HidePet on.
		/// </summary>
		private static display_setting s_setting = 0;

		[LuaNameSpace]
		public static void SetDisplaySetting(int v)
		{
			s_setting = (display_setting)v;
		}

		[LuaNameSpace]
		public static void SetMaxPlayer(int v)
		{
			s_max_player = v;
		}

		private static List<IModelEntity> s_players = new List<IModelEntity>();
		private static List<IModelEntity> s_pets = new List<IModelEntity>();

		private static HashSet<long> s_my_pets = new HashSet<long>();
		/// <summary>
		/// At -1 no index is below it, so every player is shielded until SetMaxPlayer runs. With
		/// SetMaxPlayer(2) and four players, the nearest two are unshielded.
		/// </summary>
		private static int s_max_player = -1;

		private static void handler_player_visibility(List<IModelEntity> list)
		{
			var me = SceneCenter.followTarget;
			// With no follow target there is nothing to sort by, so player flags are left
			// unchanged.
			if (me == null) return;
			list.Sort((x,y)=>
			{
				var disa = me.DistanceTo(x);
				var disb = me.DistanceTo(y);
				return disa.CompareTo(disb);
			});
			for (int i = 0; i < list.Count; i++)
			{
				var e = list[i];
				// An Aux_Visibility attached here starts out shielded.
				var vi = e.GetAttach<Aux_Visibility>() ?? e.Attach(new Aux_Visibility
				{
					setting = VisibleSetting.Shield
				});
				if (i < s_max_player)
				{
					vi.setting &= ~VisibleSetting.Shield;
				}
				else
				{
					vi.setting |= VisibleSetting.Shield;
				}
			}
		}

		private static void handle_pet_visibily(List<IModelEntity> list)
		{
			foreach (var e in list)
			{
				var aux = e.GetAttach<Aux_Visibility>();
				// Pets without Aux_Visibility are skipped; unlike players, none is attached to
				// them here.
				if (aux != null)
				{
					if ((s_setting & display_setting.HidePet) != 0 && !s_my_pets.Contains(e.id))
					{
						aux.setting |= VisibleSetting.Hide;
					}
					else
					{
						aux.setting &= ~VisibleSetting.Hide;
					}
				}
			}
		}

		static EntityVisibiltyManager()
		{
			// Joins the game's ticker on first use (Lua's first call), so Update runs every frame.
			HotfixTicker.onPostTick += Update;
		}

		private static void Update()
		{
			s_players.Clear();
			s_pets.Clear();
			foreach (var c in EntityManager.everyOne)
			{
				if (c is IModelEntity e)
				{
					//玩家
					if ((e.entityType & EntityType.Player) != 0)
					{
						s_players.Add(e);
					}

					var track_info = e.GetAttach<Aux_ServerData>();
					//宠物
					if (track_info != null && (track_info.npcType & NpcType.Follow) != 0)
					{
						s_pets.Add(e);
					}
				}
			}

			handler_player_visibility(s_players);
			handle_pet_visibily(s_pets);
		}
		[LuaNameSpace]
		public static void SetDefaultPrefab(string prefab)
		{
			var rs = defaultRc["main"].main;
			rs.prefab = PrefabLoader.PathToGuid(prefab);
			rs.color = 0xFFFFFFFFu;
			// A path that gives HashCode.Zero is logged, and the method returns before writing
			// back to defaultRc.
			if (rs.prefab == pure.utils.mathTools.HashCode.Zero)
			{
				pure.utils.debug.GlobalLogger.Error($"{prefab} is not prefab");
				return;
			}
			defaultRc["main"].main = rs;
		}

		[LuaNameSpace]
		public static void AddPet(long id)
		{
			s_my_pets.Add(id);
		}

		[BlackList]
		public static void SetMyPetList(long[] ids)
		{
			// SetMyPetList replaces the whole set, while AddPet only adds.
			s_my_pets.Clear();
			foreach (var id in ids)
			{
				s_my_pets.Add(id);
			}
		}
	}
}

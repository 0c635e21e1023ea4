/*
 * Keeps a static registry of entities keyed by id and runs each one through a TickerHeap once per
 * frame. Update stamps every IComplexEntity with the frame time, executes that heap, and updates
 * each registered physics scene on the calling thread. It then hands update_nav to
 * ThreadSystem.Run, which collects the model entities, bullets and walls on each scene's layer and
 * passes them to the scene's agent update. The entity map and the wall list are read and changed
 * under locks. The class also tracks the model under the mouse, outline colours and NPC positions,
 * and it fires a clear callback once all entities have been disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using game.ai.entity;
using game.ai.firefx.interfaces;
using game.mono.data;
using game.mono.manager;
using game.mono.mono;
using game.physic;
using pure.entity.core;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.events.simple;
using pure.utils.input;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace game.manager
{
	[XLua.LuaCallCSharp]
	public static class EntityManager
	{
		[BlackList]
		public delegate void ClearAction();

		/// <summary>
		/// Backing delegate for ClearCallback, invoked by CallClear and by DisposeAllEntities.
		/// </summary>
		private static ClearAction s_clear_action;

		public static event ClearAction ClearCallback
		{
			// Removing the handler before adding it makes a second subscription of the same
			// delegate a no-op, so the handler runs once per clear.
			add
			{
				s_clear_action -= value; //防止重复添加
				s_clear_action += value;
			}
			remove
			{
				s_clear_action -= value;
			}
		}

		public delegate void OnPostUpdate();

		/// <summary>
		/// Invoked as the last step of Update; onBeforeUpdate runs after the SceneManager.ready
		/// check but before messages are ticked.
		/// </summary>
		public static OnPostUpdate onLateUpdate;

		public static OnPostUpdate onBeforeUpdate;

		public static void CallClear()
		{
			if (s_clear_action != null) s_clear_action();
		}

		[BlackList]
		public static DetectMode detectMode = DetectMode.Normal;

		/// <summary>
		/// 快递 检测目标 ，需要变得更精准
		/// </summary>
		/// <param name="mode"></param>
		internal static void SetDetectMode(int mode)
		{
			// The int is cast without a range check, so a value outside the enum's defined members
			// is stored as it is.
			detectMode = (DetectMode) mode;
		}

		/// <summary>
		/// Adapter assigned to every entity that Add accepts, so an entity that adds or removes
		/// itself through its ticker goes back into the static Add and Remove.
		/// </summary>
		private sealed class InterTicker : IEntityTicker
		{
			T IEntityTicker.Remove<T>(T t)
			{
				return Remove(t);
			}

			T IEntityTicker.Add<T>(T t)
			{
				return Add(t);
			}
		}

		internal static Outline[] outlines;

		private static List<CollideWall> walls = new List<CollideWall>();

		private static readonly List<IPhysicScene> navigators = new List<IPhysicScene>();

		[BlackList] public static readonly IEntityTicker ticker = new InterTicker();

		/// <summary>
		/// Keyed by IEntity.id, and kept in step with heap: Add, both Removes and Clear change the
		/// two together.
		/// </summary>
		private static readonly Dictionary<long, IEntity> entityMap = new Dictionary<long, IEntity>();

		private static readonly TickerHeap heap = new TickerHeap();

		/// <summary>
		/// id，位置
		/// </summary>
		private static readonly Dictionary<int, Vector3> npcLocation = new Dictionary<int, Vector3>();
		/// <summary>
		/// A separate heap that Add never feeds; it only runs when outside code calls its Execute.
		/// </summary>
		[BlackList] public static readonly TickerHeap mainThread = new TickerHeap() {name = "entity_main_thread_15"};

		[BlackList]
		public static void RegisterNav(IPhysicScene nav)
		{
			// The Contains check stops a scene from being registered twice and so updated twice
			// per frame.
			if (!navigators.Contains(nav)) navigators.Add(nav);
		}

		[BlackList]
		public static void RemoveNav(IPhysicScene nav)
		{
			navigators.Remove(nav);
		}

		/// <summary>
		/// 尝试获取导航器
		/// </summary>
		/// <param name="ly"></param>
		/// <param name="nav"></param>
		/// <returns></returns>
		[BlackList]
		public static bool TryGetNavigator(short ly,out IPhysicScene nav)
		{
			// The first registered scene whose layer equals ly wins, so registration order decides
			// which one is returned when two scenes share a layer.
			for (var i = 0; i < navigators.Count; i++)
			{
				if (navigators[i].layer == ly)
				{
					nav = navigators[i];
					return true;
				}
			}
			nav = null;
			return false;
		}

		[BlackList]
		public static T Add<T>(T val) where T : class, IEntity
		{
			lock (entityMap)
			{
				// If the id is already present, the stored entry is kept, and val is returned
				// without a ticker and without joining the heap; the return value does not show
				// which case happened.
				if (!entityMap.ContainsKey(val.id))
				{
					val.ticker = ticker;
					entityMap.Add(val.id, val);
					heap.Add(val);
				}
			}
			return val;
		}

		[BlackList]
		public static T Remove<T>(T val) where T : class, IEntity
		{
			lock (entityMap)
			{
				// Membership is decided by id alone, not by object identity.
				if (entityMap.ContainsKey(val.id))
				{
					entityMap.Remove(val.id);
					heap.Remove(val);
				}
			}
			return val;
		}

		private static IModelEntity s_undermouse;

		/// <summary>
		/// raycast 鼠标位置
		/// </summary>
		private static void raycast_undermouse()
		{
		}

		/// <summary>
		/// 在鼠标下的模型 ，无优化
		/// </summary>
		public static IModelEntity entityUnderMouse
		{
			get { return s_undermouse; }
			set
			{
				// Only a real change fires events: Out on the old model, Over on the new one, then
				// listeners get the new value, which may be null.
				if (s_undermouse != value)
				{
                    if(s_undermouse != null)
					    s_undermouse.mouseEvent.Invoke(TouchEventType.Out);
					s_undermouse = value;
                    if (s_undermouse != null)
					    s_undermouse.mouseEvent.Invoke(TouchEventType.Over);
					onUnderMouseChanged.Invoke(s_undermouse);
				}
			}
		}

		public static IEnumerable<IEntity> everyOne
		{
			get
			{
				lock (entityMap)
				{
					return entityMap.Values;
				}
			}
		}

		private static SimpleEvent<IModelEntity> onUnderMouseChanged = new SimpleEvent<IModelEntity>();

		[BlackList]
		public static void AddListener(Action<IModelEntity> onChange)
		{
			onUnderMouseChanged.AddListener(onChange);
		}

		[BlackList]
		public static void RemoveListener(Action<IModelEntity> onChange)
		{
			onUnderMouseChanged.RemoveListener(onChange);
		}

		[BlackList]
		public static T Remove<T>(long id) where T : class, IEntity
		{
			lock (entityMap)
			{
				IEntity val;
				// Returns null when the id is absent; the direct cast runs after removal and
				// throws InvalidCastException if the stored entity is not a T.
				if (entityMap.TryGetValue(id, out val))
				{
					entityMap.Remove(id);
					heap.Remove(val);
					return (T) val;
				}
			}
			return null;
		}

		[BlackList]
		public static T Find<T>(long id) where T : class, IEntity
		{
			lock (entityMap)
			{
				IEntity val;
				// Null for an unknown id; like Remove, the cast throws if the entity is of another
				// type.
				return entityMap.TryGetValue(id, out val) ? (T) val : null;
			}
		}

		[BlackList]
		public static void Foreach<T>(Action<T> func) where T : IEntity
		{
			lock (entityMap)
			{
				// func runs under the lock while the dictionary is being enumerated, so it must
				// not add or remove entities, or the enumeration throws InvalidOperationException.
				foreach (var v in entityMap.Values.OfType<T>())
				{
					func(v);
				}
			}
		}

		/// <summary>
		/// 获取类型，某种阵营觉得，轮廓颜色
		/// </summary>
		/// <param name="type"></param>
		/// <param name="relation"></param>
		/// <param name="ol"></param>
		[BlackList]
		public static bool TryGetOutline(EntityType type,Relation relation,out Outline ol)
		{
			if (outlines != null)
			{
				for (var i = 0; i < outlines.Length; i++)
				{
					var one = outlines[i];
					// Type is matched on shared flag bits and relation exactly, and the first
					// match in array order wins; for example one.type 0b0110 against type 0b0010
					// matches.
					if ((one.type & type) != 0 && one.relation == relation)
					{
						ol = outlines[i];
						return true;
					}
				}
			}

			// Both a null outlines array and the lack of any match end here with a default
			// Outline.
			ol = default(Outline);
			return false;
		}

		[BlackList]
		public static void Update(double now)
		{
			// Until the scene is ready the whole frame is skipped, including both hooks.
			if (!SceneManager.ready) return;
			if(onBeforeUpdate!=null) onBeforeUpdate();
			game.ai.personality.message.MessageManager.Tick();
			lock (entityMap)
			{
				foreach (var kv in entityMap)
				{
					var comp = kv.Value as IComplexEntity;
					// Every complex entity gets the same time and frame number, taken from
					// GameTicker.frameCount.
					var td = new TimeVo {time = now, frame = GameTicker.frameCount};
					if (comp != null)
					{
						comp.time = td;
					}
				}
			}
			// Runs after the stamping loop, so ticked entities see this frame's time.
			heap.Execute(now);
			//***重非机器人导航****
			for (var i = 0; i < navigators.Count; i++)
			{
				navigators[i].Update();
			}
			//***** 重负载导航****
			ThreadSystem.Run(update_nav, now); //一个 不影响主线程
			raycast_undermouse();
			if(onLateUpdate!=null) onLateUpdate();
		}

		/// <summary>
		/// 线程池
		/// </summary>
		/// <param name="now"></param>
		[BlackList]
		private static void update_nav(double now)
		{
			// Checks readiness again because this runs separately from Update's own check.
			if (!SceneManager.ready) return;
			for (var i = 0; i < navigators.Count; i++)
			{
				update_cpp(now, navigators[i]);
			}
		}

		private static void update_cpp(double now, IPhysicScene scene)
		{
			// The three lists exist only for this call and are disposed once UpdateAgents returns,
			// so the scene should not keep references to them.
			using (var ib = new RecycleListVO<CollideWall>())
			using (var bullets = new RecycleListVO<IBullet>())
			using (var vals = new RecycleListVO<IModelEntity>())
			{
				var to_list = vals.list;
				var bullet_list = bullets.list;
				var wall_list = ib.list;
				lock (entityMap)
				{
					//1 or n
					foreach (var v in entityMap.Values)
					{
						// An entity that is both a model and a bullet goes into both lists.
						if (v is IModelEntity) addto_update_entities(scene, v as IModelEntity, to_list, wall_list);
						if (v is IBullet) addto_update_bullets(scene, v as IBullet, bullet_list);
					}
				}
				lock (walls)
				{
					for (var i = 0; i < walls.Count; i++)
					{
						// Registered walls on this layer are appended after the cylinders that
						// model entities contributed above.
						if (walls[i].sceneLayer == scene.layer)
						{
							wall_list.Add(walls[i]);
						}
					}
				}
				scene.UpdateAgents(now, to_list, bullet_list, wall_list);
			}
		}

		
		private static void addto_update_entities(IPhysicScene sc, IModelEntity m, ICollection<IModelEntity> to_entities, ICollection<CollideWall> to_walls)
		{
			// Models that are disposed, on another layer, have physicStatus 0, have no rvo, or are
			// inactive, dead or executing are left out.
			if (m.isDisposed || m.navLayer != sc.layer) return;
			if ((int)m.physicStatus == 0) return;
			if (m.rvo == null) return;
			if (m.mode == ActionMode.InActivate || m.mode == ActionMode.Dead || m.mode == ActionMode.Execute) return;

			to_entities.Add(m);
			var ls = m.physic?.cylinders;
			if (ls != null)
				for (var i = 0; i < ls.Count; i++)
				{
					var c = ls[i];
					// Unity's bool conversion is false for a destroyed transform as well as a null
					// one, so such cylinders are skipped.
					if (!c.transform) continue; //object dispose or is null
					to_walls.Add(c);
				}
		}

		private static void addto_update_bullets(IPhysicScene sc, IBullet b, ICollection<IBullet> to)
		{
			if (b.isDisposed) return;
			if (b.navLayer != sc.layer) return;
			to.Add(b);
		}

		[BlackList]
		public static void RegisterNpcLocation(int npcTypeId, Vector3 pos)
		{
			// The first position registered for a type id wins; later calls are ignored.
			if (!npcLocation.ContainsKey(npcTypeId))
			{
				npcLocation.Add(npcTypeId, pos);
			}
		}

		[BlackList]
		public static bool TryGetNpcLocation(int npcTypeID, out Vector3 pos,out IModelEntity tgt)
		{
			using (var vals = new RecycleListVO<IModelEntity>())
			{
				var ls = vals.list;
				lock (entityMap)
				{
					foreach (var v in entityMap.Values)
					{
						if (v is IModelEntity)
						{
							var ent = v as IModelEntity;
							var data = ent.data as Aux_Npc;
							if (data != null && data.npcId == npcTypeID)
							{
								ls.Add(ent);
							}
						}
					}
				}
				// No matching NPC gives false with a zero position and a null target.
				if (ls.Count == 0)
				{
					pos = Vector3.zero;
					tgt = null;
					return false;
				}
				if (ls.Count == 1)
				{
					var model = ls[0];
					var sp = model.GetAttach<IAuxSidePosition>();
					tgt = model;
					// A single match uses its IAuxSidePosition attachment if it has one, otherwise
					// the model's own position.
					pos = (sp != null) ? sp.position : model.position;
					return true;
				}
				// With several matches a registered location wins; otherwise the centroid is used,
				// e.g. NPCs at (0,0,0) and (4,0,2) give (2,0,1).
				if (!npcLocation.TryGetValue(npcTypeID, out pos))
				{
					var base_pos = Vector3.zero;
					for (var i = 0; i < ls.Count; i++)
					{
						base_pos += ls[i].position;
					}
					pos = base_pos/ls.Count;
				}
				// Next's upper bound is exclusive, so the target is a random index from 0 to
				// Count-1.
				tgt = ls[GameTicker.systemRandom.Next(0, ls.Count)];
			}
			return true;
		}

        /// <summary>
        /// Returns the first match in dictionary order, with no position logic and no random
        /// choice.
        /// </summary>
        public static bool TryFindNpcByTypeId(int npcTypeId, out IModelEntity npc)
        {
            lock (entityMap)
            {
                foreach (var v in entityMap.Values)
                {
                    if (v is IModelEntity)
                    {
                        var ent = v as IModelEntity;
                        var data = ent.data as Aux_Npc;
                        if (data != null && data.npcId == npcTypeId)
                        {
                            npc = ent;
                            return true;
                        }
                    }
                }
            }
            npc = null;
            return false;
        }

		/// <summary>
		/// 精准获取 ，也有可能返回空
		/// </summary>
		/// <param name="instanceId"></param>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static bool TryFind(long instanceId, out IModelEntity entity)
		{
			lock (entityMap)
			{
				IEntity t;
				if (!entityMap.TryGetValue(instanceId, out t))
				{
					entity = null;
					return false;
				}
				// An id that belongs to a non-model entity gives false with a null entity.
				entity = t as IModelEntity;
				return entity != null;
			}
		}

        /// <summary>
		/// 寻找 范围内的 传送门 ，模型作为参照
		/// </summary>
		/// <param name="host"></param>
		/// <param name="tel"></param>
		/// <returns></returns>
		public static bool TryGetTeleport(IModelEntity host, out Teleport_Dll tel)
		{
			return Teleport_Dll.TryGetTeleportUnderPosition(host, out tel);
		}

		/// <summary>
		/// 寻找场景内的 传送门，并压入表中
		/// </summary>
		/// <param name="host"></param>
		/// <param name="sceneId"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static bool FindTeleport(IModelEntity host, int sceneId,IList<Teleport_Dll> to)
		{
			return Teleport_Dll.TryFind(host, sceneId, to);
		}

		/// <summary>
		/// 释放所有实体
		/// </summary>
		public static void DisposeAllEntities()
		{
			lock (entityMap)
			{
				// Disposal iterates a snapshot array, so any Dispose call that changes the map
				// does not break the iteration.
				var allKeys = entityMap.Values.ToArray();
				for (var i = 0; i < allKeys.Length; i++)
				{
                    allKeys[i].Dispose();
				}
				// The callback runs after Clear, so handlers see an empty registry with no walls
				// or navigators.
				Clear();
				if (s_clear_action != null) s_clear_action();
			}
		}

		/// <summary>
		/// 打印出心跳器的数量，打印出，地图中实体的数量
		/// </summary>
		/// <returns></returns>
		public static string GetStatusInfo()
		{
			lock (entityMap)
			{
				// For example, "map:3 , heap:3" when three registered entities are all in the
				// heap.
				return "map:" + entityMap.Count + " , heap:" + heap.size;
			}
		}

		internal static void AddWall(CollideWall wall)
		{
			lock (walls)
			{
				if (!walls.Contains(wall))
				{
					walls.Add(wall);
				}
			}
		}

		internal static void RemoveWall(CollideWall wall)
		{
			lock (walls)
			{
				walls.Remove(wall);
			}
		}

		/// <summary>
		/// 导出所有的类型
		/// </summary>
		/// <param name="to"></param>
		internal static void ToArray<T>(ICollection<T> to)
		{
			lock (entityMap)
			{
				// Matches are appended to the caller's collection, which is not cleared first.
				foreach (var v in entityMap)
				{
					var ven = v.Value;
					if (ven is T)
					{
						to.Add((T) ven);
					}
				}
			}
		}

		/// <summary>
		/// 清理一切
		/// </summary>
		[BlackList]
		public static void Clear()
		{
			// Unlike DisposeAllEntities, this neither disposes entities nor fires ClearCallback;
			// it also clears GameTicker jobs.
			GameTicker.ClearJobs();
			heap.Clear();
			lock (entityMap)
			{
				entityMap.Clear();
			}
			lock (walls)
			{
				walls.Clear();
			}
			navigators.Clear();
			// Set directly rather than through the property, so no Out event fires and listeners
			// are not notified.
			s_undermouse = null;
		}
	}

	/// <summary>
	/// Id wrapper; each conversion to Entity looks the id up in EntityManager again, giving null
	/// when it is gone, and converting a null Entity into it throws NullReferenceException.
	/// </summary>
	public struct EntityPtr
	{
		public long id;

		public static implicit operator long(EntityPtr v)
		{
			return v.id;
		}

		public static implicit operator pure.stateMachine.core.Entity(EntityPtr v)
		{
			return EntityManager.Find<pure.stateMachine.core.Entity>(v.id);
		}

		public static implicit operator EntityPtr(pure.stateMachine.core.Entity v)
		{
			return new EntityPtr {id = v.id};
		}
	}
}

/*
 * Scene-side services that Lua calls into. Runner_Episode and Runner_TimeScale block scene
 * control: each holds a SceneManager locker while a long-life coroutine either shows an episode
 * prefab or holds a time-scale entry, and each releases the locker once. StationManager tracks
 * live NPC stations and recorded station ids, and answers use, entry and position requests. The
 * world boss creator and remover tick scene trees on the entity manager's main thread until they
 * finish. BridgeLuaMissionManager exposes plot, episode, time-scale and region helpers, and binds
 * mission functions lazily from the Lua "mission_center" table.
 */
using game.ai.entity;
using game.manager;
using game.mediator;
using game.mono.data;
using game.mono.data.npc;
using game.mono.mono;
using pure.assetdb;
using pure.entity;
using pure.lua;
using pure.ticker;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.task;
using pure.utils.events.simple;
using UnityEngine;
using System;
using System.Collections.Generic;
using game.entry.compatible;
using XLua;

namespace game.lua
{
	class Runner_Episode : game.mono.manager.IControlBlocker
	{
		readonly string _file;
		bool _stopped;
		IEpisode _source;

		/// <summary>
		/// Makes remove_locker act once, since process may call it both at the timeout and at the
		/// end.
		/// </summary>
		bool _removed;
		internal Runner_Episode (IEpisode src)
		{
			_source = src;
			_file = _source.prefab;
			// The locker is added only for precast episodes, but the removal calls below run in
			// every case.
			if (src.precast) {
				game.mono.manager.SceneManager.AddLocker (this);
			}
    }

    /// <summary>
    /// Subscribed to EntityManager.ClearCallback while the prefab is alive; setting _stopped breaks
    /// the wait loop so the instance gets destroyed.
    /// </summary>
    void  on_scene_clear()
    {
      _stopped = true;
    }

		internal void Start ()
		{
			// Runs as LongLife so a scene change does not stop it; the clear callback is what ends
			// it early.
			pure.utils.task.CoroutineTask.StartCoroutine (process (), pure.utils.memory.LifeMode.LongLife);
		}

		System.Collections.IEnumerator process ()
		{
      string path;
      // If the file cannot be resolved, the lock is released and the error logged before
      // subscribing to the clear callback, so there is nothing to unsubscribe.
      if(!pure.assetdb.PrefabLoader.ParseFile(_file , out path))
      {
	      game.mono.manager.SceneManager.RemoveLocker (this);
        GlobalLogger.Error (string.Format ("{0} lost", _file));
        yield break;
      }
			game.manager.EntityManager.ClearCallback +=on_scene_clear;
			pure.assetdb.IAssetLoader<GameObject> loader = AssetUtils.Load<GameObject> (path, AssetLife.RemoveImmediatorly);

			while (!loader.isDone) {
				yield return null;
			}

			GameObject o = GameObject.Instantiate (loader.asset);
			ui.Layer ly = get_layer ();
			mono.mono.SoloAudioListner_Dll.UnLockSound ();

			// Parented under the "Top" UI layer, keeping its local transform.
			o.transform.SetParent (ly.transform, false);

			Animation a = o.GetComponentInChildren <Animation> ();
			game.ui.QuitButton_Dll button = o.GetComponentInChildren<game.ui.QuitButton_Dll>();

			if(button)button.onClick.AddListener (on_click);
			float len = _source.duration;
			// The due time uses unscaled time. With duration 8 at unscaledTime 100, the locker is
			// released after 108, while the animation keeps playing until it ends, the player
			// quits or the scene clears.
			float due = Time.unscaledTime + len;
			pure.utils.memory.GameObjectUtils.SetActive (o, true);

			var e = wait_animation (a);
			while (e.MoveNext ()) {
				// _stopped is checked each frame, set either by the quit button or by a scene
				// clear.
				if(_stopped)
				{
					break;
				}

				if(Time.unscaledTime > due)
				{
					remove_locker ();
				}
				yield return null;
			}


			// Unsubscribes, releases the locker (a no-op if the timeout already did) and destroys
			// the instance.
			game.manager.EntityManager.ClearCallback-= on_scene_clear;
				
			remove_locker ();

			GameObject.DestroyImmediate (o);
		}

		void  remove_locker()
		{
			if (_removed) 
			{
				return;
			}

				_removed =true;
				mono.manager.SceneManager.RemoveLocker (this);
		}

		/// <summary>
		/// Waits the given number of seconds of unscaled time, one frame per yield.
		/// </summary>
		static System.Collections.IEnumerator wait_process (float duration)
		{
			var t0 = Time.unscaledTime;
			while (Time.unscaledTime - t0 < duration) {
				yield return null;
			}
		}

			
		static System.Collections.IEnumerator wait_animation (Animation a)
		{  
			// Plays the prefab's Animation if one is found in its children; otherwise it waits 5
			// unscaled seconds.
			var e = a ? a.PlayProcess () : wait_process (5);

			while (e.MoveNext ()) {
				yield return null;
			}
		}



		/// <summary>
		/// Stops the wait loop on the next frame and tells the episode source that it was completed
		/// early.
		/// </summary>
		void on_click ()
		{
			_stopped = true;
			if (_source != null) {
				_source.onQuickComplete ();
			}
		}

		static game.ui.Layer get_layer ()
		{
			return CanvasManager.uiGroup.GetLayerByName ("Top");
		}

		public  mono.manager.SceneSpecialMode sceneMode {
			get {
				return mono.manager.SceneSpecialMode.Episode;
			}
		}
	}
}

namespace game.lua
{
  
	public class Runner_TimeScale : game.mono.manager.IControlBlocker
	{
		readonly float _scale;
		readonly float _duration;
		bool _removed;
		internal Runner_TimeScale (float scale, float duration)
		{
			_scale = scale;
			_duration = duration;
			// The locker is taken at construction, and only process releases it, so Start must
			// follow or the lock stays.
			game.mono.manager.SceneManager.AddLocker (this);
		}

		internal void Start ()
		{
			// It runs with LifeMode.LongLife, so a scene change does not stop it.
			pure.utils.task.CoroutineTask.StartCoroutine (process (), pure.utils.memory.LifeMode.LongLife);
		}

		System.Collections.IEnumerator process ()
		{
			// The scalar's due time is on SystemTime while the loop below uses Unity unscaled
			// time; both are set duration seconds ahead on their own clocks.
			TimeScalar.Add (new TimeScalar{ scalar = _scale, duetime = pure.ticker.SystemTime.GetTime () + _duration });
			float due = Time.unscaledTime + _duration;

			while (true) {
				// Releases the locker once unscaled time passes the due time, for example 2
				// seconds after start for a duration of 2.
				if (Time.unscaledTime > due) {
					break;
				}
				yield return null;
			}
			remove_locker ();
		}

		void  remove_locker()
		{
			if (_removed) 
			{
				return;
			}

			_removed =true;
			game.mono.manager.SceneManager.RemoveLocker (this);
		}

		public  mono.manager.SceneSpecialMode sceneMode {
			get {
				return mono.manager.SceneSpecialMode.IOLock;
			}
		}
	}
}


namespace game.lua
{
	/// <summary>
	/// stationList holds live stations, filled by Add and Remove and emptied on each entity clear.
	/// stationRecord holds registered station ids and is never cleared here.
	/// </summary>
	[LuaCallCSharp]
	public static class StationManager
	{
		static readonly HashSet<mono.data.npc.NpcFuncStation_Dll> stationList;
		static readonly HashSet<int> stationRecord;

		[BlackList]
		public static bool HasStationRecord(int stationId){ return stationRecord.Contains(stationId);}

		[LuaNameSpace]
		public static void Register(int stationId){ stationRecord.Add(stationId);}

		/// <summary>
		/// Returns condition; when it is false, a non-null callback is called with false so the Lua
		/// caller hears of the failure.
		/// </summary>
		static bool assert(bool condition, XLua.LuaFunction call)
		{
			if (condition)
				return true;
			if(call!=null)call.Action (false);
			return false;
		}

		static StationManager ()
		{
			stationList =new HashSet<mono.data.npc.NpcFuncStation_Dll>();
			stationRecord  = new HashSet<int> ();
			// Removing before adding leaves a single Clear subscription.
			EntityManager.ClearCallback-= stationList.Clear;
			EntityManager.ClearCallback+= stationList.Clear;
		}


		/// <summary>
		/// An unknown entity or station reports false through the callback; a missing station also
		/// logs an error through GetStation.
		/// </summary>
		[LuaNameSpace]
		public static void UseStation(long entityId, int stationId, XLua.LuaFunction callBack)
		{
			var entity = EntityManager.Find<ai.entity.IModelEntity> (entityId);
			if (!assert(entity != null, callBack))
				return;
			var st = GetStation (stationId);
			// The Unity bool test also treats a destroyed station as missing.
			if (!assert(st, callBack))
				return;

			st.pass (entity, callBack);
		}

		/// <summary>
		/// Unlike UseStation, a missing station is not a failure: the coroutine polls find every
		/// frame until a station with that id is added, with no timeout.
		/// </summary>
		[LuaNameSpace]
		public static void EnterStation(long entityId, int stationId, XLua.LuaFunction callBack)
		{
			var entity = EntityManager.Find<ai.entity.IModelEntity> (entityId);
			if (!assert(entity!= null, callBack))
				return;
			
			CoroutineTask.StartCoroutine (enter_station (entity, stationId, callBack));
		}

		static System.Collections.IEnumerator enter_station(ai.entity.IModelEntity entiiy , int stationId, XLua.LuaFunction call)
		{
			while (true) {
				var station = find (stationId);
				if (station) {
					station.enter (entiiy, call);
					break;
				} else {
					yield return null;
				}
			}
		}
		/// <summary>
		/// Returns Vector3.zero, with a logged error, when the station is missing.
		/// </summary>
		[LuaNameSpace]
		public static Vector3 GetRandomPosition(int stationId)
		{			
			var station = GetStation (stationId);
			return station ? station.random_position() : Vector3.zero;
		}

		/// <summary>
		/// Only stations whose id was registered count, and each gives one random sample, keeping
		/// the nearest by squared distance. From the origin, samples (3,0,4) and (1,0,1) give 25
		/// and 2, so pos becomes (1,0,1). The result is true whenever any registered station was
		/// seen.
		/// </summary>
		[LuaNameSpace]
		public static bool GetNearestPoint(long entityId , out Vector3 pos)
		{
			pos = Vector3.zero;
			var entity = EntityManager.Find<ai.entity.IModelEntity> (entityId);
			if (entity == null) {
				return false;
			}
			var p0 = entity.position;
			bool f = false;
			var dis2 = float.PositiveInfinity;
			foreach (var station in stationList) {
				var id = station.stationId;
				if (!HasStationRecord(id)) {
					continue;
				}
				f = true;
				var p = station.random_position ();
				var d2 = (p-p0).sqrMagnitude;
				if (d2 < dis2) {
					dis2 = d2;
					pos = p;
				}
			}
			return f;
		}

		/// <summary>
		/// A linear scan with no logging; among stations sharing an id, the first in set order
		/// wins.
		/// </summary>
		static mono.data.npc.NpcFuncStation_Dll find(int id)
		{
			foreach (var station in stationList) {
				if (station.stationId == id) {
					return station;
				}				
			}

			return null;
		}
		[LuaNameSpace]
		public static mono.data.npc.NpcFuncStation_Dll GetStation (int id)
		{
			mono.data.npc.NpcFuncStation_Dll station = find (id);
			if (station)
				return station;
			GlobalLogger.Error (string.Format ("no station found at {0}", id));
			return null;
		}

			
		internal static void Remove(mono.data.npc.NpcFuncStation_Dll station)
		{
			stationList.Remove (station);
		}

		internal static  void Add(mono.data.npc.NpcFuncStation_Dll station)
		{
			stationList.Add (station);	
		}
	}
}


namespace game.lua
{
	[LuaNameSpace]
	[LuaCallCSharp]
	public class WorldBossCreator_Template : ITicker
	{
		/// <summary>
		/// Creators keyed by npc id: Start refuses an id already present, TryGet lets the remover
		/// find one, Tick drops its own entry, and an entity clear empties the map.
		/// </summary>
		static readonly System.Collections.Generic.Dictionary<int, WorldBossCreator_Template> bossMap =new System.Collections.Generic.Dictionary<int,  WorldBossCreator_Template>();
		readonly int _npcId;
		ai.scenetree.SceneActRunner_Normal _tree;
		mono.data.npc.NpcInstance_Dll _instance;
		mono.mono.WorldBossArea_Dll _area;
		static WorldBossCreator_Template()
		{
			EntityManager.ClearCallback += bossMap.Clear;
		}

		public static bool TryGet(int npcId, out WorldBossCreator_Template t)
		{
			return bossMap.TryGetValue (npcId, out t);
		}

		public int npcId
		{
			get{ return _npcId;}
		}
			
		public WorldBossCreator_Template(int npcId)
		{
			_npcId = npcId;
		}

		/// <summary>
		/// Returns -1 for an id already in bossMap, or a missing template instance or boss area
		/// (the last two are logged); otherwise it returns the instance id.
		/// </summary>
		public long Start()
		{
			if (bossMap.ContainsKey (_npcId)) {
				return -1;
			}

			if (!NpcInstance_Dll.TryGet (_npcId, out _instance)) {
				GlobalLogger.Error (string.Format ("no template npcinstance found for boss {0}", _npcId));
				return -1;
			}

			if (!WorldBossArea_Dll.TryGetArea (_npcId, out _area)) {
				GlobalLogger.Error (string.Format ("no area found for boss {0}", _npcId));
				return -1;
			}

			do_start ();
			return _instance.id;
		}

		/// <summary>
		/// Stops ticking and exits the running scene tree, if there is one.
		/// </summary>
		public void Abort()
		{
			game.manager.EntityManager.mainThread.Remove (this);
			if (_tree != null) {
				_tree.Exit ();
			}			
		}

		void do_start()
		{
		}

        /// <summary>
        /// Advances the tree; once it is done, or if there never was one, the creator unregisters
        /// and drops its bossMap entry.
        /// </summary>
        void ITicker.Tick(double now)
        {
			if (_tree != null) 
			{
				_tree.Tick (now);
				if (_tree.Done) 
				{
					_tree = null;					
				}
			}

			if (_tree == null) 
			{
				game.manager.EntityManager.mainThread.Remove (this);
				bossMap.Remove(_npcId);
			}
        }
		
	}

	public class WorldBossRemover_Template : ITicker
	{
		readonly int _npcId;
		ai.scenetree.SceneActRunner_Normal _tree;
		public WorldBossRemover_Template(int npcId)
		{
			_npcId = npcId;
		}

		/// <summary>
		/// Aborts any creator for the npc, then acts only on an entity with Aux_Npc data. It sets
		/// the entity inactive and either plays its BecomeInVisible scene tree on the main-thread
		/// ticker or hides it at once.
		/// </summary>
		public void Execute()
		{
			WorldBossCreator_Template bt;
			if (WorldBossCreator_Template.TryGet (_npcId, out bt)) {
				bt.Abort ();
			}

			NpcInstance_Dll instance;
			if (!NpcInstance_Dll.TryGet (_npcId, out instance)) 
			{	return;}
			ai.entity.IModelEntity entity = instance.entity;
			if (entity == null) {
				return;
			}
			var casted = entity.data as ai.entity.Aux_Npc;
			if (casted == null) {
				return;
			}


			// This is computed before the mode is overwritten, so an entity already inactive or
			// dead is hidden directly without playing the tree.
			bool same = (entity.mode==game.mono.data.ActionMode.InActivate || entity.mode == game.mono.data.ActionMode.Dead);
			entity.mode = ActionMode.InActivate;
			SourceScene scene;

			if (!same && entity.actionCollection.TryGet (ActionType.BecomeInVisible, ActionPhase.Normal, out  scene))
			{
				var root = scene.root;
				if (root != null) {
					_tree = new ai.scenetree.SceneActRunner_Normal (root);
					_tree.SetEntity (entity);
					_tree.Enter ();
					manager.EntityManager.mainThread.Add (this);
				}

			}
			else
			{                
				entity.visible = false;
			}
		}

		/// <summary>
		/// Unregisters once the tree reports Done.
		/// </summary>
		void ITicker.Tick (double now)
		{
			if (_tree != null) 
			{
				_tree.Tick (now);
				if (_tree.Done) 
				{
					_tree = null;					
				}
			}

			if (_tree == null) 
			{
				manager.EntityManager.mainThread.Remove (this);
			}		    
		}
	}
}

namespace game.lua
{
	[LuaNameSpace]
    [LuaCallCSharp]
    public static class BridgeLuaMissionManager
    {
		/// <summary>
		/// Lets Lua signal C# listeners: InvokeChange fires every action added with AddListener.
		/// </summary>
		static readonly SimpleEvent changeEvent = new SimpleEvent ();
		static LuaFunction
		has_mission, entity_has_mission, test_mission, 
		print_mission, quick_mission, get_mission_list;
		/// <summary>
		/// The cached "mission_center" table; it is reset on Lua cleanup so the next EnsureManager
		/// binds again.
		/// </summary>
		static LuaTable tb;

        static BridgeLuaMissionManager()
        {
            entry.compatible.CompatibleTools.onLuaCleanUp -= on_lua_clean_up;
            entry.compatible.CompatibleTools.onLuaCleanUp += on_lua_clean_up;
        }

		static void on_lua_clean_up()
	    {
		    tb = null;
	    }



	    /// <summary>
	    /// True when the camera follow target is a model entity that has a runtime controller.
	    /// </summary>
	    static bool isReady
		{
			get
			{
				var player = manager.SceneCenter.followTarget as game.ai.entity.IModelEntity;
				return player != null && player.runtimeController != null;
			}
		}

		[LuaNameSpace]
		public static void PauseTicker()
		{
			GameTicker.Pause ();
		}


		/// <summary>
		/// Returns false with a warning for an unknown plot, or false when the player is not ready.
		/// Otherwise it queues the plot and callback on the player.
		/// </summary>
		[LuaNameSpace]
        public static bool PlayPlot(int id, ILuaActionCallBack func)
        {
            Plot_Dll plot;
            if (!Plot_Dll.TryGet(id, out plot))
                
            {
                pure.utils.debug.GlobalLogger.Warn(string.Format("no plot found at {0}" , id.ToString()));
                return false;
            }

			var player = manager.SceneCenter.followTarget as game.ai.entity.IModelEntity;
			if (player == null || player.runtimeController == null) {
				return false;
			}
			
			// Attaches a PlotCollection the first time one is needed, so later plots queue behind
			// earlier ones.
			ai.entity.PlotCollection c = player.GetAttach<ai.entity.PlotCollection> () ?? player.Attach (new ai.entity.PlotCollection ());
			c.Enqueu (plot, func);
            return true;
        }

		[LuaNameSpace]
		public static bool StopPlot(int id)
		{
			return Plot_Dll.QuickComplete (id);
		}

	    [LuaNameSpace]
	    public static bool ProcessPlot(int id)
	    {
		    return Plot_Dll.ProcessNext(id);
	    }

        /// <summary>
        /// Always returns true; a missing prefab is only logged by the runner.
        /// </summary>
        [LuaNameSpace]
	    public static bool PlayEpisode(IEpisode src)
        {
            new Runner_Episode (src).Start ();
            return  true;
        }

	    [LuaNameSpace]
        public static bool PrintDesc (string message)
        {
            if (!isReady)
                return false;
            PanelManager.Open("MissionDescPanel_Scene", message, null);
            return true;
        }

        [LuaNameSpace]
        public static void InvokeChange()
        {
            changeEvent.Invoke();
        }

        [BlackList]
        public static void AddListener(System.Action listener)
        {
            changeEvent.AddListener(listener);
        }

        [BlackList]
        public static void RemoveListener(System.Action listener)
        {
            changeEvent.RemoveListener(listener);
        }

        [LuaNameSpace]
        public static void SetTimeScale(float scale, float duration)
        {
            new Runner_TimeScale(scale, duration).Start();
        }

		[LuaNameSpace]
		public static bool InRegion(long id, long regionId)
		{
			var entity = EntityManager.Find<game.ai.entity.IModelEntity> (id);		
			if (entity == null) {
				return false;
			}
			mono.mono.Region_Dll region;
			// Short-circuits on a missing region or area before checking range.
			return mono.mono.Region_Dll.TryGetRegionOut (regionId, out region) && region.area && region.area.InRange (entity);
		}

		[LuaNameSpace]
		public static void CallRandomEventGroup()
		{
			game.mono.data.RandomEventGroup_Dll.Execute ();
		}

	    [BlackList]
	    public static bool HasMission(int missionTypeId, int missionStatus)
	    {
		    EnsureManager();
		    // An unbound function gives false instead of calling Lua.
		    return has_mission != null && has_mission.Func<int, int, bool>(missionTypeId, missionStatus);
	    }
	    [BlackList]
	    public static bool EntityHasMission(long entityId, int missionTypeId)
	    {
		    EnsureManager();
		    return entity_has_mission != null && entity_has_mission.Func<long, int, bool>(entityId, missionTypeId);
	    }
	    [BlackList]
	    public static void TestMission(int missionTypeId)
	    {
		    if (!Application.isPlaying)
			    return;
		    EnsureManager();
		    // The play-mode guard keeps these debug calls from reaching Lua in the editor when not
		    // playing.
		    test_mission.Action(missionTypeId);
	    }

        [BlackList]
	    public static void PrintMission(int missionId)
        {
		    if (!Application.isPlaying)
			    return;
		    EnsureManager();
		    print_mission.Action(missionId);
	    }

        [BlackList]
        public static void Quick(int missionId)
        {
	        if (!Application.isPlaying)
		        return;
	        EnsureManager();
	        quick_mission.Action(missionId);
        }

        [BlackList]
        public static void GetMissionList(System.Collections.Generic.ICollection<int> ids, MissionStatus status)
        {
	        if (!Application.isPlaying)
		        return;
	        EnsureManager();
	        // Lua tables are 1-based, so entries 1 through Length are copied in order after
	        // clearing ids; a table {7, 12} yields 7, 12.
	        var targets = get_mission_list.Func<int, LuaTable>((int)status);
	        ids.Clear();
	        for (var ni = 1; ni <= targets.Length; ++ni)
	        {
		        ids.Add(targets.Get<int,int>(ni));
	        }
        }

		/// <summary>
		/// Binds only while tb is null and the table can be found; each TryGet fills one cached
		/// function.
		/// </summary>
		static void EnsureManager()
		{
			if (tb == null && LuaManager.TryGet("mission_center", out tb))
			{
				tb.TryGet("hasMission", out has_mission);
				tb.TryGet("entityHasMission", out entity_has_mission);
				tb.TryGet("testMission", out test_mission);
				tb.TryGet("printMission", out print_mission);
				tb.TryGet("quick", out quick_mission);
				tb.TryGet("getMissionList", out get_mission_list);
			}
		}
    }
}

/*
 * Static bridge between Lua and C# mission code. Members tagged LuaNameSpace let Lua start plots,
 * episodes and time-scale runs, test regions and open the mission description panel. BlackList
 * members go the other way: C# code calls functions of the Lua table "mission_center".
 * ensure_manager looks those functions up the first time a query runs and caches them in static
 * fields, so the table must already be registered with LuaManager. A shared SimpleEvent lets Lua
 * tell C# listeners that missions changed.
 */
using game.ai.entity;
using game.mono.mono;
using game.mediator;
using game.physic;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.debug;
using pure.utils.events.simple;
using UnityEngine;
using XLua;
using game.manager;

namespace pure.lua
{
    [LuaNameSpace]
    [LuaCallCSharp]
    public static class BridgeLuaMissionManager
    {
        private static LuaFunction has_mission;
        private static LuaFunction entity_has_mission;
        private static LuaFunction test_mission;
        private static LuaFunction print_mission; 
        private static LuaFunction quick_mission;
        private static LuaFunction get_mission_list; 
        private static LuaTable tb;
        /// <summary>
        /// True only when the camera follow target is a model entity whose runtimeController is
        /// set; PrintDesc refuses to open its panel otherwise.
        /// </summary>
        private static bool isReady {
            get {
                var e = (SceneCenter.followTarget as IModelEntity);
                return e != null && e.runtimeController != null;
            }
        }

        [LuaNameSpace]
        public static void PauseTicker()
        {
            GameTicker.Pause();
        }

        [LuaNameSpace]
        public static bool PlayPlot(int id, ILuaActionCallBack func)
        {
            Plot_Dll plot;
            if (!Plot_Dll.TryGet(id, out plot)) {
                GlobalLogger.Warn("no plot found at " + id);
                return false;
            }
            var e = SceneCenter.followTarget as IModelEntity;
            if (e == null || e.runtimeController == null) {
                return false;
            }
            // Reuses the entity's existing PlotCollection attachment or attaches a new one, so
            // further plots go through the same collection instead of a fresh one each call.
            var list = e.GetAttach<PlotCollection>() ?? e.Attach(new PlotCollection());
            list.Enqueu(plot, func);
            return true;
        }

        [LuaNameSpace]
        public static bool StopPlot(int id)
        {
            return Plot_Dll.QuickComplete(id);
        }

        [LuaNameSpace]
        public static bool ProcessPlot(int id)
        {
            return Plot_Dll.ProcessNext(id);
        }

        [LuaNameSpace]
        public static bool PlayEpisode(IEpisode src)
        {
            // The runner is started and not kept; true is returned even if its prefab later fails
            // to load, which Runner_Episode only logs.
            new Runner_Episode(src).Start();
            return true;
        }

        [LuaNameSpace]
        public static bool PrintDesc(string message)
        {
            if (!isReady) return false;
            PanelManager.Open("MissionDescPanel_Scene", message, null);
            return true;
        }

        /// <summary>
        /// Shared by Lua (InvokeChange) and C# (AddListener/RemoveListener); listeners run
        /// synchronously inside InvokeChange.
        /// </summary>
        static SimpleEvent changeEvent = new SimpleEvent();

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
            var e = EntityManager.Find<IModelEntity>(id);
            if (e == null) return false;
            Region_Dll region;
            // False when the region id is unknown or its area is missing (Unity's object-to-bool
            // test); the entity must also implement IMovable, or the direct cast throws.
            return Region_Dll.TryGetRegionOut(regionId, out region) && region.area && region.area.InRange((IMovable)e);
        }

        [LuaNameSpace]
        public static void CallRandomEventGroup()
        {
            game.mono.data.RandomEventGroup_Dll.Execute();
        }

        private static void ensure_manager()
        {
            // A non-null tb means lookup already ran. If "mission_center" is not loaded yet, tb
            // stays null and the lookup is retried on the next call. If the table is found but one
            // of its functions is missing, that field stays null and is not looked up again.
            if (tb != null) return;
            if (!LuaManager.TryGet("mission_center", out tb))
                return;
            tb.TryGet("hasMission", out has_mission);
            tb.TryGet("entityHasMission", out entity_has_mission);
            tb.TryGet("testMission", out test_mission);
            tb.TryGet("printMission", out print_mission);
            tb.TryGet("quick", out quick_mission);
            tb.TryGet("getMissionList", out get_mission_list);
        }

        [BlackList]
        public static bool HasMission(int missionTypeId, int missionStatus)
        {
            ensure_manager();
            // Returns false rather than calling Lua when the table or its hasMission function was
            // not found.
            return has_mission != null && has_mission.Func<int, int, bool>(missionTypeId, missionStatus);
        }

        [BlackList]
        public static bool EntityHasMission(long entityId, int missionTypeId)
        {
            ensure_manager();
            return entity_has_mission != null && entity_has_mission.Func<long, int, bool>(entityId, missionTypeId);
        }

        [BlackList]
        public static void TestMission(int missionTypeId)
        {
            // Outside play mode the call does nothing, so editor code can call these without a
            // running Lua state.
            if (!Application.isPlaying)
                return;
            ensure_manager();
            test_mission.Action(missionTypeId);
        }

        [BlackList]
        public static void PrintMission(int missionId)
        {
            if (!Application.isPlaying)
                return;
            ensure_manager();
            print_mission.Action(missionId);
        }

        [BlackList]
        public static void Quick(int missionId)
        {
            if (!Application.isPlaying)
                return;
            ensure_manager();
            quick_mission.Action(missionId);
        }

        [BlackList]
        public static void GetMissionList(System.Collections.Generic.ICollection<int> ids, MissionStatus status)
        {
            if (!Application.isPlaying)
                return;
            ensure_manager();
            // The status goes to Lua as its integer value, for example Success is 2.
            var l = get_mission_list.Func<int, LuaTable>((int)status);
            // The caller's collection is cleared first, so afterwards it holds only the ids
            // returned for this status.
            ids.Clear();
            // Lua arrays start at 1, so the loop runs from 1 through Length inclusive.
            for (var i = 1; i <= l.Length; i++) {
                ids.Add(l.Get<int, int>(i));
            }
        }
    }
}

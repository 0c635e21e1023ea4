/*
 * Tracks NPC function stations for Lua. Stations join and leave a live set through Add and Remove,
 * and Lua looks them up by id to use them, enter them or sample positions. A separate set records
 * station ids that Lua registered; only those take part in GetNearestPoint. The live set is
 * emptied whenever EntityManager clears entities, while registered ids persist. Lua callbacks
 * receive false when the entity or station is missing.
 */
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.mono.data.npc;
using pure.ticker;
using pure.utils.debug;
using pure.utils.task;
using XLua;
using game.manager;

namespace pure.lua
{
    [LuaCallCSharp]
    public static class StationManager
    {
        /// <summary>
        /// Live stations; lookup by id is a linear scan over this set.
        /// </summary>
        private static readonly HashSet<NpcFuncStation_Dll> stationList =
            new HashSet<NpcFuncStation_Dll>();

        private static readonly HashSet<int> stationRecord = new HashSet<int>();

        [BlackList]
        public static bool HasStationRecord(int stationId)
        {
            return stationRecord.Contains(stationId);
        }

        [LuaNameSpace]
        public static void Register(int stationId)
        {
            stationRecord.Add(stationId);
        }

        /// <summary>
        /// On failure the Lua callback is called with false, so the script does not wait forever;
        /// the return value tells the caller to stop.
        /// </summary>
        private static bool assert(bool condition, LuaFunction call)
        {
            if (condition) return true;
            if (call != null) call.Action(false);
            return false;
        }

        static StationManager()
        {
            // Removing before adding keeps a single Clear subscription on the shared callback.
            EntityManager.ClearCallback -= stationList.Clear;
            EntityManager.ClearCallback += stationList.Clear;
        }

        [LuaNameSpace]
        public static void UseStation(long entityId, int stationId, LuaFunction callBack)
        {
            var e = EntityManager.Find<IModelEntity>(entityId);
            if (!assert(e != null, callBack)) return;
            var station = GetStation(stationId);
            // GetStation has already logged the missing id when this fails.
            if (!assert(station, callBack)) return;
            station.pass(e, callBack);
        }

        [LuaNameSpace]
        public static void EnterStation(long entityId, int stationId, LuaFunction callBack)
        {
            var e = EntityManager.Find<IModelEntity>(entityId);
            if (!assert(e != null, callBack)) return;
            // Unlike UseStation, the station need not exist yet. The coroutine polls every frame
            // until one with this id is added, then enters it, and keeps polling as long as none
            // appears.
            CoroutineTask.StartCoroutine(enter_station(e, stationId, callBack));
        }

        private static IEnumerator enter_station(IModelEntity entiiy, int stationId, LuaFunction call)
        {
            while (true) {
                var station = find(stationId);
                if (station) {
                    station.enter(entiiy, call);
                    break;
                }
                yield return null;
            }
        }

        [LuaNameSpace]
        public static UnityEngine.Vector3 GetRandomPosition(int stationId)
        {
            var s = GetStation(stationId);
            // A missing station yields Vector3.zero after GetStation logs the error.
            return !s
                ? UnityEngine.Vector3.zero
                : s.random_position();
        }

        [LuaNameSpace]
        public static bool GetNearestPoint(long entityId, out UnityEngine.Vector3 pos)
        {
            pos = UnityEngine.Vector3.zero;
            var e = EntityManager.Find<IModelEntity>(entityId);
            if (e == null) return false;
            var p = e.position;
            var ok = false;
            // Squared distances are compared, avoiding a square root. For example, candidates 3
            // and 4 units away give 9 and 16, and the first wins. Each station contributes one
            // random point, so repeated calls can return different positions. When any registered
            // station exists, the first comparison against infinity always sets pos.
            var d = float.PositiveInfinity;
            foreach (var p2 in stationList) {
                var sid = p2.stationId;
                if (HasStationRecord(sid)) {
                    ok = true;
                    var c = p2.random_position();
                    var z = (c - p).sqrMagnitude;
                    if (z < d) {
                        d = z;
                        pos = c;
                    }
                }
            }
            return ok;
        }

        private static NpcFuncStation_Dll find(int id)
        {
            foreach (var e in stationList) {
                if (e.stationId == id) {
                    return e;
                }
            }
            return null;
        }

        [LuaNameSpace]
        public static NpcFuncStation_Dll GetStation(int id)
        {
            // Returns the first station with the id in the set's iteration order; a missing id is
            // logged and null returned.
            var s = find(id);
            if (s) return s;
            GlobalLogger.Error(string.Format("no station found at {0}", id));
            return null;
        }

        internal static void Remove(NpcFuncStation_Dll station)
        {
            stationList.Remove(station);
        }

        internal static void Add(NpcFuncStation_Dll station)
        {
            stationList.Add(station);
        }
    }
}

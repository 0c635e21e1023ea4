/*
 * Static hub for scene changes that bridges C# and Lua. ChangeScene resets readiness, lockers and
 * special mode and builds the next SceneEntity from the data and the previous entity. It also
 * completes a pending go-scene host task that targets the new place, and records that place as
 * entered. When the entity reports Loaded, the queued one-shot listeners run, Lua's onSceneLoaded
 * is called and ready turns true. Lua callbacks are read lazily from the Lua SceneManager table
 * and dropped on Lua cleanup. Control blockers are tracked too, with their modes OR-ed into
 * specialMode.
 */
using game.ai.machine.action.htask;
using game.entry.compatible;
using game.manager;
using game.mono.interfaces;
using game.ui;
using pure;
using pure.assetdb;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.utils;
using pure.utils.debug;
using pure.utils.events.simple;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using XLua;
using Object = UnityEngine.Object;

namespace game.mono.manager
{
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class SceneManager
    {
        static readonly SimpleEvent onCompleteEvent = new SimpleEvent();

        static List<IControlBlocker> prevShowTask = new List<IControlBlocker>();

        static bool s_ready;

        public static bool ready
        {
            get => s_ready;
            set
            {
                s_ready = value;
                // Readiness is mirrored into the log manager.
                LogManager.ready = value;
            }
        }

        [BlackList] public static bool allStarterFinished { get; set; }

        public static SceneSpecialMode specialMode { get; private set; }
        internal static int currentSceneId { get; private set; }

        public delegate void OnQualityLevelChange(int val);

        public static OnQualityLevelChange onQualityLevelChange;

        static int s_quality_level;

        [BlackList]
        public static int qualityLevel
        {
            get => s_quality_level;
            set
            {
                // Setting the same value raises no event, so listeners only see real changes.
                if (s_quality_level == value) return;
                s_quality_level = value;
                onQualityLevelChange?.Invoke(value);
            }
        }

        static SceneManager()
        {
            // The static constructor runs before any member access, including a subscription, so
            // no listener exists yet at this point.
            qualityLevel = QualitySettings.GetQualityLevel();
            CompatibleTools.onLuaCleanUp -= on_lua_clean;
            CompatibleTools.onLuaCleanUp += on_lua_clean;
        }

        static void on_lua_clean()
        {
            // Cleared references are fetched again by ensure_enviorment, because it refetches
            // while call_teleport is null.
            call_teleport = null;
            has_enter_scene = null;
            goto_scene = null;
            call_scene_loaded = null;
            call_scene_started = null;
        }

        [LuaNameSpace]
        public static void SetQualityLevel(int val)
        {
            qualityLevel = val;
        }

        public static SceneEntity current { get; private set; }

        static LuaFunction call_teleport;
        static LuaFunction has_enter_scene;
        static LuaFunction goto_scene;

        static LuaFunction call_scene_loaded;
        static LuaFunction call_scene_started;

        public static void Start()
        {
        }

        [LuaNameSpace]
        public static SceneEntity ChangeScene(ISceneData data)
        {
            allStarterFinished = false;
            ready = false;
            prevShowTask.Clear();
            specialMode = SceneSpecialMode.None;
            PathGuideManager.Clear();
            var prev = current;
            var next = new SceneEntity();
            next.AddListener(on_scene_inited);
            next.InitData(data, prev);
            current = next;
            currentSceneId = current.placeId;
            {
                // Only the task at the top is checked, and only when its target matches the new
                // place.
                var task = HostTaskManager.Peek<HostTask_GoScene>();
                if (task != null && task.dst == currentSceneId)
                {
                    task.Accomplish();
                    HostTaskManager.Remove(task);
                }
            }
            {
                var place = data.placeId;
                // Entering marks the place true, which also overrides a false answer cached from
                // Lua.
                if (!sceneRecord.ContainsKey(place))
                {
                    sceneRecord.Add(place, true);
                }
                else sceneRecord[place] = true;
            }
            return current;
        }

        [BlackList]
        public static void AddListener(Action listener)
        {
            onCompleteEvent.AddListener(listener);
        }

        [BlackList]
        public static void AddListener(object watcher, Action<object> action)
        {
            // The watcher is captured, so the action receives it when the event fires.
            onCompleteEvent.AddListener(() => action(watcher));
        }

        static void on_scene_inited(SceneEventType type)
        {
            if (type == SceneEventType.Loaded)
            {
                ensure_enviorment();
                onCompleteEvent.Invoke();
                // Listeners are removed after they run, so each one fires for only one load.
                onCompleteEvent.RemoveAllListeners();
                // Like the other Lua calls, this is skipped if the Lua table lacks onSceneLoaded.
                if (call_scene_loaded != null) call_scene_loaded.Action();
                ready = true;
            }
        }

        public static void CallSceneStart()
        {
            ensure_enviorment();
            if (call_scene_started != null) call_scene_started.Action();
        }

        static void ensure_enviorment()
        {
            // Refetching depends on call_teleport alone. If the table has no teleport entry, every
            // field is read again on each call.
            if (call_teleport == null && LuaManager.TryGet("SceneManager", out var t))
            {
                t.TryGet("teleport", out call_teleport);
                t.TryGet("hasEnterScene", out has_enter_scene);
                t.TryGet("gotoScene", out goto_scene);
                t.TryGet("onSceneLoaded", out call_scene_loaded);
                t.TryGet("onSceneStarted", out call_scene_started);
            }
        }

        [BlackList]
        public static void Teleport(long id)
        {
            ensure_enviorment();
            // Teleport requests are ignored once the scene is ready.
            if (ready) return;
            if (call_teleport != null) call_teleport.Action(id);
        }

        static readonly Dictionary<int, bool> sceneRecord = new Dictionary<int, bool>();

        [BlackList]
        public static bool HasEnterScene(int scene)
        {
            ensure_enviorment();
            // Lua is asked only about scenes with no record. With no Lua function the result is
            // false and nothing is cached, so a later call asks again.
            if (!sceneRecord.TryGetValue(scene, out var record))
            {
                if (has_enter_scene != null)
                {
                    record = has_enter_scene.Func<int, bool>(scene);
                    sceneRecord.Add(scene, record);
                }
            }
            return record;
        }

        [BlackList]
        public static void AddLocker(IControlBlocker task)
        {
            // Duplicate lockers are ignored. Adding or removing a locker recomputes the mode from
            // all remaining lockers.
            if (!prevShowTask.Contains(task))
            {
                prevShowTask.Add(task);
                update_special_mode();
            }
        }

        [BlackList]
        public static void RemoveLocker(IControlBlocker task)
        {
            if (prevShowTask.Remove(task))
            {
                update_special_mode();
            }
        }

        static void update_special_mode()
        {
            // Example: lockers with modes A and B give A|B; removing one leaves only the other's
            // mode.
            var mode = SceneSpecialMode.None;
            for (int i = 0; i < prevShowTask.Count; i++)
            {
                mode |= prevShowTask[i].sceneMode;
            }
            specialMode = mode;
        }

        [BlackList]
        public static void GotoScene(string place)
        {
            ensure_enviorment();
            if (goto_scene != null) goto_scene.Action(place);
        }

        public static int GetLockerCount()
        {
            return prevShowTask.Count;
        }

        [LuaNameSpace]
        public static void ClearServerControlEntities()
        {
            // Iterates over a snapshot so that disposing entities does not alter the sequence
            // being walked.
            var entities = EntityManager.everyOne.ToArray();
            foreach (var iEntity in entities)
            {
                if (!(iEntity is IComplexEntity ce)) continue;
                // Reference comparison keeps the follow target alive even if it is
                // server-controlled.
                if ((object)iEntity == (object)SceneCenter.followTarget) continue;
                if (!ce.serverControl) continue;
                ce.Dispose();
            }
        }

        [LuaNameSpace]
        public static void DisposeCurrent()
        {
            if (current == null) return;
            var job = new SceneJob_DisposeCurrent();
            job.Execute();
        }

        public static void DisposeCurrent(LuaFunction call)
        {
            if (current == null)
            {
                // The callback still runs at once when there is nothing to dispose.
                if (call != null) call.Call();
            }
            else
            {
                new SceneJob_DisposeCurrent(call).Execute();
            }
        }
    }
}

/*
 * Runs a scripted scene act ("plot") on an entity and lets other code look up plots and their
 * running runners by plotId. Play takes the SceneActRoot from action and starts play_go. play_go
 * attaches an Aux_SceneTreeRunner to the entity, waits each frame until the runner reports Done,
 * then detaches it and fires the Lua callback. While a plot with a mode other than None is
 * playing, it is registered with SceneManager as a locker. Both static maps are emptied when
 * EntityManager raises ClearCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using pure.lua;
using pure.stateMachine.interfaces;
using game.mono.manager;
using pure.refactor.attributes;
using game.mono.ai;
using XLua;
using game.ai.scenetree;

namespace game.mono.mono
{
    public abstract class Plot_Dll : MonoBehaviour, IControlBlocker
    {
        public SceneSpecialMode mode;

        public int                 plotId;

        public bool       canQuick;
        private bool      _playing;
        private ILuaActionCallBack _call;
        public bool       canProcess = true;

        public SceneActData_Dll action;

        /// <summary>
        /// Maps plotId to a live instance. With duplicate ids, the one that ran Awake last is kept.
        /// </summary>
        private static Dictionary<int, Plot_Dll> map = new Dictionary<int, Plot_Dll>();
        /// <summary>
        /// Maps plotId to the runner currently playing it. QuickComplete and ProcessNext return
        /// false when the id is absent.
        /// </summary>
        private static readonly Dictionary<int, Aux_SceneTreeRunner> runner_map = new Dictionary<int, Aux_SceneTreeRunner>(); 
        static Plot_Dll()
        {
            EntityManager.ClearCallback += clear;
        }

        public static bool TryGet(int id, out Plot_Dll plot)
        {
            return map.TryGetValue(id, out plot);
        }

        public static bool QuickComplete(int id)
        {
            Aux_SceneTreeRunner runner;
            if (runner_map.TryGetValue(id, out runner))
            {
                runner.QuickComplete();
                return true;
            }
            return false;
        }

        public static bool ProcessNext(int id)
        {
            Aux_SceneTreeRunner runner;
            if (runner_map.TryGetValue(id, out runner))
            {
                runner.ProcessNext();
                return true;
            }
            return false;
        }


        private static void clear()
        {
            map.Clear();
            runner_map.Clear();
        }

        SceneSpecialMode IControlBlocker.sceneMode
        {
            get
            {
                return mode;
            }
        }

        public void Play(IModelEntity entity)
        {
            Play(entity, null);
        }

        /// <summary>
        /// All three checks only log. The coroutine starts only when action exists and returns a
        /// non-null control.
        /// </summary>
        public void Play(IModelEntity entity, ILuaActionCallBack call)
        {
            if (_playing)
            {
                Debug.LogError(string.Format("plot {0} has is running", plotId));
            }

            if (!action)
            {
                Debug.LogError(string.Format("plot {0} has no action", plotId));
            }
            else
            {
                SceneActRoot src = action.GetControl();
                if (src == null)
                {
                    Debug.LogError(string.Format("plot {0} has no action", plotId));
                }
                else StartCoroutine(play_go(entity, src, call));
            }
        }

        public bool Done()
        {
            return !_playing;
        }

        /// <summary>
        /// _call is kept so that OnDestroy can dispose the callback if the object dies mid-play.
        /// </summary>
        private IEnumerator play_go(IComplexEntity entity, SceneActRoot src, ILuaActionCallBack call)
        {
            if (mode != SceneSpecialMode.None)
                SceneManager.AddLocker(this);
            _playing = true;
            _call = call;
            Aux_SceneTreeRunner runner = new Aux_SceneTreeRunner(src);
            runner.SetPlot(this);
            // The first runner registered under a plotId stays in the map until a finished play
            // removes that key.
            if (!runner_map.ContainsKey(plotId))
            {
                runner_map.Add(plotId, runner);
            }
            entity.Attach(runner);
            while (!runner.Done)
            {
                yield return null;
            }
            if (runner_map.ContainsKey(plotId))
            {
                runner_map.Remove(plotId);
            }
            entity.Detach(runner);
            if (mode != SceneSpecialMode.None)
            {
                SceneManager.RemoveLocker(this);
            }
            _playing = false;
            _call = null;
            // onComplete runs before Dispose, and the finally ensures Dispose still runs when
            // onComplete throws.
            if (call != null)
            {
                try
                {
                    call.onComplete();
                }
                finally
                {
                    call.Dispose();
                }
            }
        }

        /// <summary>
        /// Registration happens in Awake, so TryGet only finds plots whose GameObject has been
        /// activated at least once.
        /// </summary>
        protected void Awake()
        {
            if (map.ContainsKey(plotId))
            {
                map[plotId] = this;
            }
            else
            {
                map.Add(plotId, this);
            }
        }

        protected void OnDestroy()
        {
            // Destruction stops play_go, so its locker and callback are released here.
            if (_playing)
            {
                if (mode != SceneSpecialMode.None)
                {
                    SceneManager.RemoveLocker(this);
                }
                _playing = false;
                ILuaActionCallBack call = _call;
                _call = null;
                if (call != null)
                    call.Dispose();
            }
            // Only the instance that owns the map entry unregisters and detaches its runner, so a
            // replaced duplicate leaves the newer entry in place.
            if (map.ContainsKey(plotId) && map[plotId] == this)
            {
                map.Remove(plotId);
                Aux_SceneTreeRunner runner;
                if (runner_map.TryGetValue(plotId, out runner))
                {
                    runner.entity.Detach(runner);
                    runner_map.Remove(plotId);
                }   
            }
        }
    }
}

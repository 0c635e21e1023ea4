/*
 * Keeps the animation clips of each AnimatorOverrideController loaded on demand and puts them into
 * the controller's override slots, then unloads clips that have gone unused. Add finds or creates
 * the RuntimeController for an animator's override controller and enters the requested clip state,
 * along with any follow-up clips. Update must be called each frame: it advances pending
 * asynchronous loads, runs the unused-clip check every CHECK_INTERVAL seconds, and drops entries
 * whose controller object has been destroyed. GetClip reads a clip from the shared runtimeCache.
 * EntityManager.ClearCallback empties that cache.
 */
using System.Collections.Generic;
using game.manager;
using pure.assetdb;
using pure.physic;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;

namespace game.asset
{
    public static class AnimatorManager
    {
        /// <summary>
        /// Measured in seconds of Time.unscaledTime, the clock that RuntimeController.OnTick
        /// receives from Update.
        /// </summary>
        private const float CHECK_INTERVAL = 30f;
        /// <summary>
        /// A clip left unentered for 60 × 10 = 600 seconds is unloaded at the next check.
        /// </summary>
        private const float DEAD = 60f*10;
        
        /// <summary>
        /// Load makes RuntimeState.Enter load through an iterator that Update advances; any other
        /// value reads the clip at once.
        /// </summary>
        public static AssetLoadMethod loadMethod = AssetLoadMethod.Read;
        
        /// <summary>
        /// One entry per override controller, keyed by the controller itself. It tracks each clip
        /// state and the loads still in progress.
        /// </summary>
        private class RuntimeController
        {
            internal readonly AnimatorOverrideController controller;

            internal string name { get; }

            /// <summary>
            /// Starts at zero, so the first unload check runs once unscaledTime reaches 30.
            /// </summary>
            private float _checkTime;
            private Dictionary<int, RuntimeState> _states = new Dictionary<int, RuntimeState>();
            /// <summary>
            /// Only states whose load iterator is still running are kept here; OnTick advances them
            /// and removes each one that finishes.
            /// </summary>
            private List<RuntimeState> _loadings = new List<RuntimeState>();
            /// <summary>
            /// The state entered last; its clip fills the slot of a newly entered clip while that
            /// clip is still loading.
            /// </summary>
            private RuntimeState _previous;

            internal RuntimeController(AnimatorOverrideController c)
            {
                controller = c;
                name = c.name;
            }

            internal void OnTick(float now)
            {
                // The loop runs backwards so that RemoveAt does not skip the next element.
                for (int i = _loadings.Count - 1; i >= 0; i--)
                {
                    var it = _loadings[i];
                    if (!it.MoveNext())
                    {
                        _loadings.RemoveAt(i);
                    }
                }
                
                if (now - _checkTime < CHECK_INTERVAL)
                {
                    return;
                }

                _checkTime = now;
                foreach (var it in _states.Values)
                {
                    it.UnloadRedundant(now);
                }
            }

            /// <summary>
            /// Returns the state as the IAsyncLoader. In Read mode it is already done when
            /// returned; in Load mode the caller polls isDone and progress while OnTick advances
            /// it.
            /// </summary>
            internal IAsyncLoader Enter(IAnimClipInfo info)
            {
                var key = info.GetAnimKey();
                if (!_states.TryGetValue(key, out var state))
                {
                    state = new RuntimeState(controller, info);
                    _states.Add(key, state);
                }
                
                state.Enter();
                // The first MoveNext runs the iterator up to its first yield. It returns false
                // when the clip is already present, when Read mode was used, or when the load
                // finished at once, so only loads still pending are queued.
                if (!state.clip && state.MoveNext())
                {
                    // The override slot briefly keeps the previous clip, so the animator has a
                    // clip to play until setup_clip replaces it.
                    if (_previous != null && _previous.clip)
                    {
                        controller[state.name] = _previous.clip;
                    }
                    
                    if(!_loadings.Contains(state))
                    {
                        _loadings.Add(state);
                    }
                }

                // Follow-up clips are entered after the main clip but get no placeholder. The main
                // state still becomes _previous.
                load_extras(info.GetFollows());
                _previous = state;
                return state;
            }

            internal AnimationClip GetClip(int clip)
            {
                return _states.TryGetValue(clip, out var state) ? state.clip : null;
            }

            private void load_extras(IList<AssetPtr> extras)
            {
                if (extras == null || extras.Count == 0)
                    return;
                for (var i = 0; i < extras.Count; i++)
                {
                    var item = extras[i];
                    var name = FileTools.GetFileName(item.file);
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    // Extras are keyed by the hash of their file name. GetClip therefore finds
                    // them by that hash.
                    var key = NavDll.AnimHash(name);
                    // An extra that already has a state is left as it is. Its last-use time is not
                    // refreshed here.
                    if (!_states.TryGetValue(key, out var state))
                    {
                        state = new RuntimeState(controller, item, name);
                        _states.Add(key, state);
                        state.Enter();
                        if (!state.clip && state.MoveNext())
                        {
                            if (!_loadings.Contains(state))
                            {
                                _loadings.Add(state);
                            }
                        }
                    }
                }
            }

            internal void Dispose()
            {
                _states.Clear();
            }
        }

        /// <summary>
        /// Static field initializers run before this body, so runtimeCache already exists. Removing
        /// the handler first keeps it from being subscribed twice.
        /// </summary>
        static AnimatorManager()
        {
            EntityManager.ClearCallback -= runtimeCache.Clear;
            EntityManager.ClearCallback += runtimeCache.Clear;
        }
    
        private class RuntimeState : IAsyncLoader
        {
            private const AssetType ASSET_TYPE = AssetType.Animation;
        
            public float progress { get; private set; }
            
            internal AnimationClip clip { get; private set; }
            private float _prevUseTime;

            private readonly AnimatorOverrideController _controller;
            internal string name { get; }
            private readonly string _file;
            private System.Collections.IEnumerator _process;

            /// <summary>
            /// An entry counts as done after a read, or after its load iterator finishes. It counts
            /// as failed whenever no clip is set, including before the load completes.
            /// </summary>
            bool IAsyncLoader.isDone => _done;
            bool IAsyncLoader.error => !clip;
            string IAsyncLoader.errmsg => $"{_file} load fail";

            private Asset_Animation _asset;
            private bool _done;

            private void ensure_asset()
            {
                _asset = AssetDB.instance.SelectOne<Asset_Animation>(ASSET_TYPE, _file);
            }
        
            internal RuntimeState(AnimatorOverrideController ctrl, IAnimClipInfo info)
            {
                _controller = ctrl;
                name = info.GetClipName();
                _file = info.GetFile();
                ensure_asset();
            }

            internal RuntimeState(AnimatorOverrideController ctrl, AssetPtr asset, string clipName)
            {
                _controller = ctrl;
                _file = asset.file;
                name = clipName;
            
                ensure_asset();
            }
        
            /// <summary>
            /// Returns true while the load iterator still has steps left. When it runs out, the
            /// iterator is dropped and _done is set.
            /// </summary>
            internal bool MoveNext()
            {
                if (_process != null && !_process.MoveNext())
                {
                    _process = null;
                    _done = true;
                }
            
                return _process != null;
            }

            /// <summary>
            /// Entering refreshes the last-use time even when the clip is already loaded; that time
            /// is what keeps UnloadRedundant from freeing it.
            /// </summary>
            internal void Enter()
            {
                _prevUseTime = Time.unscaledTime;
                //如果clip有了就行了
                if (clip) return;
                
                if (_process != null) return;
                // The Load method loads asynchronously. Every other method reads the clip
                // at once through the asset.
                if (loadMethod == AssetLoadMethod.Load)
                {
                    load();
                }
                else
                {
                    read();
                }
            }

            private void read()
            {
                //这里只实现从bundle中读取，所以忽略nobundle中的加载方式
                read_asset_manager();
            }

            /// <summary>
            /// _done is set even when no asset record was found. The entry then reports done, with
            /// error true.
            /// </summary>
            private void read_asset_manager()
            {
                _done = true;
                if (_asset == null) return;
            
                setup_clip(_asset.Read(AssetLife.SceneLife));
            }

            private void load()
            {
                _process = load_asset_manager();
            }

            private System.Collections.IEnumerator load_asset_manager()
            {
                if(_asset == null) yield break;;
                
                var loader = _asset.Load(AssetLife.SceneLife);
                // progress mirrors the loader's progress once per frame. setup_clip runs only
                // after the loader reports done.
                while (!loader.isDone)
                {
                    progress = loader.progress;
                    yield return null;
                }

                setup_clip(loader.asset);
            }

            /// <summary>
            /// The clip is written into the override slot under the state's name. A null clip here
            /// clears that slot.
            /// </summary>
            private void setup_clip(AnimationClip c)
            {
                clip = c;
                _prevUseTime = Time.unscaledTime;
                if (_controller)
                {
                    _controller[name] = clip;
                }
            }

            /// <summary>
            /// Skips entries that are still loading, have no asset or have no clip. The asset is
            /// destroyed only after DEAD seconds without Enter, so a later Enter loads it again
            /// from scratch.
            /// </summary>
            internal void UnloadRedundant(float now)
            {
                if (_process != null || _asset == null)
                    return;
                
                if (!clip)
                {
                    return;
                }

                if (now - _prevUseTime < DEAD)
                {
                    return;
                }

                if (_controller)
                {
                    _controller[name] = null;
                }
                _asset.DestroyImmediate();
                clip = null;
                progress = 0;
                _done = false;
            }
        }

        /// <summary>
        /// Keyed by the controller object itself. Each animator that shares an override controller
        /// also shares its clip states.
        /// </summary>
        private static Dictionary<AnimatorOverrideController, RuntimeController> runtimeCache =
            new Dictionary<AnimatorOverrideController, RuntimeController>();
    
        public static AnimationClip GetClip(AnimatorOverrideController ctrl, int name)
        {
            return runtimeCache.TryGetValue(ctrl, out var r) ? r.GetClip(name) : null;
        }

        /// <summary>
        /// Removal is deferred until the loop ends, because a Dictionary cannot change while it is
        /// enumerated. A controller tests false once its Unity object is destroyed.
        /// </summary>
        public static void Update()
        {
            float now = Time.unscaledTime;
            using (var removeVO = default(RecycleListVO<RuntimeController>))
            {
                var removeList = removeVO.list;
                foreach (var kv in runtimeCache)
                {
                    
                    var r = kv.Value;
                    if (r.controller)
                    {
                        r.OnTick(now);
                    }
                    else
                    {
                        r.Dispose();
                        removeList.Add(r);
                    }
                }
                
                for (var i = 0; i < removeList.Count; i++)
                {
                    runtimeCache.Remove(removeList[i].controller);
                }
            }
        }

        /// <summary>
        /// Returns null and logs an error when the animator's controller is not an
        /// AnimatorOverrideController.
        /// </summary>
        public static IAsyncLoader Add(Animator animator, IAnimClipInfo info)
        {
            var ctrl = animator.runtimeAnimatorController as AnimatorOverrideController;
            if (!ctrl || (Object) ctrl == null)
            {
                var ctrlName = animator.runtimeAnimatorController ? animator.runtimeAnimatorController.name : "Null";
                var err = $"{animator.name}.controller {ctrlName} is not AnimatorOverrideController";
                GlobalLogger.Error(err);
                return null;
            }
            
            if (!runtimeCache.TryGetValue(ctrl, out var runtime))
            {
                runtime = new RuntimeController(ctrl);
                runtimeCache.Add(ctrl, runtime);
            }
            return runtime.Enter(info);
        }
    }
}

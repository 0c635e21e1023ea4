/*
 * Scene act node that leaves timed effect prefabs along the host's path. Each time interval has
 * passed and the host has moved at least distance from the last spawn point, it spawns one, up to
 * loops times, or without limit when loops is -1. Each spawn is a Runner on the main-thread
 * ticker: it loads the prefab asynchronously, takes an instance from the pool, sets it at the
 * host's position and yaw, plays any FxBulletPrefab_Dll on it, and returns the instance to the
 * pool once duration seconds of unscaled time have passed. The node succeeds in Quick mode, or on
 * the first due update after the loop count is used up.
 */
using game.ai.entity;
using game.manager;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using pure.utils.mathTools;
namespace game.ai.scenetree
{
    public sealed class SceneAct_PlayBullet : SceneActBase
    {
        public string prefab;
        public float interval;
        public float duration;
        public int loops;
        public float distance;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            else context.status = CompStatus.RUNING;
        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            // Quick mode is checked first, so a Quick update completes the node without spawning.
            if (context.status == CompStatus.RUNING && input.mode == ProcessMode.Quick)
            {
                context.status = CompStatus.COMPLETE;
            }
            else if (context.status == CompStatus.RUNING && input.now > context.dueTime)
            {
                play_fx(input, context);
            }
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }

        private void play_fx(SceneInput input, Context ctx)
        {
            // Example: with loops 2, two spawns happen, and the next due update finds currentLoop
            // equal to loops and completes the node.
            if (ctx.currentLoop < loops || loops == -1)
            {
                var entity = input.host;
                // A skipped spawn advances neither dueTime nor currentLoop, so the check repeats
                // on every update. Example: distance 3 compares against 9, so a move of 2 units (4
                // squared) is skipped. firePosition starts at zero, so the first spawn measures
                // from the world origin. A distance of 0 never skips.
                if ((entity.position - ctx.firePosition).sqrMagnitude < distance.Sqr())
                {
                    return;
                }
                ctx.firePosition = entity.position;
                ctx.currentLoop++;
                ctx.dueTime = input.now + interval;
                new Runner(prefab, entity.position, entity.orientation, duration)
                .SetSourceKey(input.root.treeSourceKey)
                .Start();
                ctx.status = CompStatus.RUNING;
            }
            else
            {
                ctx.status = CompStatus.COMPLETE;
            }
        }
        private class Runner : ITicker
        {
            private readonly string _asset;
            private readonly float _due;
            private string _sourceKey;
            private GameObject _instance;
            private Vector3 _position;
            private Vector3 _euler;
            internal Runner(string asset, Vector3 pos, float orient, float duration)
            {
                _asset = asset;
                _position = pos;
                _euler = new Vector3(0, orient, 0);
                // The due time starts counting when the Runner is built, so loading time uses up
                // part of duration. Example: a 2 s duration with a 0.5 s load shows the effect for
                // about 1.5 s.
                _due = SystemTime.unityUnScaleTime + duration;
            }
            internal Runner SetSourceKey(string val)
            {
                _sourceKey = val;
                return this;
            }
            internal void Start()
            {
                EntityManager.mainThread.Add(this);
                _process = load_process();
            }
            private System.Collections.IEnumerator load_process()
            {
                var loader = new PrefabLoader();
                // The loader's enumerator is advanced inside this coroutine, one step per ticker
                // tick.
                var e = loader.Load(_asset, AssetLife.Scene);/*preload once*/
                while (e.MoveNext())
                {
                    yield return null;
                }
                // A missing prefab logs the act's source key and ends the coroutine. Tick still
                // removes the Runner at its due time, with no instance to return.
                if (!loader.prefab)
                {
                    var err = $"{_sourceKey}. prefab {_asset} lost";
                    GlobalLogger.Error(err);
                    yield break;
                }
                var go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
                GameObjectUtils.SetActive(go, true);
                go.transform.position = _position;
                go.transform.eulerAngles = _euler;
                var fx = go.GetComponent<FxBulletPrefab_Dll>();
                if (fx) fx.Play();
                _instance = go;
            }

            private System.Collections.IEnumerator _process;
            void ITicker.Tick(double now)
            {
                /*异步加载根本没有完成,直接return*/
                if (_process != null && !_process.MoveNext())
                {
                    _process = null;
                }
                if (_process != null) return;
                // After the due time the Runner takes itself off the ticker. The instance goes
                // back to the pool only if it was created and still exists by Unity's check.
                if (SystemTime.unityUnScaleTime > _due)
                {
                    EntityManager.mainThread.Remove(this);
                    if (_instance)
                    {
                        GameObjectPool.Back(_instance);
                    }
                }
            }
        }
        private class Context : BTContext
        {
            internal int currentLoop;
            internal double dueTime;
            internal Vector3 firePosition;
            /// <summary>
            /// Resets only the loop state. Runners that were already spawned are independent and
            /// run on to their own due time.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                currentLoop = 0;
                dueTime = 0;
                firePosition = Vector3.zero;
            }
        }
    }
}

/*
 * Preloads the animations used by a scene act tree. The tree is walked to collect an int key from
 * each animation node, and every AnimPreloader_Dll under the entity is asked to load each key.
 * Load wraps this in a coroutine registered on the main-thread ticker. Tick then steps it each
 * tick until every returned loader reports done, sets isDone and unregisters. Read issues the same
 * requests synchronously without waiting for them.
 */
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.scenetree;
using game.manager;
using game.mono.animator.cliploader;
using pure.assetdb;
using pure.behavior;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public class SceneActPreloader : ITicker
    {
        private IEnumerator _process;
        private IModelEntity _entity;
        private SceneActRoot _root;

        public bool isDone { get; private set; }

        public SceneActPreloader(IModelEntity entity, SceneActRoot root)
        {
            _root = root;
            _entity = entity;
        }

        public SceneActPreloader Load()
        {
            _process = preload();
            EntityManager.mainThread.Add(this);
            return this;
        }

        public void Read()
        {
            var pres = _entity.GetComponentsInChildren<AnimPreloader_Dll>();
            if (pres.Count == 0) return;
            // Pooled set and list, returned to their pools when the method's scope ends.
            using var animlock = default(RecycleSetVO<int>);
            using var loaderlock = default(RecycleListVO<IAsyncLoader>);
            var anims = animlock.hashSet;
            _root.Foreach(iter_tree, anims, true);
            if (anims.Count == 0)
            {
                return;
            }

            var loaders = loaderlock.list;
            for (var i = 0; i < pres.Count; i++)
            {
                var pre = pres[i];
                foreach (var key in anims)
                {
                    var loader = pre.Preload(key);
                    if (loader != null)
                    {
                        loaders.Add(loader);
                    }
                }
            }
        }

        /// <summary>
        /// Nodes with no actionType contribute their anim key, and action nodes with a Trigger
        /// parameter contribute paramName. All other nodes add nothing, and the set merges keys
        /// shared by several nodes.
        /// </summary>
        private static void iter_tree(BehaviorTree<SceneInput, SceneOutput> node,
            ICollection<int> set)
        {
            if (!(node is SceneAct_Animation anim)) return;
            if (anim.actionType == default)
            {
                set.Add(anim.anim);
            }
            else if (anim.paramType == AnimatorControllerParameterType.Trigger)
            {
                set.Add(anim.paramName);
            }
        }


        private IEnumerator preload()
        {
            var c = _entity.GetComponentsInChildren<AnimPreloader_Dll>();
            if (c.Count == 0) yield break;
            // Declared inside the iterator, so the pooled collections stay alive across yields and
            // are returned when the coroutine finishes.
            using var animlock = default(RecycleSetVO<int>);
            using var loaderlock = default(RecycleListVO<IAsyncLoader>);
            var anims = animlock.hashSet;
            _root.Foreach(iter_tree, anims, true);
            if (anims.Count == 0)
            {
                // With no preloaders or no keys the coroutine ends on its first step, so isDone is
                // set on the first Tick.
                yield break;
            }

            var loaders = loaderlock.list;
            for (var i = 0; i < c.Count; i++)
            {
                var pre = c[i];
                foreach (var key in anims)
                {
                    var loader = pre.Preload(key);
                    if (loader != null)
                    {
                        loaders.Add(loader);
                    }
                }
            }


            // Polls the loaders once per tick; if every Preload call returned null the list is
            // empty and the loop exits at once.
            while (true)
            {
                bool all = true;
                for (var i = 0; i < loaders.Count; i++)
                {
                    if (!loaders[i].isDone)
                    {
                        all = false;
                        break;
                    }
                }

                if (all)
                {
                    break;
                }


                yield return null;
            }
        }

        /// <summary>
        /// Does nothing until Load has created the coroutine.
        /// </summary>
        public void Tick(double now)
        {
            if (_process != null && !_process.MoveNext())
            {
                isDone = true;
                EntityManager.mainThread.Remove(this);
            }
        }
    }
}

/*
 * Gathers the animation keys used by an attack's fire-fx trees and asks each AnimPreloader_Dll
 * under the entity to preload them. A static set of source files makes each tree get scanned only
 * once until EntityManager raises ClearCallback. Read scans and issues the requests synchronously.
 * Load instead registers this object on EntityManager.mainThread, whose Tick drives the preload
 * coroutine until every returned loader reports isDone. After that it unregisters itself and sets
 * isDone, which the caller polls.
 */
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.action;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.machine.vo;
using game.asset;
using game.manager;
using game.mono.animator.cliploader;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.animation;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.runner
{
    
    public class AttackPreloader: ITicker
    {
        /// <summary>
        /// Holds fxRoot.sourceFile values. A source is marked before its tree is walked. If the
        /// entity has no AnimPreloader_Dll, both routes return before marking anything.
        /// </summary>
        static HashSet<string> preloadedSkill;
        static AttackPreloader()
        {
            preloadedSkill = new HashSet<string>();
            // Clearing on ClearCallback lets the same skills be scanned again after the entity
            // manager resets.
            EntityManager.ClearCallback += preloadedSkill.Clear;
        }

        IModelEntity _entity;
        AttackVO _vo;
        /// <summary>
        /// Read sets this right after issuing the requests, and Tick sets it once the coroutine
        /// ends.
        /// </summary>
        public bool isDone { get; private set; }

        public AttackPreloader(IModelEntity entity, AttackVO vo)
        {
            _entity = entity;
            _vo = vo;
        }

        /// <summary>
        /// _process is assigned before the ticker is registered, so the first Tick already finds
        /// the coroutine.
        /// </summary>
        public AttackPreloader Load()
        {
            _process = preload();
            EntityManager.mainThread.Add(this);
            return this;
        }

        /// <summary>
        /// Does not wait for the loaders to finish. When the entity has no AnimPreloader_Dll, it
        /// returns with isDone still false.
        /// </summary>
        public void Read()
        {
            // The pooled set and list are handed back when their using blocks exit, including on
            // the early return.
            using (var animlock = new RecycleSetVO<int>())
            {
                using (var loaderlock = new RecycleListVO<IAsyncLoader>())
                {
                    var anims = animlock.hashSet;
                    var loaders = loaderlock.list;
                    var animSet = _entity.GetComponentsInChildren<AnimPreloader_Dll>();
                    if (animSet.Count == 0)
                    {
                        return;
                    }
                    var fxlist = _vo.fxlist;
                    for (var i = 0; i < fxlist.Count; ++i)
                    {
                        var fxRoot = fxlist[i];
                        if (preloadedSkill.Contains(fxRoot.sourceFile)) continue;
                        preloadedSkill.Add(fxRoot.sourceFile);
                        // Walks the tree with iter_tree as the visitor and the shared key set as
                        // its state, so duplicate keys across trees collapse.
                        fxRoot.Foreach<HashSet<int>>(iter_tree, anims);
                    }

                    for (int i = 0; i < animSet.Count; i++)
                    {
                        var s = animSet[i];
                        // Every collected key is offered to every preloader. A null return means
                        // that preloader has nothing to load for the key.
                        foreach (var key in anims)
                        {
                            var a = s.Preload(key);
                            if (a == null) continue;
                            loaders.Add(a);
                        }
                    }

                    isDone = true;
                }
            }
        }

        /// <summary>
        /// Keeps only animation actions aimed at the entity itself. A Play action contributes anim.
        /// Any other action contributes paramName, but only when its parameter is a Trigger.
        /// </summary>
        static void iter_tree(BehaviorTree<FireFxInput, FireFxOutput> node, ICollection<int> anims)
        {
            if (!(node is FireFxAct_Animation)) return;
            var n = (FireFxAct_Animation) node;
            if (n.animTarget != AnimatorTarget.Self) return;
            if (n.actionType == AnimatorActionType.Play)
            {
                anims.Add(n.anim);
                return;
            }

            if (n.paramType == AnimatorControllerParameterType.Trigger)
            {
                anims.Add(n.paramName);
            }
        }

        IEnumerator _process;

        /// <summary>
        /// Does the same scan as Read, but then yields once per tick until the loaders finish.
        /// </summary>
        IEnumerator preload()
        {
            using (var animlock = new RecycleSetVO<int>())
            {
                using (var loaderlock = new RecycleListVO<IAsyncLoader>())
                {
                    var anims = animlock.hashSet;
                    var loaders = loaderlock.list;
                    var set = _entity.GetComponentsInChildren<AnimPreloader_Dll>();
                    // Ending here makes the next MoveNext return false, so Tick marks the
                    // preloader done without loading anything.
                    if (set.Count == 0) yield break;
                    var fxlist = _vo.fxlist;
                    for (var i = 0; i < fxlist.Count; ++i)
                    {
                        var fx = fxlist[i];
                        if (preloadedSkill.Contains(fx.sourceFile)) continue;
                        preloadedSkill.Add(fx.sourceFile);
                        fx.Foreach<HashSet<int>>(iter_tree, anims);
                    }

                    for (int i = 0; i < set.Count; i++)
                    {
                        var s = set[i];
                        foreach (var key in anims)
                        {
                            var a = s.Preload(key);
                            if (a == null) continue;
                            loaders.Add(a);
                        }
                    }

                    // Stops at the first unfinished loader and waits a tick. An empty loader list
                    // ends on the first pass.
                    while (true)
                    {
                        var all = true;
                        for (int i = 0; i < loaders.Count; ++i)
                        {
                            if (loaders[i].isDone) continue;
                            all = false;
                            break;
                        }

                        if (all) break;
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Finishing the enumerator also runs its using blocks, so the pooled set and list are
        /// returned before isDone becomes true.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_process == null) return;
            if (_process.MoveNext()) return;
            _process = null;
            EntityManager.mainThread.Remove(this);
            isDone = true;
        }
    }
}

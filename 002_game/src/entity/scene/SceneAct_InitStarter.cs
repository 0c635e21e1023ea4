/*
 * Runs the start-up work of a freshly loaded scene over several frames. It waits for the scene
 * root, pre-instantiates pooled prefabs, waits for the follow target and camera controller when
 * canvas layers are involved, calls OnSceneStart on each awaker, and then starts the starter's
 * actions. SceneAct_InitStarter drives this as a behaviour-tree action. It reports progress into a
 * named slot of the scene's load data and records the content flags it ran on the entity, so later
 * runs skip them. StartPreloadInitializer is a standalone coroutine doing the same steps for a
 * given flag set. It exposes its own progress value and keeps no per-entity record.
 */
using pure.assetdb;
using pure.lua;
using XLua;
using pure.stateMachine.core;
using pure.utils.task;
using pure.utils.task.interfaces;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using game.mediator;
using game.mediator.bar;
using game.manager;
using game.mono.interfaces;
using game.mono.manager;
using game.mono.mono;
using System.Collections.Generic;
using pure.scene;
using pure.utils.memory;
using pure.utils.debug;

namespace game.entity.scene
{
    public class SceneAct_InitStarter : CpxAction
    {
        /// <summary>
        /// Flags of the start-up work this action may do; flags already recorded in the entity's
        /// startedContent are skipped.
        /// </summary>
        public SceneStartContent content;
        /// <summary>
        /// Name of the load-data slot this action writes progress to; AddSlot returns the existing
        /// slot if another action already used the name.
        /// </summary>
        public string progressSlot;
        /// <summary>
        /// How many pooled prefabs are handled between yields; see the counter trace in process.
        /// </summary>
        public int initPoolStep;
        /// <summary>
        /// How many awakers are handled between yields in the awake phase.
        /// </summary>
        public int initNpcStep;
        /// <summary>
        /// Union of every start-up flag; once an entity's startedContent equals it, the global
        /// allStarterFinished flag is raised.
        /// </summary>
        private const SceneStartContent ALL=
            SceneStartContent.AwakeMono |
            SceneStartContent.Pooling   |
            SceneStartContent.Layer     |
            SceneStartContent.Npc       |
            SceneStartContent.Action    ;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_InitStarter OnStart :" + content);

            var c = base.GetContext<RpxProgress>(input);

            // OnUpdate steps the coroutine through RpxProgress, one MoveNext per tick, and returns
            // its result as the action's status.
            c.Start(process(input));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<RpxProgress>(input);
            return context.MoveNext();
        }


        private IEnumerator process(CpxInput input)
        {
            #region init
            var scene = input.GetEntity<SceneEntity>();
            var ld = scene.loadData;

            var slot = ld.AddSlot(progressSlot);

            GlobalLogger.Log("start wait root");
            // Right after loading the root may not exist yet; the bar is still refreshed each
            // frame while waiting.
            while (!SceneCenter.root)
            {
                ld.Update();
                yield return null;
            }


            GlobalLogger.Log("start wait done");
            var starter = SceneCenter.root.GetComponent<SceneStarter_Dll>();



            bool requireCamera = false;
            bool requireHost = false;
            List<IAwaker> list = new List<IAwaker>();
            int total = 0;
            // total counts every pooled prefab plus every awaker collected below, and is the
            // denominator for slot progress; e.g. 10 prefabs and 30 awakers give 40.
            if (is_valid(scene, SceneStartContent.Pooling))
            {
                total += starter.pooling.Length;
            }

            if (is_valid(scene, SceneStartContent.AwakeMono))
            {
                list.AddRange(starter.awakeList);
            }

            if (is_valid(scene, SceneStartContent.Npc))
            {
                list.AddRange(starter.npcs);
            }

            // Canvases need both the follow target and the camera controller, and both are waited
            // for before any awaker runs.
            if (is_valid(scene, SceneStartContent.Layer))
            {
                list.AddRange(starter.canvasList);
                requireCamera = true;
                requireHost = true;
            }

            total += list.Count;

            // existCount counts items since the last yield and is shared by the pooling and awake
            // loops, so a partial count from pooling carries into the awake phase.
            int existCount = 0;
            int done = 0;
            #endregion
            //pool
            if (is_valid(scene, SceneStartContent.Pooling))
            {
                var step = initPoolStep;
                var pooling = starter.pooling;
                // Pre-instantiate count is clamped to 1..3: poolSize 0 gives 1 and poolSize 5
                // gives 3.
                var size = Math.Max(1, Math.Min(3, starter.poolSize));
                for (int i = 0; i < pooling.Length; i++)
                {
                    done++;
                    // Missing entries are logged with their index but still count towards done, so
                    // progress still reaches the total.
                    if (pooling[i])
                    {
                        GameObjectPool.PreInstantiate(pooling[i], LifeMode.SceneLife, size);
                    }
                    else
                    {
                        GlobalLogger.Error(string.Format("{0} pooling list lost at {1}", starter.name, i));
                    }

                    // Post-increment compare: with step 20 the yield comes when existCount is 21
                    // before incrementing. That is once every 22 items, after which the counter
                    // restarts.
                    if (existCount++ > step)
                    {
                        existCount = 0;
                        slot.progress = (float)(done) / total;
                        ld.Update();
                        yield return null;
                    }
                }
            }




            #region 初始化流程
            // Progress is published once after pooling, even when the loop never yielded.
            slot.progress = (float)(done) / total;
            ld.Update();




            if (requireHost)
            {
                GlobalLogger.Log("start wait follower");
                while (SceneCenter.followTarget == null)
                {
                    yield return null;
                }
                GlobalLogger.Log("start wait follower done");
            }

            if (requireCamera)
            {
                GlobalLogger.Log("start wait camCtrl");
                while (SceneCenter.camCtrl == null)
                {
                    yield return null;
                }
                GlobalLogger.Log("start wait camCtrl done");
                // Runs only after followTarget has been waited for, since requireCamera is always
                // set together with requireHost.
                SceneCenter.camCtrl.MoveTo(SceneCenter.followTarget);
            }
            #endregion




            //awake
            {
                var step = initNpcStep;
                // Awakers run in the order they were added: awakeList, then npcs, then canvasList.
                for (int i = 0; i < list.Count; i++)
                {
                    var awake = list[i];
                    if (awake == null)
                    {
                        GlobalLogger.Error(string.Format("{0} awake object lost at {1}", starter.name, i));
                    }
                    else
                    {
                        awake.OnSceneStart();
                    }

                    done++;
                    if (existCount++ > step)
                    {
                        existCount = 0;
                        slot.progress = (float)(done) / total;
                        ld.Update();
                        yield return null;
                    }
                }
            }

            // One more frame passes with the slot full before the actions start.
            slot.progress = 1;
            ld.Update();
            yield return null;
            if (is_valid(scene, SceneStartContent.Action))
            {
                starter.StartAction();
            }
            // Recorded at the very end, so is_valid treats these flags as done on any later run
            // for this entity.
            scene.startedContent |= content;

            if (scene.startedContent == ALL ){

                game.mono.manager.SceneManager.allStarterFinished = true;
            }
        }

        /// <summary>
        /// True when this action requests the flag and the entity has not yet recorded it; e.g.
        /// content Pooling|Npc with Pooling already started leaves only Npc valid.
        /// </summary>
        private bool is_valid(SceneEntity scene,SceneStartContent c)
        {
            return (this.content & c)!=0 && (scene.startedContent & c)==0;
        }
    }

    public class StartPreloadInitializer
    {
        /// <summary>
        /// Items handled between yields; because of the post-increment compare, a yield comes every
        /// step + 2 items.
        /// </summary>
        public int step = 20;
        public float progress { get; private set; }
        /// <summary>
        /// The caller must drive the enumerator; progress is count over total after each batch and
        /// again at the end.
        /// </summary>
        public IEnumerator Start(SceneStartContent content)
        {
            progress = 0;

            while (!SceneCenter.root)
            {
                yield return null;
            }

            var starter = SceneCenter.root.GetComponent<SceneStarter_Dll>();

            bool requireCamera = false;
            bool requireHost = false;
            List<IAwaker> list = new List<IAwaker>();
            int total = 0;
            if ((content & SceneStartContent.Pooling) != 0)
            {
                total += starter.pooling.Length;
            }

            if ((content & SceneStartContent.AwakeMono) != 0)
            {
                list.AddRange(starter.awakeList);
            }

            // NPCs here also make the coroutine wait for the follow target.
            if ((content & SceneStartContent.Npc) != 0)
            {
                requireHost = true;
                list.AddRange(starter.npcs);
            }

            if ((content & SceneStartContent.Layer) != 0)
            {
                list.AddRange(starter.canvasList);

                requireCamera = true;
                requireHost = true;
            }

            total += list.Count;

            int pc = 0;
            int count = 0;
            if ((content & SceneStartContent.Pooling) != 0)
            {
                var pooling = starter.pooling;
                var size = Math.Max(1, Math.Min(3, starter.poolSize));
                for (int i = 0; i < pooling.Length; i++)
                {
                    count++;
                    if (pooling[i])
                    {
                        GameObjectPool.PreInstantiate(pooling[i], LifeMode.SceneLife, size);
                    }
                    else
                    {
                        GlobalLogger.Error(string.Format("{0} pooling list lost at {1}", starter.name, i));
                    }
                    if (pc++ > step)
                    {
                        pc = 0;
                        progress = (float)(count) / total;
                        yield return null;
                    }
                }
            }

            if (requireHost)
            {
                while (SceneCenter.followTarget == null)
                {
                    yield return null;
                }
            }

            if (requireCamera)
            {
                while (SceneCenter.camCtrl == null)
                {
                    yield return null;
                }
                SceneCenter.camCtrl.MoveTo(SceneCenter.followTarget);
            }




            //awake
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var awake = list[i];
                    if (awake == null)
                    {
                        GlobalLogger.Error(string.Format("{0} awake object lost at {1}", starter.name, i));
                    }
                    else
                    {
                        awake.OnSceneStart();
                    }

                    count++;
                    if (pc++ > step)
                    {
                        pc = 0;
                        progress = (float)(count) / total;
                        yield return null;
                    }
                }
            }

            // Every item has been counted by now, so this publishes count equal to total.
            progress = (float)(count) / total;
            yield return null;
            // Actions start one frame after the final progress is published.
            if ((content & SceneStartContent.Action) != 0)
            {
                starter.StartAction();
            }
        }
    }
}

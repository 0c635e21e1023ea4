/*
 * Points every Lighten_Dll effect under a bullet's rendered models at the position the bullet had
 * when this action started. The action attaches a one-shot auxiliary and completes at once. The
 * auxiliary registers with the main-thread ticker on Enter. On each tick it looks for
 * BulletRenderer attachments whose GameObject exists, writes the stored end position into their
 * Lighten_Dll components, and detaches itself once at least one model was found. Exit sets a flag
 * and unregisters it from the ticker.
 */
using game.ai.firefx.bullet.auxiliary;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
using game.manager;
using game.mono.fx;
using pure.behavior;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using System.Collections.Generic;
using UnityEngine;

namespace game.ai.firefx.bullet
{
    public sealed class BulletAct_StartLighten: BulletAction
    {
        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            DefaultContext ctx = GetContext<DefaultContext>(input);

            IBullet b = input.bullet;
            bullet_light_endposition instance = b.Attach(new bullet_light_endposition());

            // The position is captured now, so later movement of the bullet does not change the
            // end point written to the effects.
            instance.position = b.position;

            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            return BehaviorStatus.Success;
        }

        #region 附加

        private class bullet_light_endposition: IAuxGlobalTick
        {
            /// <summary>
            /// Set by Exit. Tick also checks it so that an auxiliary still being ticked after exit
            /// unregisters again.
            /// </summary>
            private bool _exit;

            private IBullet _bullet;

            internal Vector3 position;

            void IAuxiliary.SetEntity(IEntity entity)
            {
                _bullet = (IBullet) entity;
            }

            void IAuxiliary.Enter()
            {
                EntityManager.mainThread.Add(this);
            }

            private void try_get_light()
            {
                // Both lists are scoped by using blocks, so they are disposed when the search ends
                // on every path, including after Detach.
                using (RecycleListVO<BulletRenderer> bulletRenderers = new RecycleListVO<BulletRenderer>())
                {
                    using (RecycleListVO<Lighten_Dll> dll = new RecycleListVO<Lighten_Dll>())
                    {
                        bool match = false;

                        IBullet bullet = _bullet;
                        List<BulletRenderer> renders = bulletRenderers.list;
                        bullet.GetAttachs(renders);
                        List<Lighten_Dll> dlls = dll.list;
                        //模型创建，绑定资源是异步的，所以第一次的BulletRenderer.gameObject可能为空
                        for (int i = 0; i < renders.Count; i++)
                        {
                            BulletRenderer rend = renders[i];
                            GameObject o = rend.gameObject;

                            // Renderers without a loaded GameObject are skipped; the search
                            // repeats on later ticks until one appears.
                            if (!o) continue;

                            match = true;

                            // The component list is cleared per renderer because
                            // GetComponentsInChildren appends into it, and stale entries would
                            // otherwise be reapplied.
                            dlls.Clear();
                            o.GetComponentsInChildren(dlls);

                            for (var j = 0; j < dlls.Count; j++)
                            {
                                Lighten_Dll dl = dlls[j];

                                //设置了fixMode后不能设置这个值
                                dl.fixMode = false;
                                dl.endPos = position;
                            }
                        }

                        // Detaching only after a match keeps the auxiliary ticking until the
                        // models exist; once detached, Exit removes it from the ticker.
                        if (match)
                        {
                            _bullet.Detach(this);
                        }
                    }
                }
            }

            void ITicker.Tick(double now)
            {
                if (_exit)
                    do_exit();

                try_get_light();
            }

            private void do_exit()
            {
                EntityManager.mainThread.Remove(this);
            }

            void IAuxiliary.Exit()
            {
                _exit = true;

                do_exit();
            }
        }
        #endregion
    }
}

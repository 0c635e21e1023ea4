/*
 * Opens a named transition panel for a scene load and registers the configured progress slots in
 * the load data. Once the panel is active and done fading, it binds a Lua-driven progress bar to
 * the panel's view. If the panel cannot be opened, the action completes at once and registers
 * nothing.
 */
using pure.lua;
using XLua;
using pure.stateMachine.core;

using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using pure.utils.task;
using System.Collections;
using UnityEngine;
using game.manager;
using game.mono.mono;
using game.mono.manager;
using game.mediator;
using game.mediator.bar;
using pure.scene;
using UnityEngine.UI;

namespace game.entity.scene
{
    public sealed class SceneAct_TransitionShow : CpxAction
    {
        public string panel;
        public string luaFile;
        public string[] slots;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<Context>(input);
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_TransitionShow OnStart");
            context.panel = PanelManager.Open(panel);

            if (context.panel == null)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }
            var ld = scene.loadData;
            // Slots are added up front so the bar's total already counts them before any loader
            // reports.
            foreach (var s in this.slots)
            {
                ld.AddSlot(s);
            }

            // Stored so SceneAct_TransitionHide can hide this panel later.
            ld.transitionPanel = context.panel;

            context.status = CompStatus.RUNING;
            // The coroutine is first stepped by OnUpdate, not here.
            context.process = process(context, input.GetEntity<SceneEntity>());

        }

        private IEnumerator process(Context ctx,SceneEntity scene)
        {
            while (!ctx.panel.active) yield return null;
            while (ctx.panel.fading) yield return null;

            GameObject o = ctx.panel.view;
            // The bar is made only when the panel has a view and the Lua script is found.
            // Otherwise the load runs without a bar, and SceneLoadData.Update returns without
            // summing.
            if (o && LuaManager.TryGet(luaFile, out var lua))
            {
                var bar = new LuaLoaderBar(o, lua);
                // The property setter registers the load data with the new bar.
                scene.loadData.progressBar = bar;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (context.process != null)
                {
                    // Completes on the tick the coroutine runs out, which comes after the bar has
                    // been bound or skipped.
                    if (!context.process.MoveNext())
                    {
                        context.process = null;
                        context.status = CompStatus.COMPLETE;
                    }
                }
            }

            return context.status.Get();
        }

        private sealed class Context : RpxContext
        {
            internal MediatorCore panel;
            internal IEnumerator process;

            protected override void Clean()
            {
                panel = null;
                process = null;
            }
        }
    }
}

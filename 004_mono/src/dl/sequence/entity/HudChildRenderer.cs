/*
 * Shows a HUD label for one named part of an entity's render collection. Each tick compares the
 * part's main render slot with the last one seen, and a change starts a build coroutine that
 * advances one step per tick. The build removes the old label and loads the slot's prefab. It then
 * attaches a new HudLabel and adds the Lua script when one with that name is registered.
 */
using System.Collections;
using XLua;
using UnityEngine;
using dl.entity.label;
using pure.assetdb;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.memory;
using pure.utils.task;
using game.ai.entity;
using game.ai.entity.avatar;

namespace dl.sequence.entity
{
    public class HudChildRenderer : ChildRendererCore
    {
        private RenderSlot _main;
        private HudLabel _label;
        public string lua;
        private IEnumerator _process;

        public override ColorMatrix colorTransform { get; set; }

        void check_renderdata()
        {
            var rd = entity.renderCollection[namehash].main;
            if (rd != _main)
            {
                _main = rd;
                Invalidate(InvalidateType.Mesh);
            }
        }

        protected override void OnTick(ref ChildContext ctx)
        {
            check_renderdata();
            // A new build replaces any build still in progress, which is dropped unfinished.
            if (IsInvalidate(InvalidateType.Mesh))
                _process = build();
            Validate();
            if (_process != null)
            {
                // Each call runs the build up to its next yield; false means it ended, including
                // the early exit when no prefab loads.
                if (!_process.MoveNext())
                    _process = null;
            }
        }

        protected override void RemoveModel()
        {
            if (_label != null)
            {
                entity.Detach(_label);
            }

            // _label is nulled even if it was already null, so repeated calls do nothing more.
            _label = null;
        }

        private IEnumerator build()
        {
            Validate();
            RemoveModel();
            var loader = new PrefabLoader();
            // InstantLoad renderers read the prefab at once; others load it over several ticks,
            // advancing one step per tick.
            if ((setting & ChildRendererSetting.InstantLoad) != 0)
            {
                loader.Read(_main.prefab, AssetLife.GameReady);
            }
            else
            {
                var it = loader.Load(_main.prefab, AssetLife.GameReady);
                while (it.MoveNext())
                    yield return null;
            }

            // On a failed load no label is attached and the old one stays removed.
            if (!loader.prefab) yield break;
            _label = entity.Attach(new HudLabel(loader.prefab, this.name));
            // The script is added only when the name is non-empty and LuaManager finds it.
            if (!string.IsNullOrEmpty(this.lua) && LuaManager.TryGet(this.lua, out LuaTable _))
                _label.AddLua(this.lua);
            _process = null;
        }
    }
}

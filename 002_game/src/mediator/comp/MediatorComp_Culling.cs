/*
 * Culling component that joins MediatorGroup when its panel shows and leaves when it hides. It
 * exposes depth, layer and the mode flags that MediatorGroup uses to choose which layers and
 * whether the scene stay visible. Each flag reads false unless the mediator exists, is active and
 * visible, and its layer is enabled.
 */
using System.Collections.Generic;
using game.mediator.enums;
using game.mediator.setting;

using pure.utils.debug;
using pure.utils.input;
using pure.utils.memory;

using game.ai.entity;
using game.ui;
using pure.database;
using pure.database.structure;
using pure.utils;
using pure.utils.task;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.mediator.comp
{
    /// <summary>
    /// 堆栈显示类型
    /// </summary>
    public class MediatorComp_Culling : MediatorCompCore
    {
        readonly PanelCulling _mode;

        /// <summary>
        /// -1 without a mediator, which sorts such a comp before any real depth.
        /// </summary>
        public int depth { get { return mediator != null ? mediator.depth : -1; } }

        public bool hideBelow
        {
            get { return active && (_mode & PanelCulling.HideViewBelow) != 0; }
        }
        public bool hideScene
        {
            get { return active && (_mode & PanelCulling.HideScene) != 0; }
        }
        public bool isSingletone
        {
            get { return active && (_mode & PanelCulling.Singleton) != 0; }
        }

        public Layer layer
        {
            get { return mediator?.layer; }
        }
        bool active
        {
            get
            {
                // MediatorGroup.hide_layer sets mediator.visible to true before reading hideBelow,
                // and the flags depend on that order.
                return mediator != null && mediator.layer.enabled && mediator.active && mediator.visible;
            }
        }
        internal MediatorComp_Culling(MediatorCore mediator, PanelSetting_Cull setting) : base(mediator, setting)
        {
            _mode = setting.mode;
        }

        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            if (phase != showPhase) return;
            MediatorGroup.Add(this);

            // Checked after registering; because isSingletone requires active, a panel on a
            // disabled layer closes nothing.
            if (isSingletone)
            {
                layer.CloseAll(mediator);
            }
        }

        public override void OnHide(object obj, ShowHidePhase phase)
        {
            if (phase != hidePhase) return;
            MediatorGroup.Remove(this);
        }
    }
}

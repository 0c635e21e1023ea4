/*
 * Toggles two optional objects on focus: on is shown and off hidden when selected, the reverse
 * when deselected. Either may be left unset, and the method can only be reached through
 * IFocusEffect.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.tween;
using pure.utils.task;
using game.utils;
using UnityEngine.EventSystems;

namespace game.ui
{
    /// <summary>
    /// 选择时对象状态切换
    /// </summary>
    public abstract class ItemFocusSwitcher_Dll : UIBehaviour, IFocusEffect
    {
        public GameObject on;

        public GameObject off;

        void IFocusEffect.OnSelect(bool val)
        {
            if (on) GameObjectUtils.SetActive(on, val);
            if (off) GameObjectUtils.SetActive(off, !val);
        }

    }
}

/*
 * Fades the assigned Graphic's alpha to 1 when selected and 0 when deselected over duration
 * seconds, ignoring time scale through CrossFadeAlpha's third argument; it does nothing when no
 * graphic is set.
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
using UnityEngine.UI;

namespace game.ui 
{
    public abstract class ItemFocusTweenAlha_Dll : UIBehaviour, IFocusEffect
    {
        public float duration = 0.1f;

        public Graphic graphic;

        public void OnSelect(bool val)
        {
            if (!this.graphic) return;
            this.graphic.CrossFadeAlpha(val ? 1 : 0, this.duration, true);
        }

    }

}

/*
 * Skin component for a tutorial arrow. It holds trigger graphics per arrow shape plus a default
 * trigger, a caption text, and a flag asking for the game to pause while the arrow is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using pure.utils.memory;
using System;
using game.lua;

namespace game.tutor
{
    public abstract class TutorArrow_Dll : UIBehaviour
    {
        [Serializable]
        public struct TriggerUnit
        {          
            public TutorArrowShape shaper;
            public Graphic trigger;
        }

        public TriggerUnit[] shapes = new TriggerUnit[0];
        public bool forcePause = false;
        public Text text = null;
        

        internal Graphic GetTrigger(TutorArrowShape t)
        {
            if (shapes != null)
            {
                foreach (var item in shapes)
                {
                    // Takes the first entry for the shape that has a graphic, else falls back to
                    // the default trigger, which can also be unset.
                    if (item.shaper == t && item.trigger)
                        return item.trigger;
                }
            }
            return trigger;
        }

        internal void HideIfNot(Graphic n)
        {
            foreach (var item in shapes)
            {
                var b = item.trigger;
                if(!b)
                    continue;
                // Only the chosen graphic stays active; every other shape graphic and the default
                // trigger are hidden.
                GameObjectUtils.SetActive(b.gameObject, b == n);
            }
            if(trigger)
            {
                GameObjectUtils.SetActive(trigger.gameObject,trigger == n);
            }
        }

        public Graphic trigger;
    }
}

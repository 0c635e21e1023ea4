/*
 * Wraps a blur mask and a scroll view for a world map. The long value field reads and writes the
 * mask's seed, and ScrollTo scrolls to one of the mask's filters by index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using pure.ui;
using pure.utils;
using pure.utils.task;

namespace game.ui
{
    public abstract class WorldMap_Dll : UIBehaviour, IValueField<long>
    {
        public MultiBlurMask_Dll mask;
        [SerializeField] private ScrollRect_Dll _scroll;

        public long seed
        {
            // Reads as 0 when no mask is assigned.
            get { return !mask? 0 : mask.seed; }
            set { if (mask) mask.seed = value; }
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            // Falls back to a ScrollRect_Dll on this object.
            if(!_scroll)
            {
                _scroll = GetComponent<ScrollRect_Dll>();
            }
        }

        public virtual void SetValue(long val)
        {
            mask.seed = val;
        }

        public void ScrollTo(int placeIndex)
        {
            if(mask && _scroll)
            {
                // Indexes outside mask.filters are ignored; otherwise the scroll targets the
                // filter's world position.
                if(placeIndex >= 0 && placeIndex < mask.filters.Length)
                {
                    var filter = mask.filters[placeIndex];
                    _scroll.ScrollTo(filter.GetComponent<RectTransform>().position);
                }
            }
        }

        public virtual long GetValue()
        {
            return mask? mask.seed : 0;
        }
    }
}

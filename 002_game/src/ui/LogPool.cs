/*
 * Base for the display pools. It holds the pool id, the RectTransform that units are shown under,
 * that transform's Canvas and camera, and a bounded queue of waiting units. Subclasses decide when
 * queued units start and how many run together.
 */
using System;
using UnityEngine;

using game.mediator;

using pure.ticker;
using pure.database.structure;

namespace game.ui
{
    public abstract class LogPool
    {
        public int id { get; }
        public RectTransform transform { get; }
        public Canvas canvas { get; }
        public Camera camera { get; }

        protected RepeatQueue<LogUnit> units { get; }
        protected double prevtime { get; set; }
        protected float interval { get; }

        protected LogPool(int key, RectTransform root,
            float inter, int max)
        {
            transform = root;
            id = key;

            canvas = root.GetComponentInParent<Canvas>();
            camera = canvas.worldCamera;

            // A max of zero or below means a capacity of 100.
            max = max <= 0 ? 100 : max;
            units = new RepeatQueue<LogUnit>(max);
            interval = inter;
        }

        public abstract void Add(LogUnit u);

        internal abstract void OnTick(double now);

        internal abstract void Clear();

        public void RemovePanel(string panel, object arg)
        {
            // Queued panel units match by panel name and by argument reference.
            units.Remove<Log_Panel>(o => o.Equals(panel, arg));
        }
    }
}

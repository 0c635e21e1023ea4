/*
 * Deferred rebuild queue driven by Canvas.willRenderCanvases. MarkDirtyForRebuild wraps each
 * element in a pooled entry. Before canvases render, perform_update copies the queue into buffer,
 * clears the queue and runs each entry, so elements queued during rebuilds wait for the next pass.
 * s_updating blocks re-entry, and ForceRebuild drives extra passes through
 * Canvas.ForceUpdateCanvases.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils;
using pure.utils.debug;
using pure.utils.events;
using pure.utils.memory;
using UnityEngine;

namespace pure.ui
{
    public class UIRebuilder
    {
        private static readonly ObjectPool<UIRebuilder> pool = new ObjectPool<UIRebuilder>();

        private static readonly List<UIRebuilder> rebuilds = new List<UIRebuilder>();

        private const int STEP = 32;

        private static UIRebuilder[] buffer = new UIRebuilder[STEP];

        private static bool s_updating;

        private IUIRebuildElement _element;
        private string _fullName;
        private bool _iscomp;

        /// <summary>
        /// perform_update is subscribed before the delegates returned by EventUtils.RemoveAllEvents
        /// are added back, so it is invoked ahead of them in the multicast order.
        /// </summary>
        static UIRebuilder()
        {
            Canvas.willRenderCanvases -= perform_update;
            var events = EventUtils.RemoveAllEvents<Canvas>("willRenderCanvases");
            Canvas.willRenderCanvases += perform_update;
            if(events != null)
            {
                for(int i = 0; i < events.Length; ++i)
                {
                    Canvas.willRenderCanvases += events[i] as Canvas.WillRenderCanvases;
                }
            }
        }
        /// <summary>
        /// Each ForceUpdateCanvases call raises willRenderCanvases. The loop repeats up to ten more
        /// times and stops once a pass leaves the queue empty, which drains rebuilds that queue
        /// further rebuilds.
        /// </summary>
        public static void ForceRebuild()
        {
            Canvas.ForceUpdateCanvases();
            for(int i = 0; i < 10; i++)
            {
                Canvas.ForceUpdateCanvases();
                if(rebuilds.Count == 0)
                {
                    break;
                }
            }
        }

        private static void perform_update()
        {
            if (s_updating)
                return;
            if (rebuilds.Count > 0)
            {
                s_updating = true;
                var count = rebuilds.Count;
                // buffer grows through ArrayUtils.Resize when it is smaller than the queue, and it
                // is never shrunk.
                if (buffer.Length < count)
                {
                    buffer = ArrayUtils.Resize(buffer, count, STEP);
                }
                rebuilds.CopyTo(buffer, 0);
                rebuilds.Clear();

                for (int i = 0; i < count; i++)
                {
                    var elem = buffer[i];
                    // Slots are nulled so the buffer keeps no reference to pooled entries.
                    buffer[i] = null;
                    elem.execute();
                }
                s_updating = false;
            }
        }

        /// <summary>
        /// Null elements are ignored. A Behaviour must be active and enabled and is queued only
        /// once, checked by a linear scan; other elements skip both checks and may be queued more
        /// than once.
        /// </summary>
        public static void MarkDirtyForRebuild(IUIRebuildElement element)
        {
            if (element == null)
                return;

            var comp = element as Behaviour;
            if (comp)
            {
                if (!comp.isActiveAndEnabled)
                    return;
                if (contains(element))
                    return;

            }
            var instance = pool.Get();
            // Unity's bool conversion of the Behaviour records whether execute must recheck it.
            instance._iscomp = comp;
            instance._element = element;
            rebuilds.Add(instance);
        }

        static bool contains(IUIRebuildElement elements)
        {
            for (int i = 0; i < rebuilds.Count; i++)
            {
                if (rebuilds[i]._element == elements)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An entry whose Behaviour was destroyed or deactivated since queuing returns before
        /// OnRebuild. Otherwise exceptions are logged, and the entry is cleared and returned to the
        /// pool.
        /// </summary>
        void execute()
        {
            if (_iscomp)
            {
                var comp = _element as Behaviour;
                if (!comp || comp == null || !comp.isActiveAndEnabled)
                    return;
            }

            try
            {
                _element.OnRebuild();
            }
            catch (Exception err)
            {
                GlobalLogger.Error(err);
            }
            finally
            {
                _element = null;
                _fullName = string.Empty;
                UIRebuilder.pool.Release(this);
            }
        }

        /// <summary>
        /// Builds and caches a label such as "(UI Rebuilder for) Canvas/Panel/Button:" followed by
        /// the element, walking RectTransform parents up from the element's transform.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_fullName))
            {
                return _fullName;
            }
            if (_iscomp)
            {
                using (var recycle_list = new RecycleListVO<string>())
                {
                    var _parents = recycle_list.list;
                    var recT = ((Behaviour)_element).transform;
                    while (recT && recT != null)
                    {
                        _parents.Add(recT.name);
                        recT = recT.parent as RectTransform;
                    }
                    _parents.Reverse();
                    _fullName = string.Join("/", _parents.ToArray());
                }

            }
            else
            {
                _fullName = string.Empty;
            }
            _fullName = "(UI Rebuilder for) " + _fullName + ":" + _element;
            return _fullName;
        }
    }
}

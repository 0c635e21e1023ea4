/*
 * Packs sprites into runtime texture pages and gives every caller a shared, reference-counted
 * DynPtr for each sprite. Insert looks sprites up by instance ID, queues new pointers and asks
 * UIRebuilder for a rebuild. OnRebuild then offers the queue to each DynamicAtlasPage in turn,
 * creating pages until everything fits, and afterwards frees pointers whose count has dropped to
 * zero. Disabling destroys all page textures but keeps live pointers queued, so a later enable
 * packs them again.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.atlaspack;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using This = pure.ui.DynAtlas_Dll;
using ThisPage = pure.ui.DynamicAtlasPage;

namespace pure.ui
{
    public abstract class DynAtlas_Dll : UIBehaviour, IUIRebuildElement
    {
        #region component per-page

        /// <summary>
        /// Pixel size given to each new page; a change affects only pages created afterwards.
        /// </summary>
        public int width = 1024;
        public int height = 1024;

        internal RectPackMethod method = RectPackMethod.XFisrt;

        /// <summary>
        /// 纹理
        /// </summary>
        private readonly List<DynamicAtlasPage> _textures = new List<DynamicAtlasPage>();
        /// <summary>
        /// Keyed by sprite instance ID, so every caller that inserts the same sprite shares one
        /// pointer and its count.
        /// </summary>
        private readonly Dictionary<int, DynPtr> _icons = new Dictionary<int, DynPtr>();
        /// <summary>
        /// Pointers waiting to be packed; OnRebuild drains this list.
        /// </summary>
        private readonly List<DynPtr> _newlist = new List<DynPtr>();
        private bool _dirty;

        #endregion

        /// <summary>
        /// Tells whether the GPU copy path exists; without it, pages copy through
        /// GetPixels/SetPixels instead.
        /// </summary>
        public bool available => SystemInfo.copyTextureSupport != CopyTextureSupport.None;

        private bool active => IsActive();

        /// <summary>
        /// 精灵->动图指针->材质ID
        /// </summary>
        public DynPtr Insert(Sprite sprite)
        {
            // A null or destroyed sprite yields null, so callers must handle a null pointer.
            if (!sprite) return null;

            var id = sprite.GetInstanceID();
            if (_icons.TryGetValue(id, out var ptr))
            {
                ptr.Use();
                return ptr;
            }

            ptr = new DynPtr(this, sprite);
            _icons.Add(id, ptr);
            ptr.Use();
            _newlist.Add(ptr);
            MarkDirty();
            return ptr;
        }

        #region Mono workflow

        /// <summary>
        /// 标记Rebuild
        /// </summary>
        internal void MarkDirty()
        {
            if (!Application.isPlaying)
                return;
            // The flag is set before the active check, so an inactive atlas still remembers
            // pending work and OnEnable turns it into a rebuild request; the early return keeps
            // one registration per cycle.
            if (_dirty)
                return;
            _dirty = true;
            if (!active)
                return;
            UIRebuilder.MarkDirtyForRebuild(this);
        }

        protected override void OnEnable()
        {
            if (!active)
                return;
            _dirty = _newlist.Count > 0;
            if (_dirty)
                UIRebuilder.MarkDirtyForRebuild(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _newlist.Clear();
            // Only pointers that are still referenced survive. The index is rebuilt from them so
            // released ones are forgotten, and they are re-queued because their pages are disposed
            // just below.
            foreach (var ptr in _icons.Values)
                if (ptr.active) _newlist.Add(ptr);

            _dirty = _newlist.Count > 0;
            _icons.Clear();
            for (int i = 0; i < _newlist.Count; i++)
                _icons.Add(_newlist[i].id, _newlist[i]);
            for (int i = 0; i < _textures.Count; i++)
                _textures[i].Dispose();
            _textures.Clear();
        }

        void IUIRebuildElement.OnRebuild()
        {
            using (var marks = new RecycleListVO<DynPtr>())
            {
                var have = marks.list;
                have.AddRange(_newlist);
                _newlist.Clear();
                var index = 0;
                var guard = 0;
                // Each pass hands the remaining list to one page, which removes what it packed.
                // For example, with three sprites where page 0 fits two, the third goes to a newly
                // created page 1.
                while (have.Count > 0)
                {
                    ThisPage tex;
                    if (index >= _textures.Count)
                    {
                        tex = new ThisPage(index, width, height, method);
                        _textures.Add(tex);
                    }
                    else
                    {
                        tex = _textures[index];
                    }

                    //最大循环10次
                    tex.Add(have);
                    index++;
                    
                    // The test compares the value before the increment, starting from 0, so the
                    // loop stops after the twelfth page pass; any leftovers are then dropped from
                    // the queue.
                    if (guard++ > 10)
                    {
                        GlobalLogger.Error($"{name} add page dead loop",this);
                        break;
                    }
                }

                have.Clear();
                // Candidates are collected first and removed afterwards, because the dictionary
                // cannot change while it is being enumerated.
                foreach (var ptr in _icons.Values)
                    if (ptr.FreeMemory())
                        have.Add(ptr);
                
                for (int i = 0; i < have.Count; i++)
                    _icons.Remove(have[i].id);
            }
            _dirty = false;
        }

        #endregion
    }
}

/*
 * Abstract base for UI elements that draw into an inner container RectTransform and batch their
 * redraws. Invalidate records flags in an InvalidateCache and registers once with UIRebuilder,
 * which later calls OnRebuild. Draw runs with validateUpdating set and the flags are cleared after
 * it, so subclasses read IsInvalidate inside Draw. DrawNow draws at once, and disabling or
 * destroying the component empties the container and stops coroutines.
 */
using pure.database.structure;
using pure.utils;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace pure.ui
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public abstract class UICore : UIBehaviour, IUIElement, IUIRebuildElement
    {

        public GameObject prefab;
        /// <summary>
        /// True while this element sits in the rebuild queue, so repeated invalidations register
        /// only once.
        /// </summary>
        bool _dirtyRegister = false;
        InvalidateCache _invalidCache = new InvalidateCache();
        [SerializeField]
        RectTransform _rectTransform = null;

        protected bool validateUpdating = false;


        public RectTransform rectTransform
        {
            get
            {
                return _rectTransform;
            }
        }

        /// <summary>
        /// The queue flag is reset because UIRebuilder drops a queued entry for a disabled element
        /// without calling OnRebuild, which would leave the flag set. When no container is
        /// serialized, a hidden one is created as the first child on the same layer, and a full
        /// redraw is queued.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _dirtyRegister = false;
            if (!_rectTransform)
            {
                _rectTransform = UIUtiltiy.GetUIContainer(HideFlags.HideInHierarchy);
                _rectTransform.SetParent(transform, false);
                _rectTransform.SetSiblingIndex(0);
            }
            _rectTransform.gameObject.layer = gameObject.layer;
            Invalidate();
        }

        public void Invalidate(InvalidateType property)
        {
            Invalidate(property, true);
        }


        protected void Invalidate()
        {
            Invalidate(InvalidateType.All, true);
        }

        protected void Invalidate(bool callLater)
        {
            Invalidate(InvalidateType.All, callLater);
        }


        /// <summary>
        /// Ignored while inactive. When callLater is false, only the flag is recorded, for the next
        /// Draw to read. A deferred request made during Draw is logged and not queued; the flag
        /// recorded here is cleared when Draw ends.
        /// </summary>
        protected void Invalidate(InvalidateType property, bool callLater)
        {
            if (!isActiveAndEnabled)
                return;
            _invalidCache.Invalidate(property);
            if (callLater)
            {
                if (validateUpdating)
                {
                    GlobalLogger.Error(string.Format("{0} {1}.Invalidate({2}) into dead loop", this, transform.GetFullPath(), property));
                    return;
                }
                mark_dirty();
            }
        }

        protected bool IsInvalidate(InvalidateType property)
        {
            return _invalidCache.IsInvalidate(property);
        }

        protected bool IsInvalidate(InvalidateType property, InvalidateType args)
        {
            return _invalidCache.IsInvalidate(property, args);
        }

        /// <summary>
        /// Skipped while drawing, so layout changes made by Draw do not queue another rebuild.
        /// Otherwise it marks Size and calls the hook.
        /// </summary>
        protected sealed override void OnRectTransformDimensionsChange()
        {
            if (validateUpdating)
                return;
            Invalidate(InvalidateType.Size);
            OnDimensionChange();
        }

        protected virtual void OnDimensionChange()
        {

        }


        /// <summary>
        /// Called by UIRebuilder. Exceptions from Draw are logged with the element path, and the
        /// queue flag and the invalidation flags are reset afterwards.
        /// </summary>
        void IUIRebuildElement.OnRebuild()
        {
            try
            {
                this.validateUpdating = true;
                this.Draw();
            }
            catch (Exception err)
            {
                GlobalLogger.Error(string.Format("{0} : {1}", transform.GetFullPath(), err), this);
            }
            finally
            {
                this.validateUpdating = false;
                this._dirtyRegister = false;
                this.clear_validator();
            }
        }

        void mark_dirty()
        {
            if (_dirtyRegister)
            {
                return;
            }
            _dirtyRegister = true;
            UIRebuilder.MarkDirtyForRebuild(this);
        }

        void clear_validator()
        {
            _invalidCache.Clear();
        }

        /// <summary>
        /// Draws synchronously unless a draw is already running. Without an active component or a
        /// container, it only clears the flags. It leaves _dirtyRegister alone, so a rebuild that
        /// is already queued still runs later.
        /// </summary>
        public void DrawNow()
        {
            if (validateUpdating)
            {
                return;
            }

            try
            {
                validateUpdating = true;
                if (isActiveAndEnabled && _rectTransform)
                {
                    this.Draw();
                }

            }
            finally
            {
                validateUpdating = false;
                this.clear_validator();
            }


        }

        /// <summary>
        /// Replaces the container's contents with a pooled prefab instance stretched over it.
        /// </summary>
        protected virtual void DrawStyle()
        {
            ClearChildren();
            UIUtiltiy.Instantiate(prefab, _rectTransform, true);
        }

        void empty_ui()
        {
            this.ClearChildren();
            StopAllCoroutines();
        }

        protected abstract void Draw();

        protected virtual void ClearChildren()
        {
            if (!_rectTransform)
            {
                return;
            }
            _rectTransform.RemoveAllChildrent();
        }

        protected override void OnDisable()
        {
            MemoryResourcePrint.PrintUnloadingElement(name + this.ToString() + " on_disable", this);
            empty_ui();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            MemoryResourcePrint.PrintUnloadingElement(name + this.ToString() + " on_destory", this);
            empty_ui();
            base.OnDestroy();
        }

        /// <summary>
        /// Logs the names from the container up to the last ancestor that has a RectTransform, then
        /// flushes GlobalLogger's cache.
        /// </summary>
        public void PrintHierachy(string prefix)
        {
            GlobalLogger.Cache(string.Format("{0}\r\n", "-" + prefix));
            var trans = rectTransform;
            while (trans && trans != null)
            {
                GlobalLogger.Cache(string.Format("{0}->", trans.name));
                trans = trans.parent ? trans.parent.GetComponent<RectTransform>() : null;
            }
            GlobalLogger.FlushCache();
        }

        string IUIElement.name
        {
            get
            {
                return name;
            }
        }

        Transform IUIElement.transform
        {
            get
            {
                return transform;
            }
        }
    }
}

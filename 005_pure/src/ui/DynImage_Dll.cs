/*
 * An image that replaces its sprite with a copy packed into the nearest parent DynAtlas_Dll.
 * Whenever its material is dirtied, it checks whether the sprite changed, releases the old
 * pointer, inserts the new sprite and keeps showing the original until packing finishes. A
 * coroutine then waits for the pointer to be done and sets overrideSprite to the packed copy. Once
 * packed, the padding, border, texture and alpha-split texture all come from the pointer instead
 * of the sprite.
 */
using System.Collections;
using UnityEngine;
using This = pure.ui.DynImage_Dll;

namespace pure.ui
{
    public abstract class DynImage_Dll : ImageBase
    {
        private DynAtlas_Dll _atlas;
        private DynPtr _ptr;
        private bool _dirty;
        private Coroutine _proc;

        protected DynImage_Dll()
        {
            // Hooks on_sprite_dirty into every material dirtying; this is how sprite changes reach
            // the atlas.
            m_OnDirtyMaterialCallback =
                (UnityEngine.Events.UnityAction) System.Delegate.Combine(m_OnDirtyMaterialCallback,
                    new UnityEngine.Events.UnityAction(on_sprite_dirty));
        }

        private DynAtlas_Dll altas
        {
            get
            {
                // The search runs again while the field is null, so an image created before its
                // atlas parent picks the atlas up later.
                if (!_atlas)
                {
                    _atlas = GetComponentInParent<DynAtlas_Dll>();
                }

                return _atlas;
            }
        }

        private void on_sprite_dirty()
        {
            if (!altas)
                return;
            if (_ptr == null && !sprite)
                return;
            // This sprite is already inserted, so there is nothing to redo.
            if (_ptr != null && _ptr.source == sprite)
                return;

            if (_ptr != null)
            {
                _ptr.Release();
            }

            // Insert returns null for a cleared sprite, which leaves no pointer and starts no
            // coroutine.
            _ptr = altas.Insert(sprite);
            // Shows the source sprite until the packed copy is ready.
            overrideSprite = null;
            mark_dirty();
        }

        private void mark_dirty()
        {
            if (!Application.isPlaying) return;
            _dirty = true;
            if (!isActiveAndEnabled)
                return;
            // Only one wait runs at a time; a newer sprite cancels the older wait.
            if (_proc != null)
                StopCoroutine(_proc);
            if (_ptr != null)
                _proc = StartCoroutine(wait());
        }

        private IEnumerator wait()
        {
            if (_ptr == null)
                yield break;
            // Captured so the loop keeps watching the pointer it started with.
            var p = _ptr;

            while (!p.done)
                yield return null;

            overrideSprite = p.sprite;
            _dirty = false;
            _proc = null;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!Application.isPlaying) return;
            if (_dirty && altas && _ptr != null)
            {
                _proc = StartCoroutine(wait());
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_proc != null)
            {
                StopCoroutine(_proc);
                _proc = null;
            }

            // The reference is returned on disable. _dirty stays set, and because _ptr is cleared,
            // the next material dirtying inserts the sprite again.
            if (_ptr != null)
            {
                _ptr.Release();
                _ptr = null;
                _dirty = true;
            }
        }

        public override Material material
        {
            get
            {
                if (m_Material)
                    return m_Material;
                // Alpha-split pages need the ETC1 material, which samples the separate alpha
                // texture.
                if (_ptr != null && _ptr.associatedAlphaSplitTexture)
                    return ImageCore.defaultETC1GraphicMaterial;
                return base.material;
            }
            set { base.material = value; }
        }

        protected override Vector4 GetSpritePadding()
        {
            if (_ptr != null && _ptr.done)
                return _ptr.padding;
            return base.GetSpritePadding();
        }

        protected override Vector4 GetSpriteBorder()
        {
            if (_ptr != null && _ptr.done)
                return _ptr.border;
            return base.GetSpriteBorder();
        }

        protected override void UpdateMaterial()
        {
            if (!IsActive())
                return;
            if (_ptr == null || !_ptr.done)
            {
                base.UpdateMaterial();
                return;
            }

            // Binds the page texture directly, because the packed sprite lives in the page rather
            // than in the source texture.
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(_ptr.mainTexture);
            canvasRenderer.SetAlphaTexture(_ptr.associatedAlphaSplitTexture);
        }
    }
}

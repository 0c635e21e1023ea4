/*
 * A companion for an IImage graphic that redirects its sprite into the parent DynAtlas_Dll through
 * the material modifier hook. Each material rebuild calls GetModifiedMaterial, which compares the
 * image's sprite with the pointer's source and inserts again when they differ. Once the pointer is
 * done, it sets overrideSprite and binds the page texture and alpha texture on the canvas
 * renderer. While packing is still pending, a coroutine waits, then sets overrideSprite and
 * dirties the material so the hook runs again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using This = pure.ui.DynRetriever_Dll;

namespace pure.ui
{
    [RequireComponent(typeof(IImage))]
    public abstract class DynRetriever_Dll : UIBehaviour, IMaterialModifier
    {
        private DynAtlas_Dll _atlas;
        private DynPtr _ptr;
        IImage _image;
        private bool _dirty;
        private Coroutine _proc;
        
        private Material get_material()
        {
            // Uses the ETC1 material for alpha-split pages and the default UI material otherwise;
            // any material set on the image is replaced while the sprite is packed.
            if (_ptr != null && _ptr.associatedAlphaSplitTexture)
                return ImageCore.defaultETC1GraphicMaterial;
            return Graphic.defaultGraphicMaterial;
        }

        private void mark_dirty()
        {
            if (!Application.isPlaying) return;
            _dirty = true;
            if (!isActiveAndEnabled)
                return;
            if (_proc != null)
                StopCoroutine(_proc);
            if (_ptr != null)
                _proc = StartCoroutine(wait());
        }

        private IEnumerator wait()
        {
            if (_ptr == null)
                yield break;
            var p = _ptr;

            while (!p.done)
                yield return null;

            _image.overrideSprite = p.sprite;
            _image.SetMaterialDirty();
            _dirty = false;
            _proc = null;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!Application.isPlaying) return;
            // Looked up on every enable and cleared on disable, so moving the object under a
            // different atlas is picked up.
            _atlas = GetComponentInParent<DynAtlas_Dll>();
            _image = GetComponent<IImage>();
            if (_dirty && _atlas && _ptr != null)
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

            if (_ptr != null)
            {
                _ptr.Release();
                _ptr = null;
                _dirty = true;
            }

            // Clearing the override puts the unpacked sprite back while the component is disabled.
            _atlas = null;
            if (_image != null)
                _image.overrideSprite = null;
        }

        
        private void on_sprite_dirty()
        {
            if (!_atlas)
                return;
            var spr = _image.sprite;
            if (_ptr == null && !spr)
                return;
            if (_ptr != null && _ptr.source == spr)
                return;

            if (_ptr != null)
            {
                _ptr.Release();
                _image.overrideSprite = null;
            }

            _ptr = _atlas.Insert(spr);
            // A pointer already packed for another user is applied at once, without waiting.
            if (_ptr == null || !_ptr.done)
            {
                mark_dirty();
                return;
            }

            _image.overrideSprite = _ptr.sprite;
        }
        
        Material IMaterialModifier.GetModifiedMaterial(Material baseMaterial)
        {
            if (_image == null) return baseMaterial;
            if (!_atlas)
                return baseMaterial;
            if (!IsActive())
                return baseMaterial;

            on_sprite_dirty();
            if (_ptr == null || !_ptr.done)
                return baseMaterial;
            baseMaterial = get_material();
            // Requires the image to be a Graphic, because its canvas renderer receives the page
            // textures.
            var target = ((Graphic) _image).canvasRenderer;
            target.SetTexture(_ptr.mainTexture);
            target.SetAlphaTexture(_ptr.associatedAlphaSplitTexture);
            return baseMaterial;
        }
    }
}

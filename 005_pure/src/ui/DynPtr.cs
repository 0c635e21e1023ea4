/*
 * A handle for one sprite in the dynamic atlas. It counts users and, once packed, holds the page,
 * the area and the generated sprite. Padding and border are read from the source sprite at
 * construction. SetTexture sets done, and FreeMemory returns the area to its page once no user
 * remains.
 */
using pure.utils.atlaspack;
using UnityEngine;
using UnityEngine.Sprites;
using ThisAtlas = pure.ui.DynAtlas_Dll;

namespace pure.ui
{
    public class DynPtr
    {
        public TextureArea area { get; private set; }
        public Texture mainTexture => _page == null ? null : _page.texture;
        public Texture associatedAlphaSplitTexture => _page == null ? null : _page.associatedAlphaSplitTexture;

        private bool _disposed;
        private int _referenceCount;
        private ThisAtlas _altas;
        private readonly Sprite _source;
        private readonly int _id;
        private readonly Vector4 _padding;
        private readonly Vector4 _border;

        public Sprite source => _source;
        public Sprite sprite{ get; private set; }
        public Vector4 padding => _padding;
        public Vector4 border => _border;
        public bool done { get; private set; }
        private bool disposed { set { _disposed = value; } }
        private DynamicAtlasPage _page;
        public int id => _id;
        internal bool active => _referenceCount > 0;

        public DynPtr(ThisAtlas atlas, Sprite spr)
        {
            _altas = atlas;
            // The same key the atlas uses in its index.
            _id = spr.GetInstanceID();
            _source = spr;
            _padding = DataUtility.GetPadding(spr);
            _border = spr.border;
        }
        
        /// <summary>
        /// 设置图片
        /// </summary>
        internal void SetTexture(DynamicAtlasPage page, TextureArea rect, Sprite result)
        {
            _page = page;
            this.area = rect;
            this.sprite = result;
            done = true;
        }
        
        internal void Use()
        {
            _referenceCount++;
        }

        /// <summary>
        /// The count is clamped at zero. Reaching zero asks the atlas to rebuild, and that rebuild
        /// runs FreeMemory on this pointer.
        /// </summary>
        internal void Release()
        {
            _referenceCount--;
            if (_referenceCount < 0)
                _referenceCount = 0;
            if (_referenceCount == 0)
                _altas.MarkDirty();
        }
        
        internal bool FreeMemory()
        {
            // Still referenced, so the pointer stays packed and stays in the atlas index.
            if (_referenceCount > 0)
                return false;
            if (_page != null)
                _page.Release(this);
            _page = null;
            this.disposed = true;
            return true;
        }
    }
}

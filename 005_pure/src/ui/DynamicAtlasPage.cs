/*
 * One atlas page: a fixed-size texture, an optional alpha-split texture and a native rectangle
 * packer. Add takes the pending pointers and packs those whose texture format and alpha-split
 * presence match the page. It copies their pixels in, creates a sprite over each packed area and
 * removes those pointers from the list. Release returns an area to the packer and destroys the
 * textures once the packer is empty, so the next Add recreates them in the format of its first
 * sprite.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.atlaspack;
using UnityEngine;
using UnityEngine.Rendering;

namespace pure.ui
{
    /// <summary>
    /// 动态图集的单页纹理
    /// </summary>
    internal class DynamicAtlasPage
    {
        /// <summary>
        /// A static scratch map from sprite ID to packed area, shared by all pages and cleared on
        /// every Add.
        /// </summary>
        private static readonly Dictionary<int, TextureArea> help = new Dictionary<int, TextureArea>();

        private Texture2D _texture;
        private Texture2D _associatedAlphaSplitTexture;
        private IRectPack _packer;
        private readonly int _width;
        private readonly int _height;
        private readonly int _id;
        private TextureFormat _rawformat;
        private SimpleList<TextureArea> _makeList = new SimpleList<TextureArea>();

        internal Texture associatedAlphaSplitTexture => _associatedAlphaSplitTexture;
        internal Texture texture => _texture;

        internal DynamicAtlasPage(int id, int width, int height, RectPackMethod method = RectPackMethod.XFisrt)
        {
            _width = width;
            _height = height;
            _id = id;
            _packer = new CppRectPack(width, height, 0) { method = method };
        }

        private void init_texture(Sprite spr)
        {
            // The textures already exist; their format was fixed by the first sprite packed.
            if (_texture)
                return;
            var tex = spr.texture;
            _rawformat = tex.format;
            _texture = new Texture2D(_width, _height, tex.format, false) { name = "__dyn_main_texture__" };
            var alpha = spr.associatedAlphaSplitTexture;
            if (alpha)
            {
                _associatedAlphaSplitTexture = new Texture2D(_width, _height, alpha.format, false)
                {
                    name = "__dyn_alpha_split_texture__"
                };
            }
        }

        private bool packable(DynPtr ptr)
        {
            var spr = ptr.source;
            var tex = spr.texture;
            // The page accepts only sprites with the same main format and the same presence of an
            // alpha-split texture as the page itself.
            bool hasAlpha = _associatedAlphaSplitTexture;
            if ((bool) spr.associatedAlphaSplitTexture != hasAlpha)
                return false;
            return tex.format == _rawformat;
        }

        /// <summary>
        /// 将能放入本页的图片打包,放入后从列表移除
        /// </summary>
        internal unsafe void Add(IList<DynPtr> list)
        {
            if (list.Count == 0)
                return;
            var first = list[0];
            // The first pointer sets the format, so on a fresh page it always passes packable.
            init_texture(first.source);
            help.Clear();
            _makeList.Clear();
            for (var i = 0; i < list.Count; i++)
            {
                var ptr = list[i];
                if (!packable(ptr))
                    continue;
                var rect = ptr.source.textureRect;
                // Rect sizes are truncated to whole pixels; for example, a width of 64.7 becomes
                // 64.
                _makeList.Add(new TextureArea((int) rect.width, (int) rect.height, ptr.id));
            }

            var areas = _makeList.GetRawBuffer();
            var count = _makeList.Count;
            // Sorted into the packer's preferred order before packing; only the first count
            // entries of the raw buffer are valid.
            Array.Sort(areas, 0, _makeList.Count, CppRectPack.GetComparer(_packer.method));
            // Pinned so the native packer writes its results straight into the array.
            fixed (TextureArea* buffer = areas)
            {
                _packer.Pack(buffer, count);
            }

            help.Clear();
            for (var i = 0; i < count; i++)
            {
                var area = areas[i];
                // Each sprite ID may appear only once in the list, because Dictionary.Add throws
                // on a duplicate key.
                help.Add(area.id, area);
            }

            var pivot = Vector2.zero;
            // Walks backward so that RemoveAt does not shift entries not yet visited.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var ptr = list[i];
                var spr = ptr.source;
                if (!help.TryGetValue(ptr.id, out var area))
                    continue;
                // Areas that did not fit stay in the list and are offered to the next page.
                if (area.status != TextureArea.Status.Done)
                    continue;
                copy_texture(spr.textureRect, (Rect) area, spr.texture, spr.associatedAlphaSplitTexture);
                list.RemoveAt(i);
                // A zero pivot plus the source's pixels per unit and border keep the new sprite's
                // scale and nine-slice data.
                var result = Sprite.Create(_texture, (Rect) area, pivot, spr.pixelsPerUnit, 0u, SpriteMeshType.Tight,
                    spr.border);
                ptr.SetTexture(this, area, result);
            }
        }

        private void copy_texture(Rect src, Rect dst, Texture2D tex, Texture2D alpha)
        {
            copy_single_texture(src, dst, tex, _texture);
            // The alpha copy is skipped inside copy_single_texture when either alpha texture is
            // missing.
            copy_single_texture(src, dst, alpha, _associatedAlphaSplitTexture);
        }

        private static void copy_single_texture(Rect srcRect, Rect dstRect, Texture2D src, Texture2D dst)
        {
            if (!src || !dst)
                return;
            // The CPU fallback needs readable textures and uploads the whole page with Apply on
            // every call.
            if (SystemInfo.copyTextureSupport == CopyTextureSupport.None)
            {
                var pixels = src.GetPixels((int) srcRect.x, (int) srcRect.y, (int) srcRect.width, (int) srcRect.height, 0);
                dst.SetPixels((int) dstRect.x, (int) dstRect.y, (int) dstRect.width, (int) dstRect.height, pixels, 0);
                dst.Apply();
                return;
            }

            // Copies mip 0 of the source rect to the destination corner on the GPU; the main
            // formats match because packable checks them.
            Graphics.CopyTexture(src, 0, 0, (int) srcRect.x, (int) srcRect.y, (int) srcRect.width, (int) srcRect.height,
                dst, 0, 0, (int) dstRect.x, (int) dstRect.y);
        }

        internal void clear()
        {
            if (_texture)
            {
                UnityEngine.Object.Destroy(_texture);
                _texture = null;
            }

            if (_associatedAlphaSplitTexture)
            {
                UnityEngine.Object.Destroy(_associatedAlphaSplitTexture);
                _associatedAlphaSplitTexture = null;
            }
        }

        internal void Release(DynPtr ptr)
        {
            var area = ptr.area;
            _packer.Remove((IntRect) area, out var removed);
            // With the last area gone, the textures are destroyed and rebuilt on the next Add.
            if (_packer.count == 0)
                clear();
        }

        internal void Dispose()
        {
            clear();
            if (_packer != null)
            {
                _packer.Dispose();
                // Nulled so that a second Dispose does not dispose the packer again.
                _packer = null;
            }
        }
    }
}

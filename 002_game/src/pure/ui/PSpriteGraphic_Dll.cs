/*
 * Draws many ImageTag entries that share one sprite texture as a single UI mesh. Add accepts only
 * tags whose sprite texture matches the first accepted sprite, and OnPopulateMesh asks each stored
 * tag to write its vertices. Callers refill the graphic through a Guard in a using block: creating
 * the Guard empties the tags and sprite, and disposing it marks the graphic dirty so Unity
 * rebuilds mesh and material. Disabling drops all tags and the sprite.
 */
using System.Collections.Generic;
using pure.lua;
using UnityEngine;
using UnityEngine.UI;

namespace pure.ui
{
    public abstract class PSpriteGraphic_Dll : MaskableGraphic, IUIElement
    {
        [System.NonSerialized] private Sprite _sprite;

        public override Texture mainTexture
        {
            // With no sprite, the graphic draws with Unity's white texture.
            get { return _sprite == null ? s_WhiteTexture : _sprite.texture; }
        }

        public override Material material
        {
            get
            {
                if (m_Material) return m_Material;
                // Sprites with a separate alpha-split texture need the ETC1 material, which
                // samples that alpha texture. An explicitly set material still takes priority.
                if (_sprite && _sprite.associatedAlphaSplitTexture != null)
                {
                    return Image.defaultETC1GraphicMaterial;
                }

                return defaultMaterial;
            }
            set { base.material = value; }
        }

        protected override void UpdateMaterial()
        {
            base.UpdateMaterial();
            if (!_sprite)
            {
                canvasRenderer.SetAlphaTexture(null);
                return;
            }

            Texture2D sprAlphaTexture = _sprite.associatedAlphaSplitTexture;
            if (!sprAlphaTexture) return;

            canvasRenderer.SetAlphaTexture(sprAlphaTexture);
        }

        internal void Add(game.ui.ImageTag img)
        {
            var spr = img.GetSprite();
            if (!spr || !spr.texture) return;
            // The first accepted sprite fixes the texture. Tags with any other texture are
            // silently ignored, because one mesh can use only one texture.
            if (_sprite && _sprite.texture != spr.texture)
            {
                return;
            }

            if (!_sprite)
            {
                _sprite = spr;
            }

            _tags.Add(img);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // The mesh is rebuilt from scratch, with the tags' geometry in the order they were
            // added.
            vh.Clear();
            foreach (var tag in _tags)
            {
                tag.Fill(vh);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }


        protected override void OnDisable()
        {
            _sprite = null;
            _tags.Clear();
            base.OnDisable();
        }

        private readonly List<game.ui.ImageTag> _tags = new List<game.ui.ImageTag>();

        #region guard

        /// <summary>
        /// Created at the start of a refill and disposed at its end. A null graphic is tolerated on
        /// both sides.
        /// </summary>
        internal struct Guard : System.IDisposable
        {
            private PSpriteGraphic_Dll _spr;

            public Guard(PSpriteGraphic_Dll s)
            {
                if (s)
                {
                    s._tags.Clear();
                    s._sprite = null;
                }

                _spr = s;
            }

            public void Dispose()
            {
                if (_spr)
                {
                    // SetAllDirty schedules the layout, vertex and material rebuilds that run
                    // OnPopulateMesh with the new tags.
                    _spr.SetAllDirty();
                }
            }
        }

        #endregion
    }
}

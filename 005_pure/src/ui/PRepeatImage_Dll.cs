/*
 * A maskable UI graphic that repeats a sprite along one axis and stretches it across the other,
 * with optional gaps and a nine-slice border. Setters mark vertices or everything dirty only when
 * a value changes, and Unity's graphic rebuild then calls OnPopulateMesh. GenerateTiledSprite
 * builds the mesh either as one quad whose UVs rely on texture wrapping, or as separate quads for
 * each tile, border strip and corner. Layout properties report sprite size in canvas units. The
 * material switches to the ETC1 material when the sprite has an alpha-split texture, which
 * UpdateMaterial hands to the renderer.
 */
using System;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PRepeatImage_Dll : MaskableGraphic, ILayoutElement,IImage
	{
		[LuaCallCSharp, GCOptimize]
		public enum Direction
		{
			/// <summary>
			/// Spelled as it stands; every comparison in this class uses this name.
			/// </summary>
			Horiazontal, 
			Vertical,
		}
		[SerializeField]
		private Direction _direction;

		[SerializeField]
		private Sprite _sprite;

		/// <summary>
		/// In the separate-quad path, false leaves the center undrawn, so only border pieces
		/// appear.
		/// </summary>
		[SerializeField]
		private bool _fillCenter;

		/// <summary>
		/// Gap between tiles in canvas units; read only when _fillCenter is true.
		/// </summary>
		[SerializeField]
		private float _interval;

		public Direction direction
		{
			get { return _direction; }
			set
			{
				if (_direction != value)
				{
					_direction = value;

					SetVerticesDirty();
				}
			}
		}
		public Sprite sprite
		{
			get
			{
				return _sprite;
			}
			set
			{
				if (_sprite != value)
				{
					_sprite = value;
					SetAllDirty();
				}
			}
		}
		public Sprite overrideSprite { get; set; }
		public override Texture mainTexture
		{
			get
			{
				if (_sprite)
				{
					return _sprite.texture;
				}
				if (material != null && material.mainTexture != null)
				{
					return material.mainTexture;
				}
				return s_WhiteTexture;
			}
		}
		public override Material material
		{
			get
			{
				if (m_Material != null)
				{
					return m_Material;
				}
				// An assigned material wins; otherwise a sprite with a separate alpha texture
				// needs the ETC1 material, which reads alpha from the texture set in
				// UpdateMaterial.
				if (_sprite && _sprite.associatedAlphaSplitTexture != null)
				{
					return Image.defaultETC1GraphicMaterial;
				}
				return defaultMaterial;
			}
			set
			{
				base.material = value;
			}
		}
		public bool hasBorder
		{
			get
			{
				if (_sprite)
				{
					return _sprite.border.sqrMagnitude > 0f;
				}
				return false;
			}
		}
		public float pixelsPerUnit
		{
			get
			{
				// Ratio of sprite to canvas pixels per unit: a 200 ppu sprite on a 100 reference
				// canvas gives 2, halving every size computed from it.
				float spritePixelsPerUnit = _sprite ? _sprite.pixelsPerUnit : 100f;
				float referencePixelsPerUnit = canvas ? canvas.referencePixelsPerUnit : 100f;
				return spritePixelsPerUnit / referencePixelsPerUnit;
			}
		}
		public bool fillCenter
		{
			get { return _fillCenter; }
			set
			{
				if (_fillCenter != value)
				{
					_fillCenter = value;
					SetVerticesDirty();
				}
			}
		}

		public float interval
		{
			get
			{
				return _interval;
			}
			set
			{
				// The tolerance avoids rebuilding the mesh for float noise.
				if (Mathf.Abs(_interval - value) > 0.00001f)
				{
					_interval = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>
		/// Layout values are computed on demand by the getters, so these need no work.
		/// </summary>
		public void CalculateLayoutInputHorizontal()
		{
		}

		public void CalculateLayoutInputVertical()
		{
		}

		public float minWidth
		{
			get
			{
				return 0;
			}
		}

		public float preferredWidth
		{
			get
			{
				if (!_sprite)
				{
					return 0;
				}
				// Across the repeat axis the full sprite width is preferred; along it only the
				// border size from GetMinSize, e.g. borders of 10 and 10 at ratio 1 give 20.
				if (_direction != Direction.Horiazontal)
				{
					return _sprite.rect.width / pixelsPerUnit;
				}
				return DataUtility.GetMinSize(_sprite).x / pixelsPerUnit;
			}
		}

		public float flexibleWidth
		{
			get
			{
				return -1;
			}
		}

		public float minHeight
		{
			get
			{
				return 0;
			}
		}

		public float preferredHeight
		{
			get
			{
				if (!_sprite)
				{
					return 0;
				}
				if (_direction != Direction.Vertical)
				{
					return _sprite.rect.height / pixelsPerUnit;
				}
				return DataUtility.GetMinSize(_sprite).y / pixelsPerUnit;
			}
		}

		public float flexibleHeight
		{
			get
			{
				return -1;
			}
		}

		public int layoutPriority
		{
			get
			{
				return 0;
			}
		}

		public override void SetNativeSize()
		{
			if (!_sprite)
			{
				return;
			}
			float x = _sprite.rect.width / pixelsPerUnit;
			float y = _sprite.rect.height / pixelsPerUnit;
			// Collapsing the anchors makes sizeDelta the absolute size.
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(x, y);
			SetAllDirty();
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			// Without a sprite the base Graphic draws a plain colored quad.
			if (!_sprite)
			{
				base.OnPopulateMesh(toFill);
				return;
			}
			GenerateTiledSprite(toFill);
		}

		private void GenerateTiledSprite(VertexHelper toFill)
		{
			Vector4 outerUV;
			Vector4 innerUV;
			Vector4 border;
			Vector2 spriteSize;
			if (_sprite)
			{
				outerUV = DataUtility.GetOuterUV(_sprite);
				innerUV = DataUtility.GetInnerUV(_sprite);
				border = _sprite.border;
				spriteSize = _sprite.rect.size;
			}
			else
			{
				outerUV = Vector4.zero;
				innerUV = Vector4.zero;
				border = Vector4.zero;
				spriteSize = Vector2.one * 100f;
			}
			Rect pixelAdjustedRect = GetPixelAdjustedRect();
			// A tile is the sprite minus its borders: 100px wide with 20px left and right borders
			// at ratio 1 gives 60.
			float tileWidth = (spriteSize.x - border.x - border.z) / pixelsPerUnit;
			float tileHeight = (spriteSize.y - border.y - border.w) / pixelsPerUnit;
			// Borders are shrunk to fit when the rect is smaller than their sum; see
			// GetAdjustedBorders.
			border = GetAdjustedBorders(border / pixelsPerUnit, pixelAdjustedRect);
			Vector2 uvMin = new Vector2(innerUV.x, innerUV.y);
			Vector2 uvMax = new Vector2(innerUV.z, innerUV.w);
			float xMin = border.x;
			float xMax = pixelAdjustedRect.width - border.z;
			float yMin = border.y;
			float yMax = pixelAdjustedRect.height - border.w;
			toFill.Clear();
			Vector2 clipped = uvMax;
			// A sprite made only of border has zero tile size; using the inner span gives one tile
			// and keeps the later divisions finite.
			if (tileWidth <= 0f)
			{
				tileWidth = (xMax - xMin);
			}
			if (tileHeight <= 0f)
			{
				tileHeight = (yMax - yMin);
			}
			// Sprites that cannot rely on texture wrapping, or that need gaps, are built from
			// separate quads; otherwise one quad with scaled UVs repeats the texture.
			if (_sprite && (hasBorder || (_fillCenter && _interval != 0f) || _sprite.packed || _sprite.texture.wrapMode != TextureWrapMode.Repeat))
			{
				int nTilesW;
				int nTilesH;
				if (_fillCenter)
				{
					// Each step covers a tile plus its gap: an inner span of 200 with tile 60 and
					// interval 10 gives ceil(200/70) = 3, the last one clipped.
					nTilesW = (int)Math.Ceiling((xMax - xMin) / (tileWidth + interval));
					nTilesH = (int)Math.Ceiling((yMax - yMin) / (tileHeight + interval));

					// The cross axis gets a single tile stretched to fill it.
					if (_direction == Direction.Horiazontal)
					{
						nTilesH = 1;
					}
					else
					{
						nTilesW = 1;
					}
				}
				else if (hasBorder)
				{
					nTilesW = (int)Math.Ceiling((xMax - xMin) / tileWidth);
					nTilesH = (int)Math.Ceiling((yMax - yMin) / tileHeight);
				}
				else
				{
					// With no center fill and no border nothing is drawn, and the cleared mesh
					// stays empty.
					nTilesH = nTilesW = 0;
				}
				if (_fillCenter)
				{
					for (int row = 0; row < nTilesH; row++)
					{
						float y1 = yMin + row * (tileHeight + _interval);
						float y2 = y1 + tileHeight;
						if (_direction == Direction.Horiazontal)
						{
							y2 = yMax;
						}
						else if (y2 > yMax)
						{
							// The last tile is cut at yMax and its UV shrinks by the same share:
							// y1 140, y2 200, yMax 170 keeps half the UV range.
							clipped.y = uvMin.y + (uvMax.y - uvMin.y) * (yMax - y1) / (y2 - y1);
							y2 = yMax;
						}
						// Reset per row, because the clipped last column of the previous row
						// changed it.
						clipped.x = uvMax.x;
						for (int col = 0; col < nTilesW; col++)
						{
							float x1 = xMin + col * (tileWidth + _interval);
							float x2 = x1 + tileWidth;
							if (_direction == Direction.Vertical)
							{
								x2 = xMax;
							}
							else if (x2 > xMax)
							{
								clipped.x = uvMin.x + (uvMax.x - uvMin.x) * (xMax - x1) / (x2 - x1);
								x2 = xMax;
							}
							AddQuad(toFill, new Vector2(x1, y1) + pixelAdjustedRect.position, new Vector2(x2, y2) + pixelAdjustedRect.position, color, uvMin, clipped);
						}
					}
				}
				// Border strips follow the same steps as the center tiles so their seams line up,
				// and include the gaps when the center is filled.
				if (hasBorder)
				{
					clipped = uvMax;
					for (int row = 0; row < nTilesH; row++)
					{
						float step = _fillCenter ? tileHeight + _interval : tileHeight;
						float y1 = yMin + row * step;
						float y2 = yMin + (row + 1) * step;
						if (_direction == Direction.Horiazontal)
						{
							y2 = yMax;
						}
						else if (y2 > yMax)
						{
							clipped.y = uvMin.y + (float)((uvMax.y - uvMin.y) * (yMax - y1) / (y2 - y1));
							y2 = yMax;
						}
						// Left and right strips, from 0 to xMin and from xMax to the full width,
						// using the outer UV columns.
						AddQuad(toFill, new Vector2(0f, y1) + pixelAdjustedRect.position, new Vector2(xMin, y2) + pixelAdjustedRect.position, color, new Vector2(outerUV.x, uvMin.y), new Vector2(uvMin.x, clipped.y));
						AddQuad(toFill, new Vector2(xMax, y1) + pixelAdjustedRect.position, new Vector2(pixelAdjustedRect.width, y2) + pixelAdjustedRect.position, color, new Vector2(uvMax.x, uvMin.y), new Vector2(outerUV.z, clipped.y));
					}
					clipped = uvMax;
					for (int col = 0; col < nTilesW; col++)
					{
						float step = _fillCenter ? tileWidth + _interval : tileWidth;
						float x1 = xMin + col * step;
						float x2 = xMin + (col + 1) * step;
						if (_direction == Direction.Vertical)
						{
							x2 = xMax;
						}
						else if (x2 > xMax)
						{
							clipped.x = uvMin.x + (float)((uvMax.x - uvMin.x) * (xMax - x1) / (x2 - x1));
							x2 = xMax;
						}
						// Bottom and top strips, using the outer UV rows.
						AddQuad(toFill, new Vector2(x1, 0f) + pixelAdjustedRect.position, new Vector2(x2, yMin) + pixelAdjustedRect.position, color, new Vector2(uvMin.x, outerUV.y), new Vector2(clipped.x, uvMin.y));
						AddQuad(toFill, new Vector2(x1, yMax) + pixelAdjustedRect.position, new Vector2(x2, pixelAdjustedRect.height) + pixelAdjustedRect.position, color, new Vector2(uvMin.x, uvMax.y), new Vector2(clipped.x, outerUV.w));
					}
					// The four corners map to the sprite's outer UV corners unrepeated.
					AddQuad(toFill, new Vector2(0f, 0f) + pixelAdjustedRect.position, new Vector2(xMin, yMin) + pixelAdjustedRect.position, color, new Vector2(outerUV.x, outerUV.y), new Vector2(uvMin.x, uvMin.y));
					AddQuad(toFill, new Vector2(xMax, 0f) + pixelAdjustedRect.position, new Vector2(pixelAdjustedRect.width, yMin) + pixelAdjustedRect.position, color, new Vector2(uvMax.x, outerUV.y), new Vector2(outerUV.z, uvMin.y));
					AddQuad(toFill, new Vector2(0f, yMax) + pixelAdjustedRect.position, new Vector2(xMin, pixelAdjustedRect.height) + pixelAdjustedRect.position, color, new Vector2(outerUV.x, uvMax.y), new Vector2(uvMin.x, outerUV.w));
					AddQuad(toFill, new Vector2(xMax, yMax) + pixelAdjustedRect.position, new Vector2(pixelAdjustedRect.width, pixelAdjustedRect.height) + pixelAdjustedRect.position, color, new Vector2(uvMax.x, uvMax.y), new Vector2(outerUV.z, outerUV.w));
					return;
				}
				return;
			}
			// One quad with UVs scaled by the tile count lets a Repeat-wrapped texture tile
			// itself: span 180 over tile 60 scales by 3, only along the chosen direction.
			Vector2 uvScale = new Vector2((xMax - xMin) / tileWidth, (yMax - yMin) / tileHeight);
			if (_direction == Direction.Horiazontal)
			{
				uvScale.y = 1f;
			}
			else
			{
				uvScale.x = 1f;
			}
			AddQuad(toFill, new Vector2(xMin, yMin) + pixelAdjustedRect.position, new Vector2(xMax, yMax) + pixelAdjustedRect.position, color, Vector2.Scale(uvMin, uvScale), Vector2.Scale(uvMax, uvScale));
		}

		private static Vector4 GetAdjustedBorders(Vector4 border, Rect rect)
		{
			// Pass 0 checks left and right (x, z), pass 1 bottom and top (y, w); a width of 30
			// with borders 20 and 20 scales both by 0.75 to 15.
			for (int i = 0; i <= 1; i++)
			{
				float combinedBorders = border[i] + border[i + 2];
				if (rect.size[i] < combinedBorders && !combinedBorders.Equals(0f))
				{
					float borderScaleRatio = rect.size[i] / combinedBorders;
					border[i] *= borderScaleRatio;
					border[i + 2] *= borderScaleRatio;
				}
			}
			return border;
		}

		/// <summary>
		/// Vertices go bottom-left, top-left, top-right, bottom-right, and two triangles share the
		/// diagonal from the first to the third.
		/// </summary>
		private static void AddQuad(VertexHelper vertexHelper, Vector2 posMin, Vector2 posMax, Color32 color, Vector2 uvMin, Vector2 uvMax)
		{
			int currentVertCount = vertexHelper.currentVertCount;
			vertexHelper.AddVert(new Vector3(posMin.x, posMin.y, 0f), color, new Vector2(uvMin.x, uvMin.y));
			vertexHelper.AddVert(new Vector3(posMin.x, posMax.y, 0f), color, new Vector2(uvMin.x, uvMax.y));
			vertexHelper.AddVert(new Vector3(posMax.x, posMax.y, 0f), color, new Vector2(uvMax.x, uvMax.y));
			vertexHelper.AddVert(new Vector3(posMax.x, posMin.y, 0f), color, new Vector2(uvMax.x, uvMin.y));
			vertexHelper.AddTriangle(currentVertCount, currentVertCount + 1, currentVertCount + 2);
			vertexHelper.AddTriangle(currentVertCount + 2, currentVertCount + 3, currentVertCount);
		}

		protected override void UpdateMaterial()
		{
			base.UpdateMaterial();
			// Clears any alpha texture left from an earlier sprite.
			if (!sprite)
			{
				canvasRenderer.SetAlphaTexture(null);
				return;
			}
			Texture2D associatedAlphaSplitTexture = sprite.associatedAlphaSplitTexture;
			canvasRenderer.SetAlphaTexture(associatedAlphaSplitTexture ? associatedAlphaSplitTexture : null);
		}

		#region IImage
		bool IImage.enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}
		#endregion
	}
}

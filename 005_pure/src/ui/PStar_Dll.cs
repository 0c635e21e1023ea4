/*
 * Draws a row or grid of star icons as one mesh, where the first countActive stars use sprite and
 * the rest use baseSprite. Every setter marks the graphic dirty only when its value changes, so
 * Unity rebuilds the mesh through OnPopulateMesh. OnPopulateMesh either spreads the grid over the
 * whole rect (Auto) or builds a rect sized from the sprite and interval and aligns it inside
 * (Assign), then calls draw. The ILayoutElement members report that computed size to layout
 * groups, but only in Assign mode. The IValueField members let callers set the active and total
 * counts as plain ints.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PStar_Dll : MaskableGraphic, IUIElement, ILayoutElement, IValueField<int>, IValueField<int,int>
	{
		[SerializeField]
		private int _countStar = 10;

		public int countStar
		{
			get { return _countStar; }
			set
			{
				if(_countStar != value)
				{
					_countStar = value;
					SetVerticesDirty();
				}
			}
		}

		[SerializeField]
		private int _countActive;

		public int countActive
		{
			get { return _countActive; }
			set
			{
				if(_countActive != value)
				{
					_countActive = value;
					SetVerticesDirty();
				}
			}
		}

		[SerializeField]
		private Sprite _baseSprite;

		public Sprite baseSprite
		{
			get { return _baseSprite; }
			set
			{
				if(_baseSprite != value)
				{
					_baseSprite = value;
					SetAllDirty();
				}
			}
		}

		[SerializeField]
		private Sprite _sprite;

		/// <summary>
		/// Texture and material both come from _sprite, so its setter marks everything dirty rather
		/// than only the vertices.
		/// </summary>
		public Sprite sprite
		{
			get { return _sprite; }
			set
			{
				if(_sprite != value)
				{
					_sprite = value;
					SetAllDirty();
				}
			}
		}

		/// <summary>
		/// Zero means no column limit: all stars go on one row.
		/// </summary>
		[SerializeField]
		private int _maxCol;

		public int maxColumn
		{
			get { return _maxCol; }
			set
			{
				if(_maxCol != value)
				{
					_maxCol = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>
		/// Auto fits the grid to the whole rect and ignores interval, alignH and alignV; Assign
		/// sizes the grid from the sprite size and interval, then places it with alignH and alignV.
		/// </summary>
		public enum AlignMode
		{
			Auto,
			Assign
		}

		[SerializeField]
		private AlignMode _mode;

		public AlignMode alignMode
		{
			get { return _mode; }
			set
			{
				if(_mode != value)
				{
					_mode = value;
					SetVerticesDirty();
				}
			}
		}

		public enum ALignH
		{
			Left,
			Mid,
			Right,
		}

		[SerializeField]
		private ALignH _alignH;

		public ALignH alignH
		{
			get { return _alignH; }
			set
			{
				if(_alignH != value)
				{
					_alignH = value;
					SetVerticesDirty();
				}
			}
		}

		public enum AlignV
		{
			Top,
			Center,
			Bottom
		}

		[SerializeField]
		private AlignV _alignV = AlignV.Center;

		public AlignV alignV
		{
			get { return _alignV; }
			set
			{
				if(_alignV != value)
				{
					_alignV = value;
					SetVerticesDirty();
				}
			}
		}

		[SerializeField]
		private Vector2 _interval = Vector2.zero;

		public Vector2 interval
		{
			get { return _interval; }
			set
			{
				if(_interval != value)
				{
					_interval = value;
					SetVerticesDirty();
				}
			}
		}


		/// <summary>
		/// Stars drawn with _baseSprite apply their UVs to this same texture, since one Graphic
		/// binds a single texture.
		/// </summary>
		public override Texture mainTexture
		{
			get
			{
				if(_sprite)
				{
					return _sprite.texture;
				}

				// Use texture alpha blended with color alpha (UI/Default)
				if(material != null && material.mainTexture != null)
					return material.mainTexture;

				return s_WhiteTexture;
			}
		}

		/// <summary>
		/// An assigned material wins; otherwise a sprite with an alpha-split texture gets the ETC1
		/// material, which reads alpha from the separate texture set in UpdateMaterial.
		/// </summary>
		public override Material material
		{
			get
			{
				if(m_Material != null)
					return m_Material;

				if(_sprite != null && _sprite.associatedAlphaSplitTexture != null)
					return Image.defaultETC1GraphicMaterial;

				return defaultMaterial;
			}
			set
			{
				base.material = value;
			}
		}

		/// <summary>
		/// Lays out the stars as a grid in rect, with the first star at the top-left and the last
		/// column's right edge on rect's right edge. Cell spacing comes from _sprite's size, while
		/// each quad takes the size of the sprite it draws.
		/// </summary>
		private void draw(VertexHelper vh, Rect rect)
		{
			vh.Clear();
			var vertex = pure.utils.mathTools.VectorMath.vertex;
			var col = _maxCol == 0 ? _countStar : Mathf.Min(_countStar, _maxCol);
			// The step spreads the leftover width over the gaps: with rect width 116, sprite width
			// 20 and 5 columns, x = (116 - 20) / 4 = 24.
			var x = col <= 1 ? _sprite.rect.width : (rect.width - _sprite.rect.width) / (col - 1);

			var row = _maxCol == 0 ? 1 : Mathf.CeilToInt((float)_countStar / _maxCol);
			var y = row <= 1 ? _sprite.rect.height : (rect.height - _sprite.rect.height) / (row - 1);

			for(int i = 0; i < _countStar; i++)
			{
				// A star whose chosen sprite is missing is skipped, so it leaves an empty cell.
				var sp = i < _countActive ? _sprite : _baseSprite;
				if(!sp)
				{
					continue;
				}
				float x0 = i % col * x + rect.x;
				var width = sp.rect.width;
				var height = sp.rect.height;
				// i / col gives the row index, and rows go down from rect.yMax: with col 5, star 7
				// is on row 1 at column 2.
				float y0 = rect.yMax - ((int)((float)i / col) * y) - height;

				var uv = pure.utils.mathTools.RectMath2F.CaculateBoundary(sp.uv);
				vertex[0] = new UIVertex()
				{
					position = new Vector3(x0, y0, 0),
					uv0 = new Vector2(uv.x, uv.y),
					color = color,
				};

				vertex[1] = new UIVertex()
				{
					position = new Vector3(x0 + width, y0, 0),
					uv0 = new Vector2(uv.xMax, uv.y),
					color = color,
				};

				vertex[2] = new UIVertex()
				{
					position = new Vector3(x0 + width, y0 + height, 0),
					uv0 = new Vector2(uv.xMax, uv.yMax),
					color = color,
				};

				vertex[3] = new UIVertex()
				{
					position = new Vector3(x0, y0 + height, 0),
					uv0 = new Vector2(uv.x, uv.yMax),
					color = color
				};

				vh.AddUIVertexQuad(vertex);
			}
		}

		/// <summary>
		/// Returns before draw when _sprite is missing, because draw and the size helpers read
		/// _sprite.rect.
		/// </summary>
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			if(!_sprite)
			{
				return;
			}
			var rect = GetPixelAdjustedRect();
			if(_mode == AlignMode.Auto)
			{
				draw(vh, rect);
				return;
			}
			// In Assign mode the grid keeps its natural size and is only placed inside the
			// pixel-adjusted rect; draw then recovers the spacing from that size.
			var height = calculdate_height();
			var width = calculate_width();
			var r = new Rect(0, 0, width, height);
			switch(_alignH)
			{
				case ALignH.Left:
					r.x = rect.x;
					break;
				case ALignH.Mid:
					r.x = (rect.width - width) * 0.5f + rect.x;
					break;
				case ALignH.Right:
					r.x = rect.xMax - width;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			switch(_alignV)
			{
				case AlignV.Top:
					r.y = rect.yMax - height;
					break;
				case AlignV.Center:
					r.y = (rect.height - height) * 0.5f + rect.y;
					break;
				case AlignV.Bottom:
					r.y = rect.y;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			draw(vh, r);
		}

		/// <summary>
		/// With sprite width 20, 5 columns and interval.x 4 this gives 100 + 16 = 116, so draw's
		/// step is 20 + 4 = 24, i.e. sprite width plus interval.
		/// </summary>
		float calculate_width()
		{
			var col = _maxCol == 0 ? _countStar : Mathf.Min(_maxCol, _countStar);
			return _sprite.rect.width * col + _interval.x * (col - 1);
		}

		float calculdate_height()
		{
			//row
			var row = _maxCol == 0 ? 1 : Mathf.CeilToInt((float)_countStar / _maxCol);
			return _sprite.rect.height * row + _interval.y * (row - 1);
		}

		private Vector2 _preferSize;

		/// <summary>
		/// Auto mode reports no preferred width, because the stars fill whatever rect they get.
		/// </summary>
		public void CalculateLayoutInputHorizontal()
		{
			if(_mode == AlignMode.Auto || !_sprite)
			{
				_preferSize.x = 0;
				return;
			}
			_preferSize.x = calculate_width();
		}

		public void CalculateLayoutInputVertical()
		{
			if(!_sprite)
			{
				_preferSize.y = 0;
				return;
			}
			_preferSize.y = calculdate_height();
		}

		public float minWidth
		{
			get
			{
				if(_mode == AlignMode.Auto)
				{
					return 0;
				}
				return _preferSize.x;
			}
		}

		public float preferredWidth
		{
			get
			{
				if(_mode == AlignMode.Auto)
				{
					return 0;
				}
				return _preferSize.x;
			}
		}

		public float flexibleWidth { get { return -1; } }

		public float minHeight
		{
			get
			{
				if(_mode == AlignMode.Auto)
				{
					return 0;
				}
				return _preferSize.y;
			}
		}

		public float preferredHeight
		{
			get
			{
				if(_mode == AlignMode.Auto)
				{
					return 0;
				}
				return _preferSize.y;
			}
		}

		public float flexibleHeight { get { return -1; } }

		public int layoutPriority { get { return 0; } }

		protected virtual Texture2D GetAlphaSplitTexuture()
		{
			if(!_sprite) return null;
			return _sprite.associatedAlphaSplitTexture;
		}

		/// <summary>
		/// The alpha texture is cleared when there is no sprite, and it is set only when the sprite
		/// has an alpha-split texture.
		/// </summary>
		protected override void UpdateMaterial()
		{
			base.UpdateMaterial();

			if(!_sprite)
			{
				canvasRenderer.SetAlphaTexture(null);
				return;
			}

			var alphaSplitTexture = GetAlphaSplitTexuture();

			if(!alphaSplitTexture)
				return;

			canvasRenderer.SetAlphaTexture(alphaSplitTexture);
		}
		void IValueField<int>.SetValue(int val)
		{
			countActive = val;
		}

		int IValueField<int>.GetValue()
		{
			return _countActive;
		}

		/// <summary>
		/// key becomes the active count and val the total count; countStar is set first.
		/// </summary>
		void IValueField<int, int>.SetValue(int key, int val)
		{
			countStar = val;
			countActive = key;
		}

		int IValueField<int, int>.GetValue(int key)
		{
			return _countActive;
		}

		string IUIElement.name
		{
			get { return name; }
		}

		Transform IUIElement.transform
		{
			get { return transform; }
		}
	}
}

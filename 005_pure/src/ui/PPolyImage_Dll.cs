/*
 * Draws its sprite as a rectangle, a polygon-approximated round shape or a rounded rectangle on a
 * canvas. Mesh building and hit testing are handed to ImageFiller_Rect, ImageFiller_Round or
 * ImageFiller_RoundRect, chosen by shape. Property setters clamp where needed, compare with the
 * stored value, and mark vertices or material dirty only on change, so the canvas rebuild then
 * calls OnPopulateMesh or GetModifiedMaterial. The class also reports a preferred layout size from
 * the sprite's pixel rect and binds alpha-split textures. In hole mode it swaps in an inverted
 * stencil material.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace pure.ui
{
	[XLua.LuaCallCSharp]
	public abstract class PPolyImage_Dll : MaskableGraphic, IUIElement, IImage, ILayoutElement, ICanvasRaycastFilter,IValueField<float>,IValueField<Color>
	{
		#region fields

		[Range(3, 60)][SerializeField] private int      _numEdge    = 20;
		[Range(0.1f, 100)][SerializeField] private float      _thickness  = 10;
		[SerializeField] private  bool       _keepAspect = true;
		[SerializeField] private  bool       _fillCenter = true;
		[SerializeField] private  bool       _clockWise  = true;
		[SerializeField] private  Vector2    _ellipse    = Vector2.zero;
		[Range(0, 360)][SerializeField] private float      _startAngle = 0;
		[SerializeField] private  ImageShape _shape;
		[SerializeField] private  Sprite _sprite;
		[Range(0, 1)][SerializeField] private float    _fillAmount = 1;
		[SerializeField] private  Vector2    _skew        = Vector2.zero;
		#endregion

		#region props

		public int numEdge
		{
			get { return _numEdge; }
			set
			{
				// Values below 3 become 3; there is no upper clamp here, since the Range attribute
				// only limits the inspector.
				value = (value < 3) ? 3 : value;
				if (value != _numEdge)
				{
					_numEdge = value;
					SetVerticesDirty();
				}
			}
		}

		public float startAngle
		{
			get { return _startAngle; }
			set
			{
				// Stored in degrees between 0 and 360 and converted to radians only in
				// OnPopulateMesh.
				value = Mathf.Clamp(value, 0, 360);
				if (!value.Equals(_startAngle))
				{
					_startAngle = value;
					SetVerticesDirty();
				}
			}
		}

		public float thickness
		{
			get { return _thickness; }
			set
			{
				// Not clamped; it is used only by the unfilled Rect and Round paths and by the
				// Round hit test.
				if (!value.Equals(_thickness))
				{
					_thickness = value;
					SetVerticesDirty();
				}
			}
		}

		public ImageShape shape
		{
			get { return _shape; }
			set
			{
				if (_shape != value)
				{
					_shape = value;
					SetVerticesDirty();
				}
			}
		}

		public bool keepAspect
		{
			get { return _keepAspect; }
			set
			{
				if (_keepAspect != value)
				{
					_keepAspect = value;
					SetVerticesDirty();
				}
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

		public bool clockWise
		{
			get { return _clockWise; }
			set
			{
				if (_clockWise != value)
				{
					_clockWise = value;
					SetVerticesDirty();
				}
			}
		}

		public Vector2 ellipse
		{
			get { return _ellipse; }
			set
			{
				if (_ellipse != value)
				{
					_ellipse = value;
					SetVerticesDirty();
				}
			}
		}

		public Sprite sprite
		{
			get { return _sprite; }
			set
			{
				if (_sprite != value)
				{
					_sprite = value;
					// A new sprite changes the texture and possibly the alpha-split material, so
					// both material and vertices are rebuilt.
					SetMaterialDirty();
					SetVerticesDirty();
				}
			}
		}

		public Sprite overrideSprite { get; set; }

		public float fillAmount
		{
			get { return _fillAmount; }
			set
			{
				value = Mathf.Clamp01(value);
				// Changes are detected against the stored _fillAmount.
				if (!value.Equals(_fillAmount))
				{
					_fillAmount = value;
					SetVerticesDirty();
				}
			}
		}

		public Vector2 skew
		{
			get { return _skew; }
			set
			{
				if (_skew != value)
				{
					_skew = value;
					SetVerticesDirty();
				}
			}
		}

		#endregion

		#region overrides

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			// Without a sprite the mesh is emptied, so nothing is drawn.
			if (!sprite)
			{
				toFill.Clear();
				return;
			}
			switch (shape)
			{
				case ImageShape.Rect:
					if (_fillCenter)
						ImageFiller_Rect.Fill(this, sprite, toFill, _keepAspect, _skew);
					else
						ImageFiller_Rect.Fill(this, sprite, toFill, _keepAspect, _skew, _thickness);
					break;
				case ImageShape.Round:
					// Only the Round shape uses startAngle, numEdge, fillAmount and clockWise.
					// RoundRect ignores fillCenter, thickness and fillAmount.
					if (_fillCenter)
						ImageFiller_Round.Fill(this, sprite, toFill, _startAngle * Mathf.Deg2Rad, numEdge, _fillAmount, _skew, _clockWise);
					else
						ImageFiller_Round.Fill(this, sprite, toFill, _startAngle * Mathf.Deg2Rad, numEdge, _thickness, _fillAmount, _skew, clockWise);
					break;
				case ImageShape.RoundRect:
					ImageFiller_RoundRect.Fill(this, sprite, toFill, _ellipse, _skew, _keepAspect);
					break;
				default:
					// Any shape value outside the three handled cases throws during mesh rebuild.
					throw new ArgumentOutOfRangeException();
			}
		}

		public  bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			// Without a sprite, or with a screen point that does not map into the rect plane, the
			// graphic never takes raycasts.
			if (_sprite == null) return false;
			var localPosition = Vector2.zero;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out localPosition))
				return false;
			switch (shape)
			{
				case ImageShape.Rect:
					return ImageFiller_Rect.HitTest(localPosition, this, _sprite);
				case ImageShape.Round:
					return ImageFiller_Round.HitTest(localPosition, this, _sprite, _thickness, _fillCenter);
				case ImageShape.RoundRect:
					return ImageFiller_RoundRect.HitTest(localPosition, this, _sprite);
				// Unknown shapes reject hits instead of throwing, unlike OnPopulateMesh.
				default: return false;
			}
		}

		#endregion

		#region valueprop

		void IValueField<Color>.SetValue(Color val)
		{
			// The Color value field maps to the graphic's tint.
			color = val;
		}

		Color IValueField<Color>.GetValue()
		{
			return color;
		}

		public void SetValue(float val)
		{
			// The float value field drives fillAmount, so incoming values are clamped to 0–1.
			this.fillAmount = val;
		}

		public float GetValue()
		{
			return this._fillAmount;
		}

		#endregion

		/// <summary>
		/// Layout sizes are computed on demand in the properties below, so there is nothing to
		/// precompute.
		/// </summary>
		public void CalculateLayoutInputHorizontal()
		{
		}

		public void CalculateLayoutInputVertical()
		{
		}

		/// <summary>
		/// Ratio of the sprite's pixels per unit to the canvas reference, each defaulting to 100.
		/// For example, a 200-ppu sprite on a 100-reference canvas gives 2, so a 256-pixel-wide
		/// sprite prefers a width of 128.
		/// </summary>
		public float pixelsPerUnit
		{
			get
			{
				float spritePixelsPerUnit = 100;
				if (sprite)
					spritePixelsPerUnit = sprite.pixelsPerUnit;

				float referencePixelsPerUnit = 100;
				if (canvas)
					referencePixelsPerUnit = canvas.referencePixelsPerUnit;

				return spritePixelsPerUnit / referencePixelsPerUnit;
			}
		}

		#region  svn 补丁

		protected override void UpdateMaterial()
		{
			base.UpdateMaterial();

			if (!this.sprite)
			{
				// The alpha texture is cleared when there is no sprite. A sprite without a split
				// alpha texture returns before SetAlphaTexture, so no new alpha texture is set.
				canvasRenderer.SetAlphaTexture(null);
				return;
			}

			Texture2D alphaTex = sprite.associatedAlphaSplitTexture;

			if (alphaTex == null)
				return;

			canvasRenderer.SetAlphaTexture(alphaTex);
		}


		#endregion

		#region 挖洞补丁

		/// <summary>
		/// 是否进入遮罩挖洞模式
		/// </summary>
		[SerializeField]
		private bool _hole = false;

		public bool hole
		{
			get { return _hole; }
			set
			{
				if (_hole == value) return;
				_hole = value;
				SetMaterialDirty();
			}
		}

		public override Material material
		{
			get
			{
				// An explicitly assigned material wins. Otherwise, sprites with a split alpha
				// texture use the ETC1 default material, which samples that texture, and all other
				// sprites use the default material.
				if (m_Material)
					return m_Material;
				if (this._sprite && this._sprite.associatedAlphaSplitTexture != null )
					return UnityEngine.UI.Image.defaultETC1GraphicMaterial;
				return defaultMaterial;
			}
			set { base.material = value; }
		}

		public override Texture mainTexture
		{
			// Falls back to the white texture so a sprite-less graphic still has a texture.
			get { return _sprite == null ? s_WhiteTexture : _sprite.texture; }
		}


		public override Material GetModifiedMaterial(Material baseMaterial)
		{
			// Outside hole mode the standard masking material from MaskableGraphic is used.
			if (!_hole) return base.GetModifiedMaterial(baseMaterial);
			return get_holematerial(baseMaterial);
		}


		/// <summary>
		/// 构建挖洞遮罩模式
		/// </summary>
		/// <param name="baseMaterial"></param>
		/// <returns></returns>
		private Material get_holematerial(Material baseMaterial)
		{
			var currentMat = baseMaterial;
			// Stencil depth is recomputed only when the base class flags it. A non-maskable
			// graphic gets depth 0 and keeps the base material.
			if (m_ShouldRecalculateStencil)
			{
				var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
				m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
				m_ShouldRecalculateStencil = false;
			}
			var maskComponent = GetComponent<Mask>();
			if (m_StencilValue > 0)
			{
				// An active Mask on this same object leaves the base material untouched.
				if (maskComponent == null || !maskComponent.IsActive())
				{
					// Uses NotEqual instead of the usual Equal test, so pixels draw only where the
					// stencil does not hold the enclosing mask's value. For example, depth 2 gives
					// reference and read mask (1<<2)-1 = 3.
					var maskMat = StencilMaterial.Add(currentMat, (1 << m_StencilValue) - 1, StencilOp.Keep,
						CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
					// StencilMaterial is reference-counted, so the previous mask material is
					// released before the new one replaces it.
					StencilMaterial.Remove(m_MaskMaterial);
					m_MaskMaterial = maskMat;
					currentMat     = m_MaskMaterial;
				}
			}
			return currentMat;
		}

		#endregion

		#region LayoutProps

		public float minWidth { get { return 0; } }

		public float preferredWidth
		{
			// Sprite pixel width divided by pixelsPerUnit; 0 without a sprite.
			get { return sprite == null ? 0 : sprite.rect.size.x/pixelsPerUnit; }
		}

		/// <summary>
		/// -1 tells the layout system this element takes no flexible space.
		/// </summary>
		public float flexibleWidth { get { return -1; } }

		public float minHeight { get { return 0; } }

		public float preferredHeight
		{
			get { return sprite == null ? 0 : sprite.rect.size.y/ this.pixelsPerUnit; }
		}

		public float flexibleHeight { get { return -1; } }

		public int layoutPriority { get { return 0; } }

		#endregion

		#region interfaces

		string IUIElement.name
		{
			get { return this.name; }
		}

		Transform IUIElement.transform
		{
			get { return this.transform; }
		}

		bool IImage.enabled
		{
			// Maps IImage.enabled onto Behaviour.enabled.
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		#endregion
	}
}

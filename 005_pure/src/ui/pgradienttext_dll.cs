/*
 * Rebuilds the glyph mesh that the base Text produces so that each character is painted with a
 * multi-stop gradient, which can be rotated. OnPopulateMesh lets the base class emit four vertices
 * per character, copies them out and clears the mesh. Depending on FillMode, it then builds
 * gradient bands over one character, one line or the whole text. CaculateColorArea turns each pair
 * of neighbouring colour keys into a band stored in the shared _colorAreas array. PaintCharacter
 * must run after it, clipping every band against a character's rectangle and emitting the clipped
 * pieces as new triangles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using pure.lang;
using pure.utils.mathTools;
using pure.utils.memory;


namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PGradientText_Dll : Text, IUIElement, ILangElement, IValueField<string>
	{
		/// <summary>
		/// Scratch quads shared by every instance and reused for each character. Two buffers are
		/// needed because FillLine holds the current character in charQuad0 while DrawSingleLine,
		/// called before that character is stored, walks the previous line through charQuad1;
		/// sharing one buffer would overwrite the current character.
		/// </summary>
		private static UIVertex[] charQuad0 = new UIVertex[ 4 ];
		private static UIVertex[] charQuad1 = new UIVertex[ 4 ];

		[SerializeField]
		private Gradient _gradient = new Gradient();

		[SerializeField]
		private float _rotate;
		public float rotate
		{
			set
			{
				// Assigning the same angle again skips the rebuild; any real change marks the
				// vertices dirty so OnPopulateMesh runs with the new rotation.
				if( !_rotate.Equals( value ) )
				{
					_rotate = value;
					SetVerticesDirty();
				}
			}
			get { return _rotate; }
		}

		[SerializeField]
		private FillMode _fillMode;
		public FillMode fillMode
		{
			set
			{
				if( _fillMode != value )
				{
					_fillMode = value;
					SetVerticesDirty();
				}
			}
			get { return _fillMode; }
		}
		public Gradient gradient
		{
			set
			{
				// Only assigning a different Gradient instance marks the mesh dirty; editing keys
				// on the instance already held does not pass through this setter.
				if( _gradient != value )
				{
					_gradient = value;
					SetVerticesDirty();
				}
			}
			get { return _gradient; }
		}

		[SerializeField]
		private Boolean _multiLang = true;
		public Boolean multiLang
		{
			set
			{
				_multiLang = value;
			}
			get { return _multiLang; }
		}

		String IUIElement.name
		{
			get { return base.name; }
		}

		Transform IUIElement.transform
		{
			get { return base.transform; }
		}

		// langKey相当于唯一标识，文本是约定俗成的语言key
		[SerializeField]
		private string _langKey = string.Empty;
		public String langContent { get { return text; } }
		public String langKey
		{
			set
			{
				_langKey = value;
		   }
			get { return _langKey; }
		}
		/// <summary>
		/// Goes through the text property, so the base Text marks itself dirty and the gradient
		/// mesh is rebuilt with the restored string.
		/// </summary>
		public void Restore( String val )
		{
			text = val;
		}

		#region IValueField
		void IValueField<string>.SetValue( String val )
		{
			text = val;
		}
		String IValueField<string>.GetValue()
		{
			// Reads the serialized backing field of Text directly rather than the text property.
			return base.m_Text;
		}
		#endregion

		protected override void OnPopulateMesh( VertexHelper toFill )
		{
			// The base call fills toFill with four vertices per character, and every fill mode
			// below reads them back in groups of four.
			base.OnPopulateMesh( toFill );
			// With fewer than two keys there is no pair to form a band, so the plain base mesh is
			// kept.
			if( _gradient.colorKeys.Length < 2 )
			{
				return;
			}

			// 父类使用了（OnPopulateMesh函数） _disableFontTextureRebuiltCallback = true
			// 如果调用 VertexHelper.Clear()  SendWillRenderCanvases 会调用基类的OnPopulateMesh导致死循环
			// 这里我们将基类禁用
			m_DisableFontTextureRebuiltCallback = true;
			try
			{
				switch( _fillMode )
				{
					case FillMode.Single:
						FillSingle( toFill );
						break;
					case FillMode.Line:
						FillLine( toFill );
						break;
					case FillMode.All:
						FillColorAll( toFill );
						break;
				}
			}
			finally
			{
				// Restored in finally so that a throwing fill does not leave the font rebuild
				// callback disabled for later rebuilds.
				m_DisableFontTextureRebuiltCallback = false;
			}
		}

		private void FillSingle( VertexHelper toFill )
		{
			using( var verts = default( RecycleListVO< UIVertex > ) )
			{
				// Every base vertex is copied into verList first, because toFill.Clear below
				// discards them before the characters are repainted.
				var count = toFill.currentVertCount;
				var verList = verts.list;
				verList.Capacity = count;
				UIVertex verTemp = new UIVertex();
				// 记录原始顶点数据
				for( int i = 0; i < count; i++ )
				{
					toFill.PopulateUIVertex( ref verTemp, i );
					verList.Add( verTemp );
				}
				// Clearing after the copy and before painting keeps the original glyph quads from
				// being drawn underneath the repainted pieces.
				toFill.Clear();
				//遍历每个字符
				for( int i = 0; i < count; i += 4 )
				{
					charQuad0[ 0 ] = verList[ i ];
					charQuad0[ 1 ] = verList[ i + 1 ];
					charQuad0[ 2 ] = verList[ i + 2 ];
					charQuad0[ 3 ] = verList[ i + 3 ];

					// In Single mode the bands are rebuilt from each character's own boundary, so
					// every character shows the full gradient.
					var rect = RectMath2F.CaculateBoundary( charQuad0 );
					// 构造渐变矩阵
					var matrix = MatrixUtils.BuildGradientBox( rect, _rotate );
					CaculateColorArea( matrix, rect );
					// The inverse is passed down to CalCharVert, where each new vertex is coloured
					// by mapping its position back into gradient space.
					var inv = matrix.inverse;

					PaintCharacter( toFill, charQuad0, inv );
				}
			}
		}

		// 逐行填充—使用x方向上的极值点判定是否同行
		// 该方法依赖Text组件生成顶点的具体顺序，实现偏脆弱
		private void FillLine( VertexHelper toFill )
		{
			var count = toFill.currentVertCount;
			using( var vers = default( RecycleListVO< UIVertex > ) )
			using( var templines = default( RecycleListVO< UIVertex > ) )
			{
				var verList = vers.list;
				verList.Capacity = count;
				var tempLine = templines.list;
				UIVertex verTemp = new UIVertex();
				// 记录原始顶点数据，并cleanup
				for( int i = 0; i < count; i++ )
				{
					toFill.PopulateUIVertex( ref verTemp, i );
					verList.Add( verTemp );
				}
				toFill.Clear();

				// Starting at negative infinity means the first character never closes a line.
				var xLastPos = float.NegativeInfinity;

				for( int i = 0; i < count; i += 4 )
				{
					charQuad0[ 0 ] = verList[ i ];
					charQuad0[ 1 ] = verList[ i + 1 ];
					charQuad0[ 2 ] = verList[ i + 2 ];
					charQuad0[ 3 ] = verList[ i + 3 ];

					var xPos = Mathf.Min( charQuad0[ 0 ].position.x, charQuad0[ 1 ].position.x, charQuad0[ 2 ].position.x, charQuad0[ 3 ].position.x );
					// A character whose leftmost x is smaller than the previous character's is
					// taken as the start of a new line, so the collected line is painted and
					// emptied. For example, leftmost x values of 0, 12 and 24 followed by 0 start
					// a second line at the fourth character.
					if( xPos < xLastPos )
					{
						DrawSingleLine( tempLine, toFill );
						tempLine.Clear();
					}
					tempLine.AddRange( charQuad0 );
					xLastPos = xPos;
				}
				// Paints the last line, which no later character closes.
				if( tempLine.Count != 0 )
				{
					DrawSingleLine( tempLine, toFill );
				}
			}
		}

		// 绘制单行所有字符
		private void DrawSingleLine( List< UIVertex > verts, VertexHelper toFill )
		{
			// Fewer than four vertices cannot hold even one character quad.
			if( verts.Count < 4 )
			{
				return;
			}
			// One set of bands is built from the boundary of the whole line and is shared by every
			// character on it.
			var rect = RectMath2F.CaculateBoundary( verts );
			var matrix = MatrixUtils.BuildGradientBox( rect, _rotate );
			var invMatrix = matrix.inverse;
			CaculateColorArea( matrix, rect );
			var count = verts.Count;
			for( int i = 0; i < count; i += 4 )
			{
				charQuad1[ 0 ] = verts[ i ];
				charQuad1[ 1 ] = verts[ i + 1 ];
				charQuad1[ 2 ] = verts[ i + 2 ];
				charQuad1[ 3 ] = verts[ i + 3 ];
				PaintCharacter( toFill, charQuad1, invMatrix );
			}
		}

		// 作整体的渐变
		private void FillColorAll( VertexHelper toFill )
		{
			using( var verts = default( RecycleListVO< UIVertex > ) )
			{
				var count = toFill.currentVertCount;
				var verList = verts.list;
				verList.Capacity = count;
				UIVertex vertTemp = new UIVertex();
				// 记录原始顶点数据
				for( int i = 0; i < count; i++ )
				{
					toFill.PopulateUIVertex( ref vertTemp, i );
					verList.Add( vertTemp );
				}

				//计算矩阵
				var fontRect = RectMath2F.CaculateBoundary( verList );
				var matrix = MatrixUtils.BuildGradientBox( fontRect, _rotate );
				CaculateColorArea( matrix, fontRect );
				var inv = matrix.inverse;

				toFill.Clear();
				//遍历每个字符
				for( int i = 0; i < count; i += 4 )
				{
					charQuad0[ 0 ] = verList[ i ];
					charQuad0[ 1 ] = verList[ i + 1 ];
					charQuad0[ 2 ] = verList[ i + 2 ];
					charQuad0[ 3 ] = verList[ i + 3 ];
					PaintCharacter( toFill, charQuad0, inv );
				}
			}
		}

		private void PaintCharacter( VertexHelper tofill, UIVertex[] qs, Matrix4x4 inv )
		{
			var rect = RectMath2F.CaculateBoundary( qs );
			for( int indexArea = 0; indexArea < _colorAreas.Length; indexArea++ )
			{
				// Each band is clipped against the character's axis-aligned boundary; the
				// resulting polygon becomes the piece painted in that band's colours.
				Vector2[] intersctContour = RectMath2F.PolygenIntersect( _colorAreas[ indexArea ].contours, rect );
				// 取交集不足3个点
				if( intersctContour.Length < 3 )
				{
					continue;
				}

				// The base index is recorded before adding vertices so the triangles below point
				// at this piece's vertices only.
				var indexBase = tofill.currentVertCount;
				for( int index = 0; index < intersctContour.Length; index++ )
				{
					tofill.AddVert( CalCharVert( intersctContour[ index ], qs, inv, _colorAreas[ indexArea ] ) );
				}
				// 如果顶点数大于3显然形成了多边形，要继续划分为三角形
				for( int index = 1; index < intersctContour.Length - 1; index++ )
				{
					// Fan triangulation: n points give n−2 triangles that share the first point.
					// For example, 5 points give (b,b+1,b+2), (b,b+2,b+3) and (b,b+3,b+4).
					tofill.AddTriangle( indexBase, indexBase + index, indexBase + index + 1 );
				}
			}
		}

		/// <summary>
		/// 计算在渐变矩阵下生成sdf顶点
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="quad"></param>
		/// <param name="inv"></param>
		/// <param name="colorArea"></param>
		/// <returns></returns>
		private static UIVertex CalCharVert( Vector2 pos, UIVertex[] quad, Matrix4x4 inv, ColorArea colorArea )
		{
			// Position is the clipped point itself. uv0 is interpolated between the uvs of quad[0]
			// and quad[2] using the point's fraction across the quad, so a point halfway across
			// gets a uv halfway between them.
			var tempVert = new UIVertex();
			tempVert.position = pos;

			// 插值出uv0
			Vector2 uvPos = default(Vector2);

			Vector3 leftBotPos = quad[ 0 ].position;
			Vector3 rightTopPos = quad[ 2 ].position;

			Vector2 leftBotUV = quad[ 0 ].uv0;
			Vector2 leftTopUV = quad[ 1 ].uv0;
			Vector2 rightTopUV = quad[ 2 ].uv0;

			// 此处处理sdf uv映射到四边形的不同绑定方式
			if( !rightTopUV.x.Equals( leftTopUV.x ) )
			{
				// When quad[2] and quad[1] differ in uv x, u follows the vertical fraction and v
				// the horizontal one; otherwise u follows x and v follows y.
				uvPos.x = Mathf.Lerp( leftBotUV.x, rightTopUV.x, ( pos.y - leftBotPos.y ) / ( rightTopPos.y - leftBotPos.y ) );
				uvPos.y = Mathf.Lerp( leftBotUV.y, rightTopUV.y, ( pos.x - leftBotPos.x ) / ( rightTopPos.x - leftBotPos.x ) );
			}
			else
			{
				uvPos.x = Mathf.Lerp( leftBotUV.x, rightTopUV.x, ( pos.x - leftBotPos.x ) / ( rightTopPos.x - leftBotPos.x ) );
				uvPos.y = Mathf.Lerp( leftBotUV.y, rightTopUV.y, ( pos.y - leftBotPos.y ) / ( rightTopPos.y - leftBotPos.y ) );
			}

			tempVert.uv0 = uvPos;
			// Colour is taken from the band, given the point and the inverse gradient matrix.
			tempVert.color = colorArea.Caculate( pos, inv );

			return tempVert;
		}

		/// <summary>
		/// Holds the bands for the most recent CaculateColorArea call only; each call overwrites
		/// them, so painting must follow the call for the same boundary.
		/// </summary>
		private ColorArea[] _colorAreas;

		/// <summary>
		/// 计算颜色区域 注意该用顶点坐标来计算映射区域，不要用uv来计算
		/// </summary>
		/// <param name="matrix"></param>
		/// <param name="rect"></param>
		private void CaculateColorArea( Matrix4x4 matrix, Rect rect )
		{
			var gradients = _gradient.colorKeys;
			var len = gradients.Length;
			// n colour keys give n−1 bands. The array is reallocated only when that count changes;
			// otherwise the existing band objects are reused.
			if( _colorAreas == null || _colorAreas.Length != len - 1 )
			{
				_colorAreas = new ColorArea[len - 1];
				for( int i = 0; i < _colorAreas.Length; i++ )
				{
					_colorAreas[ i ] = new ColorArea();
				}
			}

			for( int i = 0, j = 1; j < len; i++, j++ )
			{
				//找出第i个渐变色在svg坐标内的起始包围盒 顶点
				//单行渐变范围时横向渐变范围为全部 纵向根据_gradient随时变化
				var grectMin = gradients[ i ];
				var grectMax = gradients[ j ];

				// A band's two end colours come from evaluating the gradient at its two keys'
				// times.
				_colorAreas[ i ].a = _gradient.Evaluate( grectMin.time );
				_colorAreas[ i ].b = _gradient.Evaluate( grectMax.time );

				// 定位渐变的顶点
				var rectLT = rect;//包围整个画布的中的元素
									  // 决定了渐变起止位置
				rectLT.y = rect.y + rect.height * grectMin.time;
				// Each band spans the full width and a slice of the height set by the key times.
				// For example, a rect at y 0 with height 100 and keys at 0, 0.3 and 1 gives bands
				// covering y 0–30 and 30–100.
				rectLT.height = ( grectMax.time - grectMin.time ) * rect.height;

				_colorAreas[ i ].rect = rectLT;

				//包围盒矩阵变换到svg矩阵投影范围
				var contour = _colorAreas[ i ].contours;
				// The band's corners pass through the gradient matrix in the order (min,min),
				// (max,min), (max,max), (min,max), giving the rotated contour that PaintCharacter
				// clips against.
				contour[0] = matrix.MultiplyPoint( new Vector2( rectLT.x, rectLT.y ) );
				contour[1] = matrix.MultiplyPoint( new Vector2( rectLT.xMax, rectLT.y ) );
				contour[2] = matrix.MultiplyPoint( new Vector2( rectLT.xMax, rectLT.yMax ) );
				contour[3] = matrix.MultiplyPoint( new Vector2( rectLT.x, rectLT.yMax ) );
			}
		}

		/// <summary>
		/// Single gives each character its own gradient, Line one per detected line, and All one
		/// across the whole text.
		/// </summary>
		public enum FillMode
		{
			Single,
			Line,
			All,
		}
	}
}

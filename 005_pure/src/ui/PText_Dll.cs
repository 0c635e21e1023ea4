/*
 * A Text component that shortens overflowing text with a "..." suffix and rewrites named colors in
 * rich-text color tags to hex. When useEllipsis is set, OnPopulateMesh measures the text with the
 * cached generator, cuts it to the visible character count, and builds the mesh from the cut
 * string while leaving text unchanged. Text arriving through the language or value interfaces goes
 * through transfer_color when rich text is on.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using pure.database.config;
using pure.lang;
using pure.utils.color;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PText_Dll : UnityEngine.UI.Text, IUIElement, ILangElement,
		IValueField<string>, IValueField<Color>
	{
		[BlackList]
		public ColorPlatter colorPlatter;

		//多语言
		[SerializeField]
		private bool _multiLang = true;

		public bool multiLang
		{
			set { _multiLang = value; }
			get { return _multiLang; }
		}

		public string langContent
		{
			get { return text; }
		}

		[SerializeField]
		private string _langKey = string.Empty;
		public string langKey
		{
			set { _langKey = value; }
			get { return _langKey; }
		}

		/// <summary>
		/// Only affects the drawn mesh; text and langContent keep the full string.
		/// </summary>
		public bool useEllipsis = false;

		public static string POST_FIX = "...";
		static readonly StringBuilder sb_0 = new StringBuilder();
		static readonly StringBuilder sb_1 = new StringBuilder();
		static readonly UIVertex[] s_temp_verts = new UIVertex[4];

		/// <summary>
		/// Runs the generator over the full string to learn how many characters fit, then rebuilds
		/// the string in sb_0 up to that count. It reuses static builders, so it is not reentrant.
		/// </summary>
		private string ellipsis(string src)
		{
			sb_0.Length = 0;
			if(string.IsNullOrEmpty(src))
			{
				return string.Empty;
			}
			TextGenerator generator = cachedTextGenerator;
			TextGenerationSettings settings = GetGenerationSettings(rectTransform.rect.size);
			generator.PopulateWithErrors(src, settings, gameObject);
			int limited_count = generator.characterCountVisible;
			if(limited_count == 0)
			{
				return string.Empty;
			}
			if(src.Length <= limited_count)
			{
				return src;
			}
			//字符串全部文字,排除前后标签长度，因为不可见，而生成器
			if(!supportRichText)
			{
				// For example, with 5 visible characters "abcdefgh" becomes "abcd...", keeping one
				// fewer character than fits.
				return src.Substring(0, limited_count - 1) + POST_FIX;
			}

			/***********works with Color tag only support single line *********/
			var c = src.Length;

			//迭代字符
			bool need_close = false;
			bool cut = false;
			int i = 0;
			int visible = 0, keep_len = 0, keep_i = 0;
			bool keep_close = false;

			// Tags are copied into the result without counting as visible characters; visible
			// counts only real characters.
			while(i < c)
			{
				var _char = src[i];
				if(_char == '<')
				{
					string str;
					if(read_symbol(src, ref i, out str))
					{
						// need_close is true after any tag other than a color close tag, so a cut
						// inside it appends a closing tag.
						sb_0.Append(str);

						//if exist a beforetag than will be close
						need_close = str != "</color>";
						continue;
					}
				}
				sb_0.Append(_char);
				i++;
				visible++;
				// Snapshots the result one character short of the limit, which is where the cut
				// lands if the text turns out to overflow.
				if(visible == limited_count - 1)
				{
					keep_len = sb_0.Length;
					keep_i = i;
					keep_close = need_close;
				}
				// Past the limit, goes back to one short of it, leaving space for the suffix.
				if(visible > limited_count)
				{
					sb_0.Length = keep_len;
					i = keep_i;
					need_close = keep_close;
					cut = true;
					break;
				}
			}

			if(!cut)
			{
				return sb_0.ToString();
			}

			sb_0.Append(POST_FIX);

			// The tag appended is the next one found in src from the cut position onward.
			if(need_close)//append closeTag
			{
				string str;
				if(read_symbol(src, ref i, out str))
				{
					sb_0.Append(str);
				}
			}

			return sb_0.ToString();
		}

		/// <summary>
		/// Starting at ptr, skips text up to the first '&lt;' and collects through the next '&gt;'.
		/// It moves ptr past the tag only when a '&lt;' was found; a tag with no '&gt;' runs to the
		/// end of src.
		/// </summary>
		private static bool read_symbol(string src, ref int ptr, out string str)
		{
			sb_1.Length = 0;
			int i = ptr;
			bool open = false;
			for(int l = i; l < src.Length; l++)
			{
				var t = src[l];
				if(t == '<')
				{
					open = true;
				}

				if(open) sb_1.Append(t);

				if(t == '>' & open)
				{
					i++;
					break;
				}
				i++;
			}
			var open_state = sb_1.Length > 0;
			if(open_state)
			{
				str = sb_1.ToString().Trim();
				ptr = i;
				return open_state;
			}

			str = string.Empty;
			return open_state;
		}

		string IUIElement.name
		{
			get { return name; }
		}

		Transform IUIElement.transform
		{
			get { return transform; }
		}

		/// <summary>
		/// Captures the word after "color=", so tags that are already hex, like "#ff0000", do not
		/// match because '#' is not a word character.
		/// </summary>
		public static readonly Regex colorReg = new Regex(@"<\s*color\s*=\s*(\w+)\s*[\w\s]*>");

		void ILangElement.Restore(string val)
		{
			if(supportRichText)
			{
				val = transfer_color(val);
				this.text = val;
				return;
			}
			this.text = val;
		}
		
		/// <summary>
		/// The color platter is initialised before the base Awake runs.
		/// </summary>
		protected override void Awake()
		{
			if(colorPlatter != null)
			{
				colorPlatter.Init(this);
			}
			base.Awake();
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			if(font == null)
			{
				return;
			}
			// The ellipsis is computed on every mesh rebuild, using the current rect size.
			var rawText = useEllipsis ? ellipsis(text) : text;

			// We don't care if we the font Texture changes while we are doing our Update.
			// The end result of cachedTextGenerator will be valid for this instance.
			// Otherwise we can get issues like Case 619238.
			m_DisableFontTextureRebuiltCallback = true;

			cachedTextGenerator.PopulateWithErrors(rawText, GetGenerationSettings(rectTransform.rect.size), gameObject);

			// Apply the offset to the vertices
			toFill.Clear();

			var verts = cachedTextGenerator.verts;

			if(verts.Count > 0)
			{
				float unitsPerPixel = 1 / pixelsPerUnit;
				int vertCount = verts.Count;

				//If we fail to align with the screen we get disappearing or blurry text for example
				//on resolution change. 
				// so we'd better snap the position to the PIXEL grid.
				Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
				// The offset is how far the first vertex is from the pixel grid, and it is applied
				// to every vertex so the whole text moves together.
				roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;

				if(roundingOffset != Vector2.zero)
				{
					for(int i = 0; i < vertCount; ++i)
					{
						// The generator emits four vertices per glyph, so i & 3 fills the shared
						// quad buffer and a quad is added on every fourth vertex.
						int tempVertsIndex = i & 3;
						s_temp_verts[tempVertsIndex] = verts[i];
						s_temp_verts[tempVertsIndex].position *= unitsPerPixel;
						s_temp_verts[tempVertsIndex].position.x += roundingOffset.x;
						s_temp_verts[tempVertsIndex].position.y += roundingOffset.y;
						if(tempVertsIndex == 3)
							toFill.AddUIVertexQuad(s_temp_verts);
					}
				}
				else
				{
					for(int i = 0; i < vertCount; ++i)
					{
						int tempVertsIndex = i & 3;
						s_temp_verts[tempVertsIndex] = verts[i];
						s_temp_verts[tempVertsIndex].position *= unitsPerPixel;
						if(tempVertsIndex == 3)
							toFill.AddUIVertexQuad(s_temp_verts);
					}
				}
			}
			m_DisableFontTextureRebuiltCallback = false;
		}

		/// <summary>
		/// Each matched tag whose name ColorUtils resolves is replaced everywhere in val by
		/// "&lt;color=#" plus the returned value; unresolved names are left as written.
		/// </summary>
		public static string transfer_color(string val)
		{
			if(string.IsNullOrEmpty(val)) return val;
			var ms = colorReg.Matches(val);
			for(int i = 0; i < ms.Count; ++i)
			{
				var m = ms[i];
				if(m.Groups.Count == 2)
				{
					string key_color;
					if(ColorUtils.TryGetColor(m.Groups[1].Value, out key_color))
					{
						var new_c_tag = string.Format("<color=#{0}>", key_color);
						val = val.Replace(m.Groups[0].Value, new_c_tag);
					}
				}
			}

			return val;
		}

		void IValueField<string>.SetValue(string val)
		{
			if(supportRichText)
			{
				val = transfer_color(val);
			}

			// Assigns only on change, so setting the same value does not dirty the text.
			if(text != val)
				text = val;
		}

		string IValueField<string>.GetValue()
		{
			return m_Text;
		}

		void IValueField<Color>.SetValue(Color val)
		{
			color = val;
		}

		Color IValueField<Color>.GetValue()
		{
			return color;
		}
	}
}

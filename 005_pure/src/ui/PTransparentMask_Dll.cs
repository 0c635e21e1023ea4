/*
 * Masks an IImage's sprite with a second sprite, sprite, through a runtime material built from the
 * _default shader. OnEnable creates the material once, puts it on the image and calls
 * update_offset_scale. update_offset_scale binds mask and main textures, including alpha-split
 * textures and their keywords, when the image's sprite changes, and pushes offset and scale as one
 * vector. ModifyMesh writes the mask sprite's outer UVs into uv1 of the image quad. OnDisable
 * detaches the material and OnDestroy destroys it.
 */
using System;
using pure.assetdb;
using pure.utils.debug;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace pure.ui
{
	/// <summary>
	/// 透明区域遮罩效果
	/// </summary>
	[RequireComponent(typeof (IImage))]
	[ExecuteInEditMode]
	public abstract class PTransparentMask_Dll : UIBehaviour, IMeshModifier
	{
		public Vector2 offset    = Vector2.zero;
		public Vector2 scale     = Vector2.one;
		public Sprite  sprite;
		private IImage _image;

		[SerializeField] private Shader   _default;
		[NonSerialized]  private Material _material;
		[NonSerialized]  private Sprite   _prev;

		public void InitShader()
		{
			// Replaces the serialized shader reference with the shader found under the same name;
			// it does nothing when no shader is set.
			if (_default)
				_default = Shader.Find(_default.name);
		}

		protected override void OnEnable()
		{
			if (_image == null)
				_image = GetComponent<IImage>();

			// The material is created once and reused across enable cycles until OnDestroy.
			if (!_material)
				_material = new Material(_default) {name = "__TRANSPARNET_MASK_RUNTIME__"};

			if (_image != null)
			{
				_image.material = _material;
				_image.SetMaterialDirty();
			}

			// Resetting _prev makes the next update rebind all textures even if the image sprite
			// is unchanged.
			_prev = null;

			update_offset_scale();
		}

		/// <summary>
		/// Animated offset or scale values take effect through this refresh.
		/// </summary>
		protected override void OnDidApplyAnimationProperties()
		{
			update_offset_scale();
		}

		private void update_offset_scale()
		{
			if (_image == null || !_image.sprite)return;
			var spr = _image.sprite;
			// Textures are rebound only when the image sprite differs from _prev. A new mask
			// sprite is therefore picked up at the next enable or image-sprite change.
			if (_prev != spr)
			{
				set_material(_material, sprite, "_Mask", "_AlphaMask", "MASK_ETC1");
				set_material(_material, spr, "_MainTex", "_AlphaTex", "SPRITE_ETC1");
				_prev = spr;
			}
			// Offset goes in xy and scale in zw of a single shader vector.
			var v = new Vector4(offset.x, offset.y, scale.x, scale.y);
			_material.SetVector(ShaderProperty.Offset, v);
		}


		private static void set_material(Material mat, Sprite spr, string clip, string alpha, string keyword)
		{
			// A missing sprite clears both textures and the keyword. A sprite with a split alpha
			// texture binds it and enables the keyword.
			if (!spr)
			{
				mat.SetTexture(clip, null);
				mat.SetTexture(alpha, null);
				mat.DisableKeyword(keyword);
				return;
			}
			mat.SetTexture(clip, spr.texture);
			if (spr.associatedAlphaSplitTexture)
			{
				mat.SetTexture(alpha, spr.associatedAlphaSplitTexture);
				mat.EnableKeyword(keyword);
			}
			else
			{
				mat.SetTexture(alpha, null);
				mat.DisableKeyword(keyword);
			}
		}


		protected override void OnDisable()
		{
			if (_image != null) _image.material = null;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_material)
				GameObjectUtils.DestroyImmediate(_material);
		}

		void IMeshModifier.ModifyMesh(Mesh mesh)
		{
		}

		void IMeshModifier.ModifyMesh(VertexHelper verts)
		{
			// Only a four-vertex quad is handled; other vertex counts are logged and the mesh is
			// left unchanged.
			if (verts.currentVertCount != 4)
			{
				Debug.LogError("Modify Mesh Error: vercount={0}".f(verts.currentVertCount));
				return;
			}
			if (!sprite)
			{
				Debug.LogError("{0} has no sprite".f(transform.GetFullPath()));
				return;
			}
			try
			{
				var spr  = sprite;
				var prev = DataUtility.GetOuterUV(spr);
				var uvs  = pure.utils.mathTools.VectorMath.uvs;
				// GetOuterUV gives (xMin, yMin, xMax, yMax). The entries go bottom-left, top-left,
				// top-right, bottom-right, matching the vertex order of a simple UI quad.
				uvs[0] = new Vector2(prev.x, prev.y);
				uvs[1] = new Vector2(prev.x, prev.w);
				uvs[2] = new Vector2(prev.z, prev.w);
				uvs[3] = new Vector2(prev.z, prev.y);
				UIVertex vert = default(UIVertex);
				for (int i = 0; i < 4; i++)
				{
					verts.PopulateUIVertex(ref vert, i);
					vert.uv1 = uvs[i];
					verts.SetUIVertex(vert, i);
				}
			}
			catch (Exception e)
			{
				GlobalLogger.Error("{0} Modify Error:\r\n{1}".f(transform.GetFullPath(), e.Message));
			}
		}
	}
}

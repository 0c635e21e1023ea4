/*
 * Draws fog of war over the minimap. It keeps a render texture sized from the current map sprite
 * times textureRatio, and has FowEffect_Dll render the minimap into it every tick. The texture is
 * shown through a private material that also takes the map sprite as a mask. The texture is
 * rebuilt only when the camera control's map sprite changes, and the mesh modifier writes the
 * sprite's outer UVs into uv1. Disabling destroys the texture and material, so the next enable
 * creates them afresh.
 */
using game.mono.fow;
using pure.ticker;
using pure.ui;
using pure.utils.material;
using pure.utils.mathTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Sprites;
using UnityEngine.UI;
using game.manager;

namespace game.ui {
	public abstract class MapFow_Dll : UIBehaviour, IMapControl, IMeshModifier
	{
		public                          float             textureRatio = 1;
		public                          Shader            renderShader;
		public BlendMode src = BlendMode.SrcAlpha;
		public BlendMode    dest = BlendMode.OneMinusSrcAlpha;

		private                      RenderTexture _renderTexture;
		[SerializeField] private     MapControl_Dll _control;
		private                      Sprite        _mapSprite;
		[SerializeField] private     PImage_Dll       _image;
		private Material _material;

		protected override void OnEnable() {
			if(!_control) _control = GetComponentInParent<MapControl_Dll>();
			if(!_image) _image     = GetComponent<PImage_Dll>();
			_image.forceRebuild = true;
			if(!_material) {
				// The blend modes are read only here, so changes to src or dest take effect after
				// the next disable and enable.
				_material = new Material(renderShader) { name = "__MapFowRenderMat__" };
				_material.SetInt(ShaderProperty.Source, (int)src);
				_material.SetInt(ShaderProperty.Dest, (int)dest);
			}
			ensure_sprite();
			FowEffect_Dll.RenderMinimap(_renderTexture);
			_image.material = _material;
		}

		public void Tick(double now) {
			if(!isActiveAndEnabled) return;
			ensure_sprite();
			if(_renderTexture) {
				FowEffect_Dll.RenderMinimap(_renderTexture);
			}
		}

		void ensure_sprite() {
			var cms = SceneCenter.camCtrl;
			if(cms == null) return;
			var sp = cms.GetMap();
			// A reference comparison, so only a different sprite reallocates the texture.
			if(sp != _mapSprite) {
				_mapSprite = sp;
				reset_texture();
			}
		}

		void reset_texture() {
			if(_renderTexture) Destroy(_renderTexture);
			if(!_mapSprite) return;
			var rect = _mapSprite.rect;
			// Truncates toward zero: a 512x256 sprite at ratio 0.5 gives 256x128.
			int w    = (int)(rect.width    * textureRatio);
			int h    = (int)(rect.height * textureRatio);
			// Uses half-float ARGB where supported and falls back to 8-bit ARGB32.
			var fmt  = !SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ? RenderTextureFormat.ARGB32 : RenderTextureFormat.ARGBHalf;
			_renderTexture = new RenderTexture(w, h, 0, fmt) { name = "__MINI_MAP_RENDER_TEXTURE__" };
			if(_material) {
				_material.SetTexture("_MainTex", _renderTexture);
				// 设置ETC1蒙版贴图
				_material.DisableKeyword("SPRITE_ETC1");
				_material.SetTexture("_Mask", _mapSprite.texture);
				// A sprite with a separate alpha texture turns on MASK_ETC1 and binds it as
				// _AlphaMask. Otherwise the keyword is off and the slot is cleared.
				if(_mapSprite.associatedAlphaSplitTexture) {
					_material.EnableKeyword("MASK_ETC1");
					_material.SetTexture("_AlphaMask", _mapSprite.associatedAlphaSplitTexture);
				} else {
					_material.DisableKeyword("MASK_ETC1");
					_material.SetTexture("_AlphaMask", null);
				}
			}
			// Flags the image's material as dirty so the new textures are picked up.
			_image.SetMaterialDirty();
		}

		protected override void OnDisable() {
			if(_renderTexture) Destroy(_renderTexture);
			if(_image) _image.material = null;
			if(_material) Destroy(_material);
			_renderTexture = null;
			_mapSprite     = null;
			_material      = null;
		}

		public void ModifyMesh(Mesh mesh) {
			using (VertexHelper vertexHelper = new VertexHelper(mesh))
			{
				this.ModifyMesh(vertexHelper);
			}
		}

		public void ModifyMesh(VertexHelper verts) {
			// Only a single quad is handled; any other mesh is logged and left as it is.
			if(verts.currentVertCount != 4) {
				Debug.Log(string.Format("Modify Mesh Error: vercount={0}", verts.currentVertCount));
				return;
			}
			if(!_mapSprite) return;

			var uvs = VectorMath.uvs;
			var outer = DataUtility.GetOuterUV(_mapSprite);
			// The corners run bottom-left, top-left, top-right, bottom-right, from the sprite's
			// (xMin, yMin, xMax, yMax) outer UV.
			uvs[0] = new Vector2(outer.x, outer.y);
			uvs[1] = new Vector2(outer.x, outer.w);
			uvs[2] = new Vector2(outer.z, outer.w);
			uvs[3] = new Vector2(outer.z, outer.y);


			UIVertex vert = default(UIVertex);
			for (int i = 0; i < 4; i++) {
				verts.PopulateUIVertex(ref vert, i);
				// uv1 carries the map sprite's UVs, and the other vertex data stays as the image
				// produced it.
				vert.uv1 = uvs[i];
				verts.SetUIVertex(vert, i);
			}
		}

		public Vector2 offset { get; set; }
		public void OnSceneChange() {
			
		}
	}
}

/*
 * Shows a sprite as a flat quad mesh in 3D. On enable a coroutine loads the sprite by path, then
 * assigns a material and a mesh taken from static caches. Materials are keyed by texture name and
 * meshes by sprite name, so instances showing the same sprite share them. The entity manager's
 * clear event destroys and empties both caches.
 */
using System.Collections;
using System.Collections.Generic;
using game.manager;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils.dlltools;
using pure.utils.material;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Sprites;

namespace dl.mono.scene
{
	public class Sprite3D : MonoBehaviour
	{
		/// <summary>
		/// Corners run 0 bottom-left, 1 bottom-right, 2 top-right, 3 top-left, giving the two
		/// triangles 0-2-1 and 0-3-2.
		/// </summary>
		private static readonly int[]      s_index     = new int[6] { 0, 2, 1, 0, 3, 2 };
		private static readonly Vector3[]  s_normal    = new Vector3[4] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
		private static readonly Color[]    s_colors    = new Color[4] { Color.white, Color.white, Color.white, Color.white };
		
		private static Dictionary<string, Material> s_materials = new Dictionary<string, Material>();
		private static Dictionary<string, Mesh>     s_meshs     = new Dictionary<string, Mesh>();

		static Sprite3D()
		{
			EntityManager.ClearCallback += clear;
		}
		
		/// <summary>
		/// The cached objects are created with DontSave and are released only here; after clearing,
		/// the next draw builds them again.
		/// </summary>
		private static void clear()
		{
			foreach (Material m in s_materials.Values)
			{
				Object.DestroyImmediate(m);
			}
			foreach (Mesh m in s_meshs.Values)
			{	
				Object.DestroyImmediate(m);
			}
			s_materials.Clear();
			s_meshs.Clear();
		}
		
		/// <summary>
		/// Returns null without a source material or main texture. The first request for a texture
		/// name clones the source, binds the main and alpha-split textures and caches the clone;
		/// later requests with that name get the cached clone.
		/// </summary>
		private static Material make_material(Texture2D main, Texture2D alpha, Material src)
		{
			if (!src)
				return null;
			if (!main)
				return null;
			
			if (s_materials.TryGetValue(main.name, out Material mat))
			{
				return mat;
			}
			mat = new Material(src)
			{
				name = $"{main.name}_SPRITE_CLONE",
				hideFlags = HideFlags.DontSave
			};
			mat.SetTexture(ShaderProperty.MainTex, main);
			mat.SetTexture(ShaderProperty.AlphaTex, alpha);
			// The clone inherits the source's keywords, so SPRITE_ETC1 is set explicitly in both
			// cases.
			if (alpha)
				mat.EnableKeyword("SPRITE_ETC1");
			else
				mat.DisableKeyword("SPRITE_ETC1");
			s_materials.Add(main.name, mat);
			return mat;
		}

		/// <summary>
		/// Builds a quad the sprite's pixel size times scale, anchored at bottom-left; at scale
		/// 0.02 a 100x50 sprite gives a 2x1 quad. UVs span the sprite's outer rectangle in its
		/// texture.
		/// </summary>
		private static Mesh generator_mesh(Sprite spr, float scale)
		{
			Vector3[] ver = VectorMath.verts;
			Rect rect = spr.rect;
			ver[0] = new Vector3(0, 0, 0)                          * scale;
			ver[1] = new Vector3(rect.width, 0, 0)                 * scale;
			ver[2] = new Vector3(rect.width, rect.height, 0)       * scale;
			ver[3] = new Vector3(0, rect.height, 0)                * scale;
			Vector2[] uv = VectorMath.uvs;
			Vector4 map = DataUtility.GetOuterUV(spr);
			uv[0] = new Vector2(map.x, map.y);
			uv[1] = new Vector2(map.z, map.y);
			uv[2] = new Vector2(map.z, map.w);
			uv[3] = new Vector2(map.x, map.w);
			Mesh mesh = new Mesh
			{
				name = $"{spr.name}_TEMP_MESH",
				hideFlags = HideFlags.DontSave,
				vertices = ver,
				uv = uv
			};
			mesh.SetColors(s_colors);
			mesh.normals = s_normal;
			mesh.SetIndices(s_index, MeshTopology.Triangles, 0);

			return mesh;
		}
		
		/// <summary>
		/// Keyed by sprite name alone, so the scale of the first request for a name stays with the
		/// cached mesh.
		/// </summary>
		private static Mesh make_mesh(Sprite spr, float scale)
		{
			if (!spr)
				return null;
			
			if (s_meshs.TryGetValue(spr.name, out Mesh mesh))
			{
				return mesh;
			}
			mesh = generator_mesh(spr, scale);
			s_meshs.Add(spr.name, mesh);
			return mesh;
		}
		
		public                     AssetPtr                sprite;
		public                     float                   scale = .02f;
		public                     Material                material;
		
		private MeshFilter   _filter;
		private MeshRenderer _renderer;
		
		
		public void OnEnable()
		{
			if (!_filter)
				_filter = GetComponent<MeshFilter>();
			if (!_renderer)
				_renderer = GetComponent<MeshRenderer>();
			StartCoroutine(draw());
		}
		
		/// <summary>
		/// Stops when the path is empty or no sprite loads, leaving the current material and mesh
		/// in place.
		/// </summary>
		IEnumerator draw()
		{
			string path = (string)sprite;
			if (string.IsNullOrEmpty(path))
				yield break;
			var req = AssetUtils.Load<Sprite>(path);
			while (!req.isDone)
				yield return null;
			Sprite spr = req.asset;
			if (!spr)
				yield break;
			_renderer.sharedMaterial = make_material(spr.texture, spr.associatedAlphaSplitTexture, material);
			_filter.sharedMesh       = make_mesh(spr, scale);
		}
	}
}

/*
 * Renders the layers in the setting's mask through a hidden second camera into a screen-sized
 * temporary texture, then shows that texture on a generated plane under the queue's transform.
 * IsoRenderQueue_Dll calls Render before each frame. When quality is below the setting's level, it
 * tears everything down and gives the mask back to the main camera. Otherwise init_renderer
 * creates the camera, plane and material once, and do_render refreshes the texture on screen
 * resize, repositions the plane and renders with any active fog setting. Dispose clears without a
 * camera.
 */
using System.Collections.Generic;
using game.cam;
using game.mono.manager;
using game.mono.mono;
using pure.utils.material;
using pure.utils.mathTools;
using pure.utils.mesh;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.mono.isometric {
internal class IsoRenderMethod_RawBackground {
	RenderTexture _texture;
	Camera _rawCamera;
	IsoCameraSetting_Dll _camSetting;
	MeshFilter _filter;
	MeshRenderer _renderer;
	Material _material;
	Mesh _mesh;
	Vector2 _meshSize;
	Shader _replaceShader;
	/// <summary>
	/// True between init_renderer and clear_renderer; each of them checks it, so each runs once per
	/// quality switch.
	/// </summary>
	bool _renderReady;

	IsoRenderQueue_Dll.RenderSetting _setting;
	Transform _transform;

	IsoRenderQueue_Dll.GraphicLevel graphicLevel => this._setting.graphicLevel;
	int renderQueue => this._setting.renderQueue;
	int mask => this._setting.mask;
	CompareFunction ztest => this._setting.zTest;
	DepthTextureMode depthMode => this._setting.depthMode;
	bool cutoff => this._setting.cutoff;
	float cutThreshold => this._setting.cutThreshold;

	internal IsoRenderMethod_RawBackground(IsoRenderQueue_Dll queue, IsoRenderQueue_Dll.RenderSetting set) {
		this._setting = set;
		this._camSetting = queue.GetComponent<IsoCameraSetting_Dll>();
		this._transform = queue.transform;
	}

	void init_renderer(Camera main) {
		if (this._renderReady) return;
		this._renderReady = true;
		if (!this._replaceShader) {
			this._replaceShader = this._setting.shader;
		}
		//hide layer on main camera
		main.cullingMask &= ~this.mask;
		// Created disabled so it draws only through the explicit Render call in do_render; it
		// copies the main camera, then narrows to the mask with a fully transparent background.
		if (!this._rawCamera) {
			GameObject rawCamera = new GameObject("__RAW_BACKGROUND_CAMERA__") {hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild};
			this._rawCamera = rawCamera.AddComponent<Camera>();
			this._rawCamera.enabled = false;
			this._rawCamera.CopyFrom(main);
			this._rawCamera.cullingMask = this.mask;
			this._rawCamera.depthTextureMode = this.depthMode;
			this._rawCamera.backgroundColor = new Color(0, 0, 0, 0);
			rawCamera.transform.SetParent(this._transform, false);
			rawCamera.transform.localPosition = Vector3.zero;
			rawCamera.transform.localRotation = Quaternion.identity;
		}
		if (!this._filter) {
			var plane = new GameObject("__REPLACE_BACKGROUND_PLANE__") {hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild};
			plane.transform.SetParent(this._transform, false);
			// Placed at the origin here; build_mesh moves it on every frame.
			plane.transform.position = Vector3.zero;
			plane.transform.rotation = Quaternion.identity;
			this._filter = plane.AddComponent<MeshFilter>();
			this._renderer = plane.AddComponent<MeshRenderer>();
			this._renderer.shadowCastingMode = ShadowCastingMode.Off;
			this._material = new Material(this._replaceShader);
			this._material.EnableKeyword("SAMPLE_SCREEN");
			this._material.SetInt(ShaderProperty.ZTest, (int)this.ztest);
			this._material.renderQueue = this.renderQueue;
			this._renderer.sharedMaterial = this._material;
			if (this.cutoff) {
				this._material.EnableKeyword("CUT_OFF");
				this._material.SetFloat(ShaderProperty.CutThreshold, this.cutThreshold);
			} else {
				this._material.DisableKeyword("CUT_OFF");
			}
		}
	}

	bool is_texture_dirty() {
		// A new texture is needed when none exists or the screen size changed, e.g. after a resize
		// from 1920x1080 to 1280x720.
		if (!this._texture) return true;
		if (this._texture.width != Screen.width || this._texture.height != Screen.height) {
			return true;
		}
		return false;
	}

	internal void Render(Camera cam) {
		// _renderReady stays false after clearing, so the next frame that meets the quality level
		// runs init_renderer again.
		if (SceneManager.qualityLevel < (int)graphicLevel) {
			this.clear_renderer(cam);
			this._renderReady = false;
			return;
		}
		this.init_renderer(cam);
		this.do_render(cam);
	}

	void do_render(Camera cam) {
		if (this.is_texture_dirty()) {
			// The old temporary texture goes back to the pool before a new screen-sized one is
			// taken and bound as camera target, plane texture and global shader texture.
			if (this._texture) RenderTexture.ReleaseTemporary(this._texture);
			RenderTextureFormat format = cam.allowHDR == false && SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.ARGB32;
			// A depth buffer is requested only when the setting asks for a depth texture mode.
			int depthBuffer = this.depthMode == DepthTextureMode.None ? 0 : 16;
			this._texture = RenderTexture.GetTemporary(Screen.width, Screen.height, depthBuffer, format);
			this._texture.antiAliasing = 4;
			this._rawCamera.targetTexture = this._texture;
			this._material.SetTexture(ShaderProperty.MainTex, this._texture);
			Shader.SetGlobalTexture(ShaderProperty.RawBackgroundGrab, this._texture);
		}
		this.build_mesh();
		// Keeps the hidden camera's view size in step with the main camera every frame, since only
		// its transform follows from parenting.
		this._rawCamera.orthographicSize = cam.orthographicSize;
		FogSetting_Dll fogDll = this.get_fog();
		// The fog setting is switched on only for the duration of this render and switched off
		// right after.
		if (fogDll) fogDll.EnableSetting();
		this._rawCamera.Render();
		if (fogDll) fogDll.DisableSetting();
	}
	static List<FogSetting_Dll> h_fogs = new List<FogSetting_Dll>();
	/// <summary>
	/// Scans the queue object's FogSetting_Dll components from last to first and returns the last
	/// activated one, or null; the static list is shared scratch space.
	/// </summary>
	FogSetting_Dll get_fog() {
		h_fogs.Clear();
		this._transform.GetComponents(h_fogs);
		int index = h_fogs.Count;
		while ((--index) >= 0) {
			if (h_fogs[index].activate) {
				return h_fogs[index];//apply activated
			}
		}
		return null;
	}

	bool is_mesh_dirty(Rect rect) {
		if (!this._mesh) return true;
		//由于矩阵随时变化,所以需要更大的面以提供保证
		float w = rect.width - this._meshSize.x;
		float h = rect.height - this._meshSize.y;
		// Only growth forces a rebuild: a smaller area reuses the larger mesh, e.g. a stored 30x20
		// mesh still serves a 25x18 area, while 31x18 rebuilds.
		if (w > 0 || h > 0) {
			return true;
		}
		return false;
	}

	void clear_renderer(Camera main) {
		if (!this._renderReady) return;
		this._renderReady = false;
		if (main) {
			// Gives the mask's layers back to the main camera; with null, as from Dispose, this
			// step is skipped.
			main.cullingMask |= this.mask;
		}
		if (this._mesh) {
			Object.DestroyImmediate(this._mesh);
			this._mesh = null;
		}
		if (this._filter) {
			Object.DestroyImmediate(this._filter.gameObject);
			this._filter = null;
			this._renderer = null;
		}
		if (this._texture) {
			RenderTexture.ReleaseTemporary(this._texture);
			this._texture = null;
		}
		if (this._material) {
			Object.DestroyImmediate(this._material);
		}
	}

	void build_mesh() {
		Rect area = this._camSetting.renderArea;
		Vector3 position;
		{
			// Projects the queue transform along its forward ray onto the y=0 plane; if the ray
			// misses, the transform's own position is kept.
			position = this._transform.position;
			Vector3 forward = this._transform.forward;
			var ray = new Ray(position, forward);
			Plane plane = new Plane(Vector3.up, Vector3.zero);
			if (plane.Raycast(ray, out float enter)) {
				position = ray.GetPoint(enter);
			}
		}
		// Shifts back by half the render area in x and z; e.g. a hit at (10,0,5) with a 20x10 area
		// gives (0,0,0).
		position.x -= area.width * 0.5f;
		position.z -= area.height * 0.5f;
		if (this.is_mesh_dirty(area)) {
			if (this._mesh) {
				Object.DestroyImmediate(this._mesh);
			}
			// The mesh is built from the area enlarged by Extend, and that size is stored for the
			// next dirty check.
			Rect Extend = area.Extend(1, 1);
			this._mesh = QuadGenerator.Generate(Extend.width, Extend.height, segX: 16, segY: 16, uvBias: 0.002f);
			this._filter.mesh = this._mesh;
			this._meshSize = Extend.size;
		}
		var t = this._filter.transform;
		t.position = position;
		t.rotation = Quaternion.identity;
	}

	internal void Dispose() {
		this.clear_renderer(null);
	}
}
}

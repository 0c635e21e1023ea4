/*
 * Lets a camera replace how selected layers are drawn, according to the method flags.
 * RawBackground gets a helper created in Awake and driven from OnPreRender, and Water gets a
 * component added to the same object. rawTextureRendering and waterTextureRendering report whether
 * each method is active at the current quality level; IsoGraphics reads the first one to choose
 * replacement shaders. onPreRenderCall runs before either method on each frame, and OnDestroy
 * disposes of the raw background helper.
 */
using System;
using pure.refactor.attributes;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.mono.isometric {
/// <summary>
/// 替代原始画面合描画队列
/// 有益于提高像素色块合并的效率
/// 避免画质丢失
/// </summary>
[RequireComponent(typeof(Camera), typeof(game.cam.IsoCameraSetting_Dll))]
public abstract class IsoRenderQueue_Dll : MonoBehaviour {
	public enum GraphicLevel {
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
	}
	[System.Serializable]
	public class RenderSetting {
		[SerializeField] public Shader shader;
		[SerializeField] public bool cutoff;
		[SerializeField] public GraphicLevel graphicLevel= GraphicLevel.Simple;
		[SerializeField] public CompareFunction zTest = CompareFunction.LessEqual;
		[SerializeField] public int renderQueue = 2000;
		[SerializeField, LayerTypeAttribute] public int mask = 1 << 11;
		[SerializeField] public DepthTextureMode depthMode = DepthTextureMode.None;
		[SerializeField] public float cutThreshold = 0.5f;
	}

	/// <summary>
	/// 前置响应
	/// </summary>
	public Action onPreRenderCall;
	[SerializeField] public RenderSetting rawSetting = new RenderSetting();
	[SerializeField] public RenderSetting waterSetting = new RenderSetting();
	public Color outlineColor = Color.black;
	[EnumFlag()]public RenderReplaceMethod method;
	public bool outline;

	IsoRenderMethod_RawBackground _rawBackground;
	IsoRenderMethod_Water _water;
	Camera _camera;

	public bool rawTextureRendering {
		get {
			if (!this.isActiveAndEnabled) return false;
			// Needs an enabled component, the flag set in method and a quality level at least the
			// setting's; e.g. Simple (2) is met by quality 2 or higher.
			if ((this.method & RenderReplaceMethod.RawBackground) == 0) return false;
			if (game.mono.manager.SceneManager.qualityLevel < (int)this.rawSetting.graphicLevel) return false;
			return true;
		}
	}
	
	public bool waterTextureRendering {
		get {
			if (!this.isActiveAndEnabled) return false;
			if ((this.method & RenderReplaceMethod.Water) == 0) return false;
			if (game.mono.manager.SceneManager.qualityLevel < (int)this.waterSetting.graphicLevel) return false;
			return true;
		}
	}

	protected void Awake() {
		// Helpers are chosen once in Awake, so changing method later does not add or remove them,
		// although the two rendering properties read it live.
		if ((this.method & RenderReplaceMethod.RawBackground) != 0) {
			this._rawBackground = new IsoRenderMethod_RawBackground(this, this.rawSetting);
		}
		if ((this.method & RenderReplaceMethod.Water) != 0) {
			this._water = this.gameObject.AddComponent<IsoRenderMethod_Water>();
		}
		if (!this._camera) {
			this._camera = this.GetComponent<Camera>();
		}
	}

	protected void OnPreRender() {
		// Runs before the replacement methods, so anything it changes is in place for their
		// renders.
		this.onPreRenderCall?.Invoke();
		if (this._rawBackground != null) {
			this._rawBackground.Render(this._camera);
		}
		if (this._water) {
			this._water.Render(this._camera);
		}
	}

	protected void OnDestroy() {
		if (this._rawBackground != null) {
			this._rawBackground.Dispose();
			this._rawBackground = null;
		}
	}
}
}

/*
 * Provides the shared base for isometric graphics components. It holds the color, blend, cutoff,
 * probe and shadow settings that a layer copies onto its tiles, plus two render-queue pairs.
 * SelectShader picks the shader for the layer's material and swaps in replaceShader for Background
 * blocks, but only when the main camera's IsoRenderQueue_Dll reports raw texture rendering.
 * SetupMaterial then writes color, blend factors, render queue and keywords onto a material copy.
 * It uses the basic queue pair when that copy keeps the original shader and the replace pair
 * otherwise. The color setter raises colordirty so that subclasses can push the change to their
 * tiles on the next Tick.
 */
using System;
using pure.utils.material;
using UnityEngine;
using UnityEngine.Rendering;
using game.manager;

namespace game.mono.isometric {
public abstract class IsoGraphics : MonoBehaviour {
	[Serializable]
	public struct RenderQueue {
		public int opaque;
		public int transparent;
		public RenderQueue(int opq, int trans) {
			this.opaque = opq;
			this.transparent = trans;
		}
	}
	[SerializeField] Color _color = Color.white;
	/// <summary>
	/// Set by the color setter only when the value actually changes; subclasses clear it once their
	/// tiles carry the new color.
	/// </summary>
	protected bool colordirty;

	public SegmentSprite_Dll texture;
	public BlockType blockType;
	public bool transparent;
	public bool receiveShadow;
	public RenderQueue basic = new RenderQueue();
	/// <summary>
	/// Used instead of basic whenever the material given to SetupMaterial carries a shader other
	/// than material.shader.
	/// </summary>
	public RenderQueue replace = new RenderQueue(2100, 2120);
	public LightProbeUsage lightProbe = LightProbeUsage.BlendProbes;
	public ReflectionProbeUsage reflectionProbe = ReflectionProbeUsage.BlendProbes;
	public ShadowCastingMode shadowCaster = ShadowCastingMode.Off;
	public bool cutoff;
	public float cutThreshold = 0.5f;
	public BlendMode src = BlendMode.SrcAlpha;
	public BlendMode dst = BlendMode.OneMinusSrcAlpha;
	public Shader replaceShader;
	public Material material;

	protected internal abstract void Initialize(Rect area);
	protected internal abstract void Tick(Rect area);

	public Color color {
		get {
			return _color;
		}
		set {
			if (_color != value) {
				_color = value;
				this.colordirty = true;
			}
		}
	}

	public static bool hasReplaceRenderQueue {
		get {
			Camera cam = SceneCenter.mainCamera;
			if (!cam) {
				return false;
			}
			IsoRenderQueue_Dll rawQueue = cam.GetComponent<IsoRenderQueue_Dll>();
			return rawQueue && rawQueue.rawTextureRendering;
		}
	}

	protected Shader SelectShader() {
		Shader shader = this.material.shader;
		// Without an active raw-texture queue on the main camera, every block type keeps the
		// material's own shader.
		if (!hasReplaceRenderQueue) {
			return shader;
		}
		switch (this.blockType) {
			case IsoGraphics.BlockType.Background : return this.replaceShader ?? shader;
			case IsoGraphics.BlockType.Water:
			case IsoGraphics.BlockType.SkyBox: return shader;
		}
		// Any BlockType value outside the three listed cases throws here, but only while replace
		// rendering is active.
		throw new ArgumentOutOfRangeException();
	}

	protected void SetupMaterial(Material temp) {
		temp.SetColor(ShaderProperty.Color, this.color);
		temp.SetInt(ShaderProperty.Source, (int)this.src);
		temp.SetInt(ShaderProperty.Dest, (int)this.dst);
		IsoGraphics.RenderQueue queue = temp.shader == this.material.shader ? this.basic : this.replace;
		int rq = queue.opaque;
		// The transparent queue needs both a translucent color and the transparent flag; e.g.
		// alpha 0.5 with transparent off still gets queue.opaque.
		if (this._color.a < 1f && this.transparent) {
			rq = queue.transparent;
		}
		temp.renderQueue = rq;
		if (this.cutoff) {
			temp.SetFloat(ShaderProperty.CutThreshold, this.cutThreshold);
			temp.EnableKeyword("CUT_OFF");
		} else {
			temp.DisableKeyword("CUT_OFF");
		}
		if (this.transparent) {
			temp.EnableKeyword("TRANSPARENT");
		} else {
			temp.DisableKeyword("TRANSPARENT");
		}
	}

	public enum BlockType {
		Background,
		Water,
		SkyBox,
	}
}
}

/*
 * Builds and maintains a grid of tiles for one isometric layer and decides, frame by frame, which
 * of them are shown. Initialize must run first. It finds the parent canvas and ensures a container
 * transform. Then rebuild creates one mesh, passed through every IIsoLayerMeshModifier on the
 * object, and one tile per texture segment sharing a temporary material. Tick calls
 * update_renderer, which re-applies the material when SelectShader's result changes and pushes
 * dirty colors. It also turns the visible area into a tile range; only when that range changes
 * does it hide tiles outside a wider band and show tiles inside an expanded one. _rendering holds
 * the tiles currently made visible.
 */
using System;
using System.Collections.Generic;
using pure.database;
using pure.database.structure;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.material;
using pure.utils.memory;
using pure.utils.mesh;
using UnityEngine;

namespace game.mono.isometric {
[ExecuteInEditMode]
public abstract class IsoLayer_Dll : IsoGraphics {
	IsoCanvas_Dll _canvas;
	Mesh _mesh;
	[SerializeField] Transform _container;
	Array2D<IsoTile_Dll> _tiles;
	/// <summary>
	/// Passed to Expend on the visible range before tiles inside it are shown.
	/// </summary>
	[RangeAttribute(0f, 5f)] public int expendGrid = 1;
	/// <summary>
	/// purge_outside widens the already expanded range by this minus expendGrid, at least 1, so the
	/// hide band is always larger than the show band; with defaults 1 and 2 the extra margin is 1,
	/// and edge tiles are not hidden and re-shown on small moves.
	/// </summary>
	[RangeAttribute(0f, 5f)] public int expendRemoveGrid = 2;
	/// <summary>
	/// Starts true so the first rebuild builds; ensure_canvas sets it again before each Initialize.
	/// </summary>
	bool _dirty = true;
	HashSet<IsoTile_Dll> _rendering = new HashSet<IsoTile_Dll>();
	Shader _currentShader;
	/// <summary>
	/// Last computed visible range; visibility is only updated when a new range differs from it.
	/// </summary>
	IntRange _range;

	protected abstract IsoTile_Dll CreateBlock(int row, int col);

	public Transform container => this._container;

	/// <summary>
	/// Must run before rebuild: it supplies _canvas and _container and records the current shader
	/// that adjust_tile_material compares against.
	/// </summary>
	void ensure_canvas() {
		if (!this._canvas) this._canvas = GetComponentInParent<IsoCanvas_Dll>();
		if (!this._container) {
			this._container = new GameObject("__LAYER_CONTAINER__").transform;
			this._container.SetParent(this.transform, false);
		}
		if (!this.material) {
			Debug.LogError($"IsoLayer {this.gameObject.scene.name}.{this.name} material lost");
		}
		this._currentShader = this.material.shader;
		this._dirty = true;
	}

	protected internal override void Initialize(Rect rect) {
		this.ensure_canvas();
		this.rebuild();
		this.update_renderer(rect, true);
	}

	protected internal override void Tick(Rect area) {
		this.update_renderer(area, false);
	}

	public void Foreach(Action<IsoTile_Dll> call) {
		if (this._tiles == null) return;
		foreach (IsoTile_Dll tileDll in this._tiles) {
			call(tileDll);
		}
	}

	void rebuild() {
		if (this._dirty) {
			if (this._canvas) {
				// Horizontal axes are shrunk to world units per pixel while y stays 1; e.g.
				// pixelPerUnits 100 gives scale (0.01, 1, 0.01).
				Vector3 scale = Vector3.one / this._canvas.pixelPerUnits;
				scale.y = 1;
				this.transform.localScale = scale;
			}
			// finally clears the dirty flag even when build_blocks throws on a missing texture, so
			// no rebuild is attempted again until ensure_canvas runs.
			try {
				this.create_mesh();
				this.build_blocks();
			}
			finally {
				this._dirty = false;
			}
		}
	}

	void create_mesh() {
		if (this._mesh) DestroyImmediate(this._mesh);
		if (!texture) {
			GlobalLogger.Error($"{this.gameObject.scene.name}.{this.gameObject.name} texture lost");
			return;
		}
		// One mesh sized to a texture segment, later handed to every tile of the layer.
		this._mesh = QuadGenerator.Generate(this.texture.segW, this.texture.segH, segX: 8, segY: 8, uvBias: 0.002f);
		using (var cacher = new RecycleListVO<IIsoLayerMeshModifier>()) {
			List<IIsoLayerMeshModifier> list = cacher.list;
			this.GetComponents(list);
			Mesh meshRef = this._mesh;
			// Each modifier receives the previous modifier's result; replaced meshes are destroyed.
			for (int i = 0; i < list.Count; i++) {
				this._mesh = list[i].ModifyMesh(meshRef);
				if (meshRef && meshRef != this._mesh) DestroyImmediate(meshRef);
				meshRef = this._mesh;
			}
		}
	}
	/// <summary>
	/// Runs on every update; only when SelectShader's answer changes, e.g. raw background rendering
	/// is switched, does it build a new material copy, hand it to each tile with the material
	/// modifiers, and destroy the copy.
	/// </summary>
	void adjust_tile_material() {
		Shader shader = SelectShader();
		if (shader == this._currentShader) {
			return;
		}
		this._currentShader = shader;
		var newMat = new Material(this.material) {shader = shader};
		this.SetupMaterial(newMat);
		using (var cacher = new RecycleListVO<IIsoLayerMaterialModifier>()) {
			this.GetComponents(cacher.list);
			foreach (var tileDll in this._tiles) {
				tileDll.SetMaterial(newMat, cacher.list);
			}
		}
		DestroyImmediate(newMat);
		// SetupMaterial has already written the current color into the material each tile
		// received.
		this.colordirty = false;
	}
	void build_blocks() {
		this.clear_containers();
		if (!this.texture) {
			throw new Exception($"IsoLayer :{this.gameObject.scene.name}.{this.name} texture lost");
		}
		// Rows come from segY and columns from segX; tiles are created row by row, so flagIndex
		// walks textures in row-major order, e.g. with segX 3 the tile at (1,2) uses index 5.
		this._tiles = new Array2D<IsoTile_Dll>(this.texture.segY, this.texture.segX);
		Vector2 texSize = new Vector2(this.texture.segW, this.texture.segH);

		var shader = this.SelectShader();
		this._currentShader = shader;
		Material tempMat = new Material(this.material) {shader = shader};
		this.SetupMaterial(tempMat);

		int flagIndex = 0;
		int lay = this.gameObject.layer;
		using (var cacher = new RecycleListVO<IIsoLayerMaterialModifier>()) {
			List<IIsoLayerMaterialModifier> list = cacher.list;
			this.GetComponents(list);
			for (int r = 0; r < this._tiles.row; r++) {
				for (int c = 0; c < this._tiles.col; c++) {
					var tileDll = this.CreateBlock(r, c);
					var go = tileDll.gameObject;
					// Tiles are regenerated at runtime and kept out of saved scenes and builds.
					go.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
					go.layer = lay;
					go.transform.SetParent(this.container, false);
					go.transform.localEulerAngles = Vector3.zero;
					tileDll.receiveShadow = this.receiveShadow;
					tileDll.reflectionProbe = this.reflectionProbe;
					tileDll.lightProbe = this.lightProbe;
					tileDll.shadowCast = this.shadowCaster;
					tileDll.initset_Position(r, c)
					       .initset_TextureSize(texSize)
					       .initset_TextureURL(this.texture.textures[flagIndex])
					       .initset_FullTransparent(flagIndex < this.texture.fullTransparent.Length && this.texture.fullTransparent[flagIndex])
					       .initset_Mesh(this._mesh)
					       .SetMaterial(tempMat, list)
					       .Create();
					flagIndex++;
					this._tiles.Set(r, c, tileDll);
				}
			}
		}
		DestroyImmediate(tempMat);
		this.colordirty = false;
	}

	void clear_containers() {
		// Iterates backwards so destroying a child does not shift the indices still to visit.
		for (int i = this.container.childCount - 1; i >= 0; i--) {
			var go = this.container.GetChild(i).gameObject;
			DestroyImmediate(go);
		}
		this._tiles = null;
	}

	/// <summary>
	/// 获得队列类型
	/// </summary>
	public RenderQueue GetRenderQueue() {
		// Reports the replace pair whenever the applied shader differs from the layer material's
		// own shader.
		return this._currentShader == this.material.shader ? this.basic : this.replace;
	}

	protected void OnDestroy() {
		this.StopAllCoroutines();
		this.clear_containers();
		if (this._mesh) DestroyImmediate(this._mesh);
	}

	IntRange calc_range(Rect area) {
		// Converts the segment size to world units, with depth also scaled by the canvas's scalez,
		// and lets IntRange.Calculator map the area against the layer position.
		float u = 1f / this._canvas.pixelPerUnits;
		float halfW = this.texture.segW * u;
		float halfH = this.texture.segH * u * this._canvas.scalez;
		return new IntRange().Calculator(area, this.transform.position, halfW, halfH);
	}

	//update the tile
	void update_renderer(Rect area, bool instant) {
		if (!this._canvas) return;
		if (this._tiles == null) return;
		this.adjust_tile_material();
		if (this.colordirty) {
			this.colordirty = false;
			foreach (var isoTileDll in this._tiles) {
				isoTileDll.SetColor(this.color);
			}
		}
		var range = this.calc_range(area);
		//if area not intersect don't render
		if (range.width() <= 0 || range.height() <= 0) {
			return;
		}
		// Visibility work only happens on a range change; a color change alone updates tile colors
		// above but does not re-run add_inside.
		if (this._range != range) {
			this._range = range;
			//add inside and expend will decide start render 
			range = range.Expend(this.expendGrid);
			//remove & hide outside
			this.purge_outside(range);
			// Below 0.01 alpha nothing new is shown; purge_outside has already hidden every
			// rendered tile if alpha is under 0.001.
			if (this.color.a < 0.01f) return;
			//inside need show
			this.add_inside(range, instant);
		}
	}
	/// <summary>
	/// Shared scratch list, emptied in finally; removal is deferred because _rendering cannot
	/// change while it is being enumerated.
	/// </summary>
	static List<IsoTile_Dll> h_removes = new List<IsoTile_Dll>();

	void purge_outside(IntRange range) {
		try {
			int restore = this.expendRemoveGrid - this.expendGrid;
			if (restore < 1) restore = 1;
			range = range.Expend(restore);
			foreach (var isoTile in this._rendering) {
				if (!range.InRange(isoTile.row, isoTile.col) || this.color.a < 0.001f) {
					h_removes.Add(isoTile);
					isoTile.SetVisible(false);
				}
			}
			for (int i = 0; i < h_removes.Count; i++) {
				this._rendering.Remove(h_removes[i]);
			}
		}
		finally {
			h_removes.Clear();
		}
	}

	void add_inside(IntRange range, bool instant) {
		// Clamped to the grid; Get takes (row, col), so y indexes rows and x indexes columns.
		range = range.Limite(this._tiles.col, this._tiles.row);
		for (int yi = range.y; yi < range.yMax; yi++) {
			for (int xi = range.x; xi < range.xMax; xi++) {
				var isoTile = this._tiles.Get(yi, xi);
				// Missing tiles and fully transparent segments are neither shown nor tracked in
				// _rendering.
				if (!isoTile || isoTile.fullTransparent) continue;
				isoTile.SetVisible(true);
				// Initialize passes true so the first visible tiles start rendering at once; Tick
				// passes false.
				if (instant) {
					isoTile.StartRenderNow();
				}
				this._rendering.Add(isoTile);
			}
		}
	}
}
}

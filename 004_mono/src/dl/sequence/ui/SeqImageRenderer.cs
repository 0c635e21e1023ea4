/*
 * Draws one part of a sequence as a UI Graphic. SetInfo or SetInfoAsync loads the part's prefab by
 * path and takes the asset from the SeqAnimator_Dll in its children. That asset drives this
 * renderer's own controller. MoveNext steps the controller and marks the graphic dirty.
 * OnPopulateMesh then builds the current frame and direction as a quad textured through
 * SeqTextureLoader and tinted with the slot's color. order exposes the drawn frame's zorder so a
 * parent can sort sibling parts.
 */
using System.Collections;
using dl.sequence.asset;
using dl.sequence.scene;
using game.ai.entity.avatar;
using pure.assetdb;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;

namespace dl.sequence.ui
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class SeqImageRenderer : MaskableGraphic
    {
        public float scale = 1;
        public override Texture mainTexture
        {
            get
            {
                // Falls back to the built-in white texture until the loader has one.
                if (!_txt_loader.texture)
                    return Graphic.s_WhiteTexture;
                return _txt_loader.texture;
            }
        }

        public int order { get; private set; }


        public void ResetAnimator()
        {
            _controller.Restart();
        }

        public void SetInfo(RenderSlot info)
        {
            // An unavailable slot detaches the asset, which leaves the mesh empty. Otherwise the
            // prefab is read synchronously and the controller is activated with its asset.
            if (!info.Available(out var path))
            {
                _controller.asset = null;
                return;
            }

            var pfb_load = new PrefabLoader();
            pfb_load.Read(path, AssetLife.Session);
            prefab = pfb_load.prefab;
            var adst = prefab ? prefab.GetComponentInChildren<SeqAnimator_Dll>() : null;
            _controller.asset = adst ? adst.asset : null;
            _color = info.ucolor;
            _controller.active = true;
        }

        private Coroutine _prefab_load;

        private void stop_loading()
        {
            if (_prefab_load != null)
                StopCoroutine(_prefab_load);
        }

        public void SetInfoAsync(RenderSlot info)
        {
            // Stops any coroutine still running, so an older slot's load cannot overwrite a newer
            // one.
            stop_loading();
            _prefab_load = StartCoroutine(asyn_load(info));
        }

        private IEnumerator asyn_load(RenderSlot info)
        {
            if (!info.Available(out var path))
            {
                _controller.asset = null;
                yield break;
            }

            var pfb_load = new PrefabLoader();
            var loading = pfb_load.Load(path, AssetLife.Session);
            // Steps the loader's enumerator once per frame until it finishes.
            while (loading.MoveNext())
                yield return null;
            prefab = pfb_load.prefab;
            var adst = prefab ? prefab.GetComponentInChildren<SeqAnimator_Dll>() : null;
            _controller.asset = adst ? adst.asset : null;
            _color = info.ucolor;
            _controller.active = true;
        }

        public SeqAnimatorController GetController()
        {
            return _controller;
        }

        public GameObject prefab { get; private set; }

        private Color _color = Color.white;

        private SeqAnimatorController _controller = new SeqAnimatorController();

        private SeqTextureLoader _txt_loader = new SeqTextureLoader();

        protected override void Awake()
        {
            useLegacyMeshGeneration = false;
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _controller.active = true;
            _txt_loader.Set(this);
            _txt_loader.Clear();
            // Removing before adding keeps on_load registered once across repeated enables.
            _txt_loader.loadCallback -= on_load;
            _txt_loader.loadCallback += on_load;
        }

        private void on_load()
        {
            // Skipped while the canvas is rebuilding graphics, where marking vertices dirty again
            // is not wanted.
            if(!CanvasUpdateRegistry.IsRebuildingGraphics())
                this.SetVerticesDirty();
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();

            // 1000 is the order reported whenever nothing is drawn this pass.
            order = 1000;

            if (!_controller.asset)
                return;
            var state = _controller.state;
            if (state == null)
                return;
            var dir = _controller.direction;
            var frame = _controller.frame;
            var asset = _controller.asset;
            if (!state.GetFrame(dir, frame, out var sframe))
                return;
            // The texture file follows the current state. If no texture is available yet the mesh
            // stays empty, and on_load requests a rebuild when the loader calls back.
            _txt_loader.SetFile(state.texture);

            var txt = _txt_loader.texture;
            if (!txt || txt == null)
                return;
           
            order = sframe.zorder;
            var stdir = state.directions[dir];
            using var vertics = PooledList<Vector3>.Get();
            using var uvs = PooledList<Vector2>.Get();
            using var indics = PooledList<int>.Get();
            using var colors = PooledList<Color>.Get();
            var ctx = new SeqFrameContext(txt.width, txt.height)
            {
                flip = stdir.flip,
                scale = scale,
                uvs = uvs.list,
                vertics = vertics.list,
                indics = indics.list,
                colors = colors.list
            };
            sframe.Generator(ref ctx);
            var cent = GetPixelAdjustedRect();
            // Moves the quad down by half the rect height, then by the asset's uiOffset in pixels.
            // A 200-high rect with uiOffset (0, 10) shifts vertices by (0, -90).
            var d = new Vector3(0, cent.height * -.5f);
            var o = new Vector3(asset.uiOffset.x, asset.uiOffset.y);
            for (int j = 0; j < ctx.vertics.Count; ++j)
            {
                var vertex = ctx.vertics[j] + d + o;
                var uv = ctx.uvs[j];
                var col = _color;
                vh.AddVert(vertex, col, uv);
            }

            // Indices are consumed in triples, one triangle each.
            for (int j = 0; j < ctx.indics.Count; j += 3)
            {
                vh.AddTriangle(ctx.indics[j], ctx.indics[j + 1], ctx.indics[j + 2]);
            }
        }

        public void MoveNext(float orient)
        {
            // The controller's change flag is ignored; vertices and material are dirtied every
            // call.
            _controller.Update(orient);
            SetVerticesDirty();
            SetMaterialDirty();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            stop_loading();
            _controller.active = false;
            _txt_loader.Clear();
            _txt_loader.loadCallback = null ;
        }
    }
}

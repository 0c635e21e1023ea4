/*
 * Draws a string as a row of sprite quads from a SpriteCollection_Dll, and can play the object's
 * legacy Animation clip once. The text and collection setters mark the canvas mesh dirty.
 * PopupMesh splits the text into symbols, looks each one up, and lays the sprites left to right,
 * centred on their combined rect. A bracketed name such as "[abc]" is one symbol, and any other
 * character is a symbol of its own. Every vertex sits at the object's world origin, and the quad
 * shape goes in the second UV channel, scaled by _size / 1000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pure.refactor.attributes;
using UnityEngine;
using System.Text;
using pure.utils.memory;
using pure.utils.mathTools;
using Debug = pure.utils.debug.GlobalLogger;

namespace pure.ui {

    [RequireComponent(typeof(Animation))]
    public abstract class Text3D_Dll : SceneGraphic {
        [SerializeField]
        private string _text = "123";
        [SerializeField] [Range(1, 1000)]
        private float _size = 100f;
        [SerializeField]
        private Color _color = Color.white;
        [SerializeField]
        private SpriteCollection_Dll _spriteCollection;

        private Animation _anim;
        private AnimationClip _clip;
        /// <summary>
        /// One builder serves all instances and is emptied at the start of each symbol.
        /// </summary>
        private static StringBuilder builder = new StringBuilder();

        public override Texture2D mainTexture {
            get { return _spriteCollection ? _spriteCollection.mainTexture : null; }
        }

        public override Texture2D alphaTexture {
            get { return _spriteCollection ? _spriteCollection.alphaTexture : null; }
        }

        public SpriteCollection_Dll spriteCollection {
            set {
                if (_spriteCollection != value) {
                    _spriteCollection = value;
                    SetVertexDirty();
                }
            }
            get { return _spriteCollection; }
        }

        public string text {
            set {
                if (_text != value) {
                    _text = value;
                    SetVertexDirty();
                }
            }
            get { return _text; }
        }

        protected override void OnEnable() {
            if (!_anim) {
                _anim = GetComponent<Animation>();
                _clip = _anim.clip;
                // The clip is marked legacy so the Animation component can play it.
                if (_clip) _clip.legacy = true;
            }
            base.OnEnable();
        }

        public void Play() {
            StartCoroutine(DoAnimation());
        }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Coroutine started by Play. It plays the clip once and keeps isPlaying true while polling
        /// the state each frame.
        /// </summary>
        public IEnumerator DoAnimation() {
            isPlaying = false;
            if (!_anim || !_clip) yield break;
            _anim.Play();
            _clip.wrapMode = WrapMode.Once;
            AnimationState state = _anim[_clip.name];
            if (state == null) {
                Debug.Log("no state");
                yield break;
            }
            // started waits for normalizedTime to rise above 0, so the initial 0 is not taken as
            // the end. After that, a time past 0.99 or exactly 0 ends the loop.
            bool started = false;
            while (true) {
                isPlaying = true;
                float normalizedTime = state.normalizedTime;
                if (normalizedTime > 0) started = true;
                if (started && (normalizedTime > 0.99 || normalizedTime.Equals(0f))) //播放一遍结束
                    break;
                yield return null;
            }
            isPlaying = false;
        }

        public override void PopupMesh(SceneVertexHelper toFill) {
            if (string.IsNullOrEmpty(_text)) return;
            if (!_spriteCollection) return;
            using (RecycleListVO<SpriteInfo> vo = new RecycleListVO<SpriteInfo>()) {
                int ptr = 0;
                List<SpriteInfo> array = vo.list;
                // Symbols missing from the collection are skipped, so length counts only found
                // sprites.
                while (GetNextSymbol(_text, ref ptr, out string symbol))
                    if (_spriteCollection.TryGetInfo(symbol, out SpriteInfo spriteInfo))
                        array.Add(spriteInfo);
                int length = array.Count;
                // Each sprite gets four vertices and six indices, forming two triangles.
                Vector3[] vertices = new Vector3[length * 4];
                Vector2[] uvs = new Vector2[length * 4];
                Vector2[] uvs2 = new Vector2[length * 4];
                Color[] colors = new Color[length * 4];
                int[] triangles = new int[length * 6];
                Rect rect = Rect.zero;
                int baseIndex = toFill.numVertics;
                Matrix4x4 matrix = transform.localToWorldMatrix;
                // All vertices share this one world position; the quad layout is carried by uvs2.
                Vector3 lt = matrix.MultiplyPoint(Vector3.zero);
                for (int i = 0; i < vertices.Length; i++)
                    vertices[i] = lt;
                for (int i = 0; i < length; i++) {
                    SpriteInfo info = array[i];
                    Rect r1 = info.rect;
                    // Each sprite starts at the right edge of the rect built so far, with y fixed
                    // at 0 and its own size kept. With widths 10 and 20, the sprites span x 0..10
                    // and 10..30, and the union spans 0..30.
                    r1.x = rect.xMax;
                    r1.y = 0;
                    rect = RectMath2F.Union(r1, rect);
                    Vector2[] uv = info.uv;
                    int vertexPtr = i * 4;
                    // The corner order is (x,y), (xMax,y), (xMax,yMax), (x,yMax). Each Vector3
                    // converts implicitly to Vector2.
                    uvs2[vertexPtr] = new Vector3(r1.x, r1.y);
                    uvs2[vertexPtr + 1] = new Vector3(r1.xMax, r1.y);
                    uvs2[vertexPtr + 2] = new Vector3(r1.xMax, r1.yMax);
                    uvs2[vertexPtr + 3] = new Vector3(r1.x, r1.yMax);
                    uvs[vertexPtr] = uv[0];
                    uvs[vertexPtr + 1] = uv[1];
                    uvs[vertexPtr + 2] = uv[2];
                    uvs[vertexPtr + 3] = uv[3];
                    colors[vertexPtr] = _color;
                    colors[vertexPtr + 1] = _color;
                    colors[vertexPtr + 2] = _color;
                    colors[vertexPtr + 3] = _color;
                    int vertextures = i * 6;
                    // The quad is split into triangles 0-1-2 and 0-2-3, shifted by baseIndex past
                    // the vertices already in the helper.
                    triangles[vertextures + 0] = vertexPtr + baseIndex;
                    triangles[vertextures + 1] = vertexPtr + 1 + baseIndex;
                    triangles[vertextures + 2] = vertexPtr + 2 + baseIndex;
                    triangles[vertextures + 3] = vertexPtr + baseIndex;
                    triangles[vertextures + 4] = vertexPtr + 2 + baseIndex;
                    triangles[vertextures + 5] = vertexPtr + 3 + baseIndex;
                }
                Vector3 center = rect.center;
                for (int i = 0; i < length * 4; i++) {
                    // Centres the row on the union rect, flips y and scales by _size/1000. For a
                    // union 30 wide and 10 high (centre 15,5) with _size 100, corner (0,0) becomes
                    // (-1.5, 0.5).
                    uvs2[i].y = (-uvs2[i].y + center.y) * 0.001f * _size;
                    uvs2[i].x = (uvs2[i].x - center.x) * 0.001f * _size;
                }
                toFill.AddPosition(vertices);
                toFill.AddUVs(uvs);
                toFill.AddUVs2(uvs2);
                toFill.AddColors(colors);
                toFill.AddTriangle(triangles);
            }
        }

        /// <summary>
        /// Reads from ptr and leaves it past the returned symbol. The ']' that brings depth back to
        /// 0 closes a bracketed symbol, and inner brackets are dropped, so "[a[b]c]" yields "abc".
        /// An unclosed bracket consumes the rest of the string and returns false.
        /// </summary>
        private static bool GetNextSymbol(string str, ref int ptr, out string symbol) {
            builder.Length = 0;
            int depth = 0;
            while (ptr < str.Length) {
                char c = str[ptr++];
                switch (c) {
                    case '[':
                        depth++;
                        break;
                    case ']':
                        depth--;
                        if (depth == 0) {
                            symbol = builder.ToString();
                            return true;
                        }
                        break;
                    default:
                        if (depth == 0) {
                            symbol = c.ToString();
                            return true;
                        }
                        builder.Append(c);
                        break;
                }
            }
            symbol = string.Empty;
            return false;
        }
    }
}

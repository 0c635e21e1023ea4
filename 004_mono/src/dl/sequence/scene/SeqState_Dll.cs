/*
 * Serializable data for one sequence-animation state: its frames per direction, its playback
 * settings and the parameter conditions that select it. Match checks those conditions against an
 * animation slot map, CalcDirection maps an angle to a direction index, and GetFrame looks up a
 * frame with range checks. GetSharedMaterial lazily creates one material per state through
 * SeqMaterialData and starts a coroutine that loads the texture, fills the material and fires
 * OnLoaded; Destory cancels the load and releases the material.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.database.structure;
using pure.refactor.attributes;
using pure.utils.enumeration;
using pure.utils.mathTools;
using pure.utils.task;
using UnityEngine;
using Object = UnityEngine.Object;

namespace dl.sequence.scene {
    [Serializable]
    public class SeqState {
        public string name;
        public int hash;
        public bool blockTag;
        public int frameRate = 30;
        public bool loop;
        public bool hardEdge = true;
        public float threshold = 0.5f;
        public SeqCondition[] conditions = new SeqCondition[0];
        public SeqDirection[] directions = new SeqDirection[0];
        public Vector2Int textureSize;
        [AssetPtr(typeof(Texture2D))]
        public AssetPtr texture;
        private SeqMaterialData _mdata;
        private CoroutineTask _loading;
        private Texture _texture;
            

        /// <summary>
        /// One-shot listener: load_texture invokes it when the load ends, even if the texture is
        /// null, and then clears it.
        /// </summary>
        internal Action<Texture> OnLoaded;

        public SeqDirection GetDirection(int idx) {
            if (idx < 0 || idx >= directions.Length) {
                return null;
            }
            return directions[idx];
        }

        public bool Empty() {
            return directions == null || directions.Length == 0;
        }

        public bool GetFrame(int direction, int frameIndex, out SeqFrame frame) {
            var dir = GetDirection(direction);
            if (dir != null) {
                return dir.GetFrame(frameIndex, out frame);
            }

            frame = default;
            return false;
        }

        public bool Match(HashMap<int, game.ai.entity.AnimCollection.Slot> map) {
            // A state with no directions never matches; a state with directions and no conditions
            // always matches.
            if (directions == null || directions.Length == 0) {
                return false;
            }

            for (var i = 0; i < conditions.Length; i++) {
                var cond = conditions[i];
                // Every condition must find its parameter in the map; a single missing one fails
                // the whole state.
                if (!map.Contains(cond.hash)) {
                    return false;
                }

                var slot = map[cond.hash];
                switch (cond.type) {
                    case AnimatorControllerParameterType.Float: {
                        if (!slot.value.Compare(cond.value, cond.compare)) {
                            return false;
                        }

                        break;
                    }
                    case AnimatorControllerParameterType.Bool: {
                        // The slot value is truncated to int and compared with 1 using the
                        // condition's compare type; cond.value plays no part for bools.
                        if (!((int)slot.value).Compare(1, cond.compare)) {
                            return false;
                        }

                        break;
                    }
                    case AnimatorControllerParameterType.Int: {
                        // Int conditions truncate both sides, so a stored 2.9 compares as 2.
                        var slotValue = (int)slot.value;
                        var condValue = (int) cond.value;
                        if (!slotValue.Compare(condValue, cond.compare)) {
                            return false;
                        }

                        break;
                    }
                    case AnimatorControllerParameterType.Trigger: {
                        // A trigger passes only when the slot's frame is non-zero; compare and
                        // value are ignored.
                        if (slot.frame == 0) {
                            return false;
                        }

                        break;
                    }
                    default: {
                        throw new ArgumentOutOfRangeException();
                    }
                }
            }

            return true;
        }

        public int CalcDirection(float orient) {
            var size = directions.Length;
            // Zero or one direction always yields index 0.
            if (size <= 1) {
                return 0;
            }

            // Each direction covers 360/size degrees centred on its own angle; with 8 directions
            // the range is 45 and the half-range 22.5 shifts the boundaries, so orient 30 gives
            // 52.5/45 → 1, and orient -10 wraps to 12.5 → 0.
            var range = (360.0f / size);
            var factor = range * 0.5f;
            var dirIdxFloat = Mathf.Repeat(((int) (Mathf.Repeat(orient + factor, 360.0f) / range)), size);
            return (int) dirIdxFloat;
        }
        
        
        private IEnumerator load_texture() {
            // The coroutine polls isDone once per frame until the load finishes.
            var loader = AssetUtils.Load<Texture>(texture, AssetLife.Forever);
            while (!loader.isDone) {
                yield return null;
            }

            _texture = loader.asset;
            // The texture is set on the shared material only while one exists.
            if (_mdata != null) {
                _mdata.SetTexture(_texture);
            }
            _loading = null;
            OnLoaded?.Invoke(_texture);
            OnLoaded = null;

            if (!_texture) {
                Debug.LogError(texture.file + " lost");
            }
        }

        private void make_material(SeqAsset_Dll asset) {
            // Runs only once per state: later calls return early, so the material and the texture
            // load are created on the first GetSharedMaterial.
            if (_mdata != null) {
                return;
            }

            var mat = new Material(asset.material) {
                name = "SEQMAT_" + asset.material.name + "_CLONE_SHARED",
                hideFlags = HideFlags.DontSave
            };
            _mdata = new SeqMaterialData(mat);
            // Non-dynamic assets keep the blend and depth settings copied from the source
            // material.
            if (asset.dynamicMaterial) {
                _mdata.Modify(this);
            }

            _loading = CoroutineTask.StartCoroutine(load_texture());
        }

        internal Material GetSharedMaterial(SeqAsset_Dll asset) {
            make_material(asset);
            return _mdata.material;
        }

        internal Texture RawTexture() {
            return _texture;
        }

        internal void Destory() {
            // Stops the pending load, then destroys the shared material; a later GetSharedMaterial
            // builds both again.
            _loading?.Cancel();
            _loading = null;
            
            if (_mdata != null) {
                _mdata.Dispose();
                _mdata = null;
            }

            _texture = null;
        }
    }

    [Serializable]
    public struct SeqCondition {
        public string name;
        public AnimatorControllerParameterType type;
        public int hash;
        public float value;
        public ValueCompareType compare;

        public override string ToString() {
            return $"C[{name}:{hash}]" + "{"
                   + $"t:{type}, c:{compare}, v:{value}"
                   + "}";
        }
    }

    [Serializable]
    public class SeqDirection {
        public bool flip;
        public SeqFrame[] frames = new SeqFrame[0];

        /// <summary>
        /// Out-of-range indices return false with a default frame instead of throwing.
        /// </summary>
        public bool GetFrame(int at, out SeqFrame frame) {
            if (at >= 0 && at < frames.Length) {
                frame = frames[at];
                return true;
            }
            frame = default;
            return false;
        }
    }
}

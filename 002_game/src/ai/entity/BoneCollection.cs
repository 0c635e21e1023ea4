/*
 * Looks up bones by name hash and returns Slot snapshots of their world position, rotation, scale
 * and offset. Update records a snapshot and list index for each live entry of a FbxBone_Dll list.
 * GetSlot falls back to the main slot for key 0 or unknown keys. Select returns the bone object
 * itself through the stored index, or null. The hash map is borrowed from a pool and is returned
 * by Dispose or the finalizer.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.scene.asset;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.entity {
    public class BoneCollection : IDisposable {
        private IList<FbxBone_Dll> _bones;
        private HashMap<int, Slot> _hash = HashMap<int, Slot>.Get();

        public Slot main;

        public void Update(IList<FbxBone_Dll> list) {
            // The map is emptied only when a different list is passed. With the same list, entries
            // are overwritten in place, so a bone that has since become null keeps its last
            // snapshot.
            if (!Equals(_bones, list)) {
                _bones = list;
                _hash.Clear();
            }

            if (list == null) return;
            for (int c = 0; c < list.Count; c++) {
                var bone = list[c];
                if (!bone) continue;
                // Slots are copies taken at this moment, so positions are only as fresh as the
                // last Update call.
                _hash[bone.nameHash] = new Slot(bone, c);
            }
        }

        public Slot GetSlot(string bone) {
            // Null or empty names map to key 0, which GetSlot treats as main. Lookups compare
            // GUID.GetHashCode with nameHash, so both must come from the same hash.
            int key = string.IsNullOrEmpty(bone) ? 0 : GUID.GetHashCode(bone);
            return GetSlot(key);
        }

        public Slot GetSlot(int bone) {
            if (bone == 0) return main;
            Slot temp;
            return _hash.TryGet(bone, out temp) ? temp : main;
        }

        public FbxBone_Dll Select(string bone) {
            int key = string.IsNullOrEmpty(bone) ? 0 : GUID.GetHashCode(bone);
            return Select(key);
        }

        /// <summary>
        /// Unlike GetSlot, this has no fallback to main: an unknown key, or no list at all, gives
        /// null.
        /// </summary>
        public FbxBone_Dll Select(int bone) {
            if (_bones == null) {
                return null;
            }
            Slot val;
            if (!_hash.TryGet(bone, out val)) {
                return null;
            }
            var idx = val.listPostition;
            // The index was stored during Update, so it is checked against the list's current size
            // before use.
            return idx >= 0 && idx < _bones.Count ? _bones[idx] : null;
        }

        private void do_dispose() {
            if (_disposed) return;
            _disposed = true;
            if (_hash != null) {
                HashMap<int, Slot>.Back(_hash);
                _hash = null;
            }
        }

        ~BoneCollection() {
            do_dispose();
        }

        public void Dispose() {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        public struct Slot {
            public Vector3 position;
            public Quaternion rotate;
            public Vector3 offset;
            public Vector3 scale;
            internal int listPostition;
            /// <summary>
            /// Folds the bone's own rotate, scale and position into the transform. For example,
            /// with bone.position (1,0,0), a combined rotation of identity and a scale of (2,2,2),
            /// the offset is (2,0,0).
            /// </summary>
            internal Slot(FbxBone_Dll bone, int idx) {
                var t = bone.transform;
                position = bone.transform.position;
                rotate = t.rotation * Quaternion.Euler(bone.rotate);
                scale = Vector3.Scale(bone.scale, t.lossyScale);
                offset = Vector3.Scale(rotate * bone.position, scale);
                listPostition = idx;
            }
            internal Slot(Transform bone) {
                position = bone.transform.position;
                rotate = bone.rotation;
                offset = Vector3.zero;
                scale = bone.lossyScale;
                // A slot built from a bare Transform has no list entry, so it is marked -1 and has
                // a zero offset.
                listPostition = -1;
            }
        }

        private bool _disposed;
    }
}

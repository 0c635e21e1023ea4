/*
 * Forwards Unity lifecycle callbacks to each bone in boneList, in array order. Each bone gets this
 * component as its skeleton before its Start or OnEnable runs. Start-time setup runs only once per
 * component, while the other callbacks forward on every call.
 */
using UnityEngine;

namespace pure.scene.dnbone {
    public abstract class FlexSkeleton_Dll : MonoBehaviour {
        public FlexCollideCore[] colliders = new FlexCollideCore[0];
        public Transform[] exclusions = new Transform[0];
        private bool _inited;
        public FlexBone[] boneList = new FlexBone[0];

        internal virtual void Start() {
            build_bones();
        }

        private void build_bones() {
            // A second call to build_bones returns here, so no bone's Start runs twice.
            if (_inited) return;
            for (int i = 0, length = boneList.Length; i < length; i++) {
                boneList[i].skeleton = this;
                boneList[i].Start();
            }
            _inited = true;
        }

        internal virtual void OnEnable() {
            for (int i = 0, length = boneList.Length; i < length; i++) {
                // Unity calls OnEnable before Start, so bones get their owner here before
                // build_bones runs.
                boneList[i].skeleton = this;
                boneList[i].OnEnable();
            }
        }

        internal virtual void Update() {
            for (int i = 0, length = boneList.Length; i < length; i++) {
                boneList[i].Update();
            }
        }

        internal virtual void FixedUpdate() {
            for (int i = 0, length = boneList.Length; i < length; i++) {
                boneList[i].FixedUpdate();
            }
        }

        internal virtual void LateUpdate() {
            for (int i = 0, length = boneList.Length; i < length; i++) {
                boneList[i].LateUpdate();
            }
        }

        internal virtual void OnDisable() {
            for (int i = 0, length = boneList.Length; i < length; i++) {
                boneList[i].OnDisable();
            }
        }
    }
}

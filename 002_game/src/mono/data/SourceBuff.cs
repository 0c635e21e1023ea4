/*
 * A serializable buff entry: a component that must be a scene act tree, a control mode and an
 * update mode. root resolves and caches the tree's control root. uniqueKey builds a string key
 * from the component's instance id on first read and reuses it afterwards.
 */
using System;
using game.ai.scenetree;
using game.mono.ai;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data {
    [Serializable]
    public class SourceBuff {
        public enum UpdateMode {
            Self,
            WithDefault,
        }

        public Component source;
        [EnumDescriptor]
        public BuffControlMode mode = BuffControlMode.Blind;
        public UpdateMode update = UpdateMode.Self;
        private SceneActRoot _root;
        private string _uniqueKey = string.Empty;

        public SceneActRoot root {
            get {
                if (_root == null) {
                    var tree = source as TreeSource<SceneActRoot>;
                    if (!tree) throw new Exception("source is not a scene act tree");
                    _root = tree.GetControl();
                }
                return _root;
            }
        }

        public string uniqueKey {
            get {
                if (string.IsNullOrEmpty(_uniqueKey)) {
                    // The key is built once; changing source afterwards keeps the old key.
                    _uniqueKey = string.Format("__SOURCE_ACTON_{0}__", source.GetInstanceID());
                }
                return _uniqueKey;
            }
        }

        /// <summary>
        /// This returns the id of the component's GameObject, not the component id used in
        /// uniqueKey, so the two values differ.
        /// </summary>
        public int GetInstanceID() {
            return source.gameObject.GetInstanceID();
        }
    }
}

/*
 * Holds a component reference and turns it, on first use, into a scene act tree and its control
 * root. treeSource casts and caches the component and records its selfInstanceId as hash. root
 * asks that tree for its control and keeps the result once it is non-null. ChangeSource replaces
 * the source, tree, root and hash together.
 */
using System;
using game.ai.scenetree;
using game.mono.ai;
using UnityEngine;


namespace game.mono.data {
    public class SourceActionCore {
        [SerializeField]
        public Component source;
        [NonSerialized]
        private int _hash;
        private SceneActRoot _root;
        private TreeSource<SceneActRoot> _treesource;

        /// <summary>
        /// Stays 0 until treeSource or ChangeSource has run, so read treeSource first.
        /// </summary>
        public int hash => _hash;

        public TreeSource<SceneActRoot> treeSource {
            get {
                if (!_treesource) {
                    var tree = source as TreeSource<SceneActRoot>;
                    if (!tree) {
                        throw new Exception("source is not a scene act tree");
                    }
                    _treesource = tree;
                    _hash = _treesource.selfInstanceId;
                }
                return _treesource;
            }
        }

        public SceneActRoot root {
            get {
                if (_root == null) {
                    _root = treeSource.GetControl();
                }
                return _root;
            }
        }

        public void ChangeSource(TreeSource<SceneActRoot> src) {
            source = src;
            _root = src.GetControl();
            _treesource = src;
            _hash = src.selfInstanceId;
        }
    }
}

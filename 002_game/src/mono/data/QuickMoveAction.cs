/*
 * A serializable pairing of a component with an enter or exit mode; root resolves the component as
 * a scene act tree and caches its control root.
 */
using System;
using System.ComponentModel;
using game.ai.scenetree;
using game.mono.ai;
using UnityEngine;


namespace game.mono.data {
    [Serializable]
    public class QuickMoveAction {
        /// <summary>
        /// Flags values: Enter 1 and Exit 2 can combine as 3.
        /// </summary>
        [Flags]
        public enum Mode {
            [Description("进入")]
            Enter = 1,
            [Description("跳出")]
            Exit = 2,
        }

        public UnityEngine.Component source;
        public Mode mode = Mode.Enter;
        private SceneActRoot _root;

        public SceneActRoot root {
            get {
                // A null control is resolved again on the next read; a source that is not a
                // TreeSource<SceneActRoot> throws UnityException.
                if (_root == null) {
                    var tree = source as TreeSource<SceneActRoot>;
                    if (!tree) throw new UnityException("source is not a scene act tree");
                    _root = tree.GetControl();
                }
                return _root;
            }
        }
    }
}

/*
 * A serializable entry linking a think phase to a component that must be a personality tree. root
 * resolves that tree's control root, caches it, and throws when the component is of another type.
 */
using System;
using game.ai.personality;
using game.mono.ai;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data {
    [Serializable]
    public class SourceThink {
        public Component source;
        [EnumDescriptor]
        public ThinkPhase mode = ThinkPhase.Idle;
        private PersonalityRoot _root;

        public PersonalityRoot root {
            get {
                if (_root == null) {
                    var tree = source as TreeSource<PersonalityRoot>;
                    if (!tree) {
                        throw new Exception("source is not a personality tree");
                    }
                    _root = tree.GetControl();
                }
                return _root;
            }
        }

        public void ResetSource(Component src) {
            // Clearing _root makes the next root read resolve the new source.
            _root = null;
            source = src;
        }
    }
}

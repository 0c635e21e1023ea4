/*
 * A serializable pairing of a range with a prefab asset path; it counts as active only when prefab
 * is non-empty, and visible is a runtime flag that starts true.
 */
using System;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data {
    [Serializable]
    public class NearbyData {
        public range.Range_Data range;
        [Asset(typeof(GameObject), "prefab")]
        public string prefab;
        private bool _visible = true;
        public bool isActive => !string.IsNullOrEmpty(prefab);

        public bool visible {
            get { return _visible; }
            set { _visible = value; }
        }
    }
}

/*
 * Marker component added to each pooled instance, recording its owning pool, life mode and key so
 * Back can route it home.
 */
using UnityEngine;

namespace pure.utils.memory
{
    [ExecuteInEditMode, AddComponentMenu("")]
    class GameObjectPoolInfo : MonoBehaviour, IPrefabSource
    {
        internal GameObjectPool source;
        internal LifeMode mode;
        internal string key;

        public GameObject prefab
        {
            get
            {
                if (source == null) return null;
                return source.prefab;
            }
        }
    }
}

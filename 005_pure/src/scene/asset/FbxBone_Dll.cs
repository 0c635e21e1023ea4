using pure.utils.mathTools;
using UnityEngine;

namespace pure.scene.asset
{
    /// <summary>
    /// An attachment point of a model. A prefab set on it is instantiated as its child at the
    /// bone's offset (position, rotate as euler angles, scale) and replaces the one shown before;
    /// null removes it. The instance shows while the bone is enabled.
    /// </summary>
    public abstract class FbxBone_Dll : MonoBehaviour
    {
        public Vector3 position = Vector3.zero;
        public Vector3 rotate = Vector3.zero;
        public Vector3 scale = Vector3.one;

        private GameObject _prefab;
        private GameObject _instance;

        /// <summary>The hash of the bone's name (as RoleBone.Hash gives it).</summary>
        public int nameHash
        {
            get { return GUID.GetHashCode(name); }
        }

        public GameObject prefab
        {
            get { return _prefab; }
            set
            {
                if (_prefab == value && (_instance || !value))
                    return;
                if (_instance)
                    Destroy(_instance);
                _instance = null;
                _prefab = value;
                if (!value)
                    return;
                _instance = Instantiate(value, transform, false);
                var t = _instance.transform;
                t.localPosition = position;
                t.localRotation = Quaternion.Euler(rotate);
                t.localScale = scale;
                _instance.SetActive(isActiveAndEnabled);
            }
        }

        protected virtual void OnEnable()
        {
            if (_instance)
                _instance.SetActive(true);
        }

        protected virtual void OnDisable()
        {
            if (_instance)
                _instance.SetActive(false);
        }
    }
}

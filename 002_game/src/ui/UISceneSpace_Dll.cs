/*
 * Holds a pooled 3D model under a generated content child and drives IPortraitAct components on
 * it. Assigning a different prefab, or enabling the component, calls UpdateModel. Play starts
 * every action on the current model, and disabling returns the model to the pool and stops the
 * cached actions.
 */
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.ui
{
    public abstract partial class UISceneSpace_Dll : MonoBehaviour
    {
        [SerializeField] private GameObject _portrait;

        public bool playOnAwake;

        public GameObject prefab
        {
            get => _portrait;
            set
            {
                if (_portrait != value)
                {
                    _portrait = value;
                    UpdateModel();
                }
            }
        }

        public Camera renderCamera;
        public Vector2 offset;

        public SpaceType type = SpaceType.Static;

        private Transform _content;
        private GameObject _model;
        
        private IPortraitAct[] _actions;

        public enum SpaceType
        {
            Static,
            Main
        }

        protected void OnEnable()
        {
            UpdateModel();
        }

        private void EnsureContent()
        {
            if (!_content)
            {
                // The content object takes this object's layer so cameras that cull by layer
                // include it, and its hide flags keep it out of saved scenes and builds.
                var go = new GameObject("space content")
                {
                    layer = gameObject.layer,
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild
                };
                _content = go.transform;
                _content.SetParent(transform, false);
            }
            
            if(_actions == null)
                _actions = GetComponents<IPortraitAct>();
        }

        public void Play()
        {
            if (_model)
            {
                // Queries the components on every call instead of using the cached _actions, and
                // does nothing while no model is loaded.
                var action = GetComponents<IPortraitAct>();
                for (var i = 0; i < action.Length; i++)
                {
                    action[i].StartAction(_model,_content);
                }
            }
        }

        private void ClearChildren()
        {
            if (_model)
                GameObjectPool.Back(_model);
            _model = null;
        }

        protected void OnDisable()
        {
            ClearChildren();

            if (_actions != null)
            {
                for (var i = 0; i < _actions.Length; i++)
                    _actions[i].StopAction();

                // Cleared so the next EnsureContent gathers the actions again.
                _actions = null;
            }
        }

        // 处理偏移
        void UpdateOffset()
        {
            if (renderCamera)
            {
                Perspective_LH.Offset(renderCamera, offset);
            }
        }
    }
}

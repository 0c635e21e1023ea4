using pure.utils.memory;
using UnityEngine;

namespace game.ui
{
    public abstract partial class UISceneSpace_Dll
    {
        /// <summary>
        /// Rebuilds the model from the prefab: the previous instance goes back to the pool, a new
        /// one is taken under the content holder on this object's layer, the camera offset is
        /// applied and, with playOnAwake, the actions start on it.
        /// </summary>
        private void UpdateModel()
        {
            EnsureContent();
            ClearChildren();
            if (_portrait)
            {
                _model = GameObjectPool.Get(_portrait, LifeMode.LongLife);
                _model.transform.SetParent(_content, false);
                _model.transform.SetLayRecruisive(gameObject.layer);
                GameObjectUtils.SetActive(_model, true);
            }

            UpdateOffset();
            if (playOnAwake)
            {
                Play();
            }
        }
    }
}

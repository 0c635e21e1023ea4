using pure.utils.memory;
using UnityEngine;

namespace game.ui
{
    public partial class PortraitSpace3D
    {
        /// <summary>Layer the manager's render camera culls to (1 &lt;&lt; 23).</summary>
        private const int PORTRAIT_LAYER = 23;

        private PortraitSetting_Dll _setting;

        /// <summary>
        /// Replaces the content with an instance of prefab on the portrait layer, starts the
        /// portrait actions found on it and registers with the manager. The container stays
        /// inactive except while it renders, so portraits sharing the camera don't overlap.
        /// </summary>
        internal void SetPrefab(GameObject prefab, LifeMode mode)
        {
            RemoveAllChildren();
            var model = GameObjectPool.Get(prefab, mode);
            model.transform.SetParent(world, false);
            GameObjectUtils.SetActive(model, true);
            UpdateLayer(PORTRAIT_LAYER);
            _setting = _portrait.portraitSource == UIPortrait_Dll.Source.Self
                ? _portrait.GetComponent<PortraitSetting_Dll>()
                : model.GetComponentInChildren<PortraitSetting_Dll>();
            _actions = model.GetComponentsInChildren<IPortraitAct>();
            for (int i = 0; i < _actions.Length; i++)
            {
                _actions[i].StartAction(model, world);
            }
            world.gameObject.SetActive(false);
            if (_manager) _manager.Add(this);
        }

        /// <summary>
        /// Fits the render camera to the portrait's screen rect as its renderMode says (Scale:
        /// camera from the setting, zoom by design height; Cut: viewport cropped to the rect;
        /// CutAndScale: cropped and zoomed to the design size) and renders the content with the
        /// portrait's clear flags. Nothing renders without content, setting or an active portrait.
        /// </summary>
        public void DoRender(Camera renderCamera, Camera canvasCamera, Vector2 pixelViewport)
        {
            if (!world || world.childCount == 0 || !_setting || !_portrait || !_portrait.isActiveAndEnabled)
                return;
            switch (_portrait.renderMode)
            {
                case UIPortrait_Dll.Mode.Scale:
                    SpaceUtils.Scale(renderCamera, _rectTransform, _setting);
                    break;
                case UIPortrait_Dll.Mode.Cut:
                    SpaceUtils.Crop(renderCamera, _rectTransform, pixelViewport, _setting, false);
                    break;
                default:
                    SpaceUtils.Crop(renderCamera, _rectTransform, pixelViewport, _setting, true);
                    break;
            }
            renderCamera.clearFlags = _portrait.clearFlag;
            world.gameObject.SetActive(true);
            renderCamera.Render();
            world.gameObject.SetActive(false);
        }
    }
}

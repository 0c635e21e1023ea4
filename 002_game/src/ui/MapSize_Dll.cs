/*
 * Sizes the map content to the map sprite and scrolls to the followed entity. On enable it
 * resolves its RectTransform and the parent MapControl_Dll, sets sizeDelta to the sprite texture
 * size times the image scale, and converts the entity position from world to map, then to
 * pivot-relative local, then to world space for scroll.ScrollTo. A scene change resizes it again,
 * and Tick does nothing.
 */
using pure.ticker;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui {
    public abstract class MapSize_Dll :  UIBehaviour,  IMapControl,ITicker {
        public ScrollRect_Dll scroll;

        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private MapControl_Dll _control;

        protected override void OnEnable() {
            base.OnEnable();
            if (!_rectTransform) {
                _rectTransform = GetComponent<RectTransform>();
            }
            if (!_control) {
                _control = GetComponentInParent<MapControl_Dll>();
            }
            update_size();
            follow_camera();
        }

        void ITicker.Tick(double now) { }

        private void follow_camera() {
            if (!scroll) return;
            var player = manager.SceneCenter.followTarget;
            if (player == null) return;
            if (_control.TryWorld2Map(player.position, out var p)) {
                var size = _rectTransform.rect.size;
                var pivot = _rectTransform.pivot;
                // Example: size 512x256 with pivot 0.5 subtracts (256,128), moving the map point
                // into the local frame centred on the pivot.
                p.x -= size.x * pivot.x;
                p.y -= size.y * pivot.y;
                p = transform.TransformPoint(p);
                scroll.ScrollTo(p);
            }
        }

        private void update_size() {
            if (!_control) return;
            var sprite = _control.GetSprite();
            if (sprite) {
                // Example: a 1024x512 texture at image scale 0.5 gives a sizeDelta of 512x256.
                _rectTransform.sizeDelta = sprite.textureRect.size * _control.GetImageScale();
            }
        }

        Vector2 IMapControl.offset { get; set; }

        void IMapControl.OnSceneChange() {
            update_size();
        }
    }
}

/*
 * Closes a panel when the user touches outside it, for the press, release or click events chosen
 * by the policy flags. While the panel is shown, the component listens to scene touch events. A
 * touch is ignored within 0.3 seconds of opening, while paused, or while the selected UI object
 * lies inside this panel or an active exception panel. Otherwise a miss in the rect hit test hides
 * the panel. Each hide records whether the close came from this outside-touch path, which
 * exception checks on other panels read.
 */
using System;
using game.mediator.setting;
using game.mediator.enums;

using pure.utils.animation;
using pure.utils.debug;
using pure.utils.events;
using pure.utils.input;
using pure.utils.memory;

using game.ai.entity;
using pure.utils.task;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace game.mediator.comp
{
    /// <summary>
    /// 点击面板外面自动关闭界面
    /// </summary>
    internal class MediatorComp_AutoCloser : MediatorCompCore
    {
        PanelSetting_AutoClose _setting;
        Camera _camera;
        /// <summary>
        /// Unscaled time of the last show; touches within 0.3 seconds after it are ignored.
        /// </summary>
        float _openTime;
        bool _pausing;
        EventSystem _event;

        /// <summary>
        /// Stays true unless this component's own hit test closed the panel. OnHide then stores the
        /// hide time in _manual_close_time, or 0 for an outside-touch close.
        /// </summary>
        bool _manual_close;
        float _manual_close_time;

        internal MediatorComp_AutoCloser(MediatorCore mediator, PanelSetting_AutoClose setting) : base(mediator, setting)
        {
            _setting = setting;
        }

        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            // Pause is cleared on every show call, before the phase filter.
            _pausing = false;
            if (phase != showPhase) return;
            // Camera and event system are looked up once, on the first show, and reused
            // afterwards.
            if (!_camera) _camera = CanvasManager.uiCamera;
            SceneIO.events.AddListener(on_touch);
            _openTime = Time.unscaledTime;
            if (!_event) _event = EventSystem.current;

            _manual_close = true;
            _manual_close_time = 0.0f;
        }

        /// <summary>
        /// Walks up the parent chain; true when root is t itself or any ancestor of it.
        /// </summary>
        static bool is_child(Transform t, UnityEngine.Object root)
        {
            while(t != null)
            {
                if (t == root) return true;
                t = t.parent;
            }
            return false;
        }
        /// <summary>
        /// True when the selected UI object is inside this panel or inside an active panel named in
        /// exceptions. An exception panel also counts if its auto-closer recorded a
        /// non-outside-touch hide less than 0.3 seconds ago.
        /// </summary>
        bool has_exception()
        {
            GameObject go = _event ? _event.currentSelectedGameObject : null;
            if (!go || go == null) return false;
            var t = go.transform;

            if (is_child(t, mediator.transform))
                return true;

            if (_setting.exceptions != null)
            {
                for (int i = 0; i < _setting.exceptions.Length; i++)
                {
                    var name = _setting.exceptions[i];
                    var med = PanelManager.GetMediator(name);
                    if (med == null || !med.transform) continue;
                    if (med.active && is_child(t, med.transform))
                        return true;

                    var comp = med.GetMediatorComponent<MediatorComp_AutoCloser>();
                    if (comp != null && Time.unscaledTime-comp._manual_close_time < 0.3f)
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        void on_touch(TouchInfo evt)
        {
            // click on component
            if ( has_exception() ) return;
            if (_pausing) return;
            if (Time.unscaledTime - _openTime < 0.3f) return;
            // check  for press
            if ((_setting.policy & ClosePolicy.CloseAsPressOutSide) != 0 && evt.type == TouchEventType.Push)
            {
                hit_test(evt.screen);
                return;
            }

            // check for release
            if ((_setting.policy & ClosePolicy.CloseAsReleaseOutSide) != 0 && evt.type == TouchEventType.Release)
            {
                hit_test(evt.screen);
                return;
            }

            // check for click
            if ((_setting.policy & ClosePolicy.CloseAsClickOutSide) != 0 && evt.type == TouchEventType.Click)
            {
                hit_test(evt.screen);
            }
        }

        public override void OnHide(object obj, ShowHidePhase phase)
        {
            // Acts only in BeforeFade, whatever hidePhase is set to; the touch listener is removed
            // there.
            if (phase != ShowHidePhase.BeforeFade) return;
            _manual_close_time = _manual_close ? Time.unscaledTime : 0.0f;
            SceneIO.events.RemoveListener(on_touch);
        }

        void hit_test(Vector2 position)
        {
            // Tests the screen point against the panel's root rect through the UI camera. A miss
            // marks the close as not manual and hides the panel.
            var hit = RectTransformUtility.RectangleContainsScreenPoint( mediator.transform, position, _camera);
            if (!hit )
            {
                _manual_close = false;
                mediator.Hide();
            }
        }

        /// <summary>
        /// Pausing only suppresses closing; the touch listener stays attached.
        /// </summary>
        public override void OnPause()
        {
            _pausing = true;
        }

        public override void OnResume()
        {
            _pausing = false;
        }
    }
}

/*
 * Converts a pointer click on a UI rectangle into a world position and raises it, with this
 * object's name, to C# and Lua listeners. A click is dropped in three cases: no controller is set,
 * the screen point cannot be projected onto the rect, or the controller has no camera setting to
 * map back to world space.
 */
using pure.ui;
using pure.utils.events;
using pure.utils.events.simple;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

namespace game.ui {
	public abstract class MapClicker_Dll : UIBehaviour, IPointerClickHandler, IUIClickable<Vector3>, ILuaEvent {
		private readonly SimpleEvent<string, Vector3>   _events = new SimpleEvent<string, Vector3>();
		public           MapControl_Dll                controller;
		private          RectTransform                 _rect;
		private          Camera                        _worldCamera;

		protected override void OnEnable() {
			if(!_rect) {
				_rect = GetComponent<RectTransform>();
			}
			if(!_worldCamera) {
				// The camera comes from the nearest parent Canvas, so this component is expected
				// to sit under one.
				_worldCamera = GetComponentInParent<Canvas>().worldCamera;
			}
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData evt) {
			if(!controller) {
				return;
			}
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(_rect, evt.position, _worldCamera, out var pos)) {
				return;
			}
			// The local point is relative to the pivot. Adding size*pivot moves it to the
			// bottom-left corner: for a 200x100 rect with pivot (0.5,0.5), local (0,0) becomes
			// (100,50).
			pos                       += _rect.rect.size         * _rect.pivot;
			if(!controller.TryMap2World(pos, out var world)) {
				return;
			}
			_events.Invoke(name, world);
		}

		void IEventInvoker.RemoveAllListeners() {
			_events.RemoveAllListeners();
		}

		public void AddListener(Action<string, Vector3> action) {
			_events.AddListener(action);
		}

		public void RemoveListener(Action<string, Vector3> action) {
			_events.RemoveListener(action);
		}

		/// <summary>
		/// Lua callers subscribe with the same (name, world) signature by casting the function to
		/// the delegate type.
		/// </summary>
		void ILuaEvent.AddListener(LuaFunction call) {
			_events.AddListener(call.Cast<Action<string, Vector3>>());
		}

		void ILuaEvent.RemoveListener(LuaFunction call) {
			_events.RemoveListener(call.Cast<Action<string, Vector3>>());
		}
	}
}

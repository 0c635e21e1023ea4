/*
 * A Selectable that broadcasts (name, pressed) events: true on a left-button press, false on a
 * left-button release, and any value through ManualInvoke. Listeners are C# actions or Lua
 * functions cast to the same delegate type, and all are removed when the object is destroyed.
 * Runtime is a concrete subclass that adds nothing.
 */
using System;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.UI;
using pure.utils;
using UnityEngine.EventSystems;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	[RequireComponent(typeof(RectTransform))]
	public abstract class PPressable_Dll : Selectable, IUIPressable
	{
		public class Runtime : PPressable_Dll
		{ }

		#region IEventDispatcher<string,bool>

		SimpleEvent<string, bool> _events = new SimpleEvent<string, bool>();

		public void RemoveAllListeners()
		{
			_events.RemoveAllListeners();
		}

		public void AddListener(Action<string, bool> action)
		{
			_events.AddListener(action);
		}

		public void RemoveListener(Action<string, bool> action)
		{
			_events.RemoveListener(action);
		}

		public void AddListener(LuaFunction call)
		{
			_events.AddListener(call.Cast<Action<string, bool>>());
		}

		public void RemoveListener(LuaFunction call)
		{
			_events.RemoveListener(call.Cast<Action<string, bool>>());
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!this.IsActive() || !this.IsInteractable() || eventData.button != PointerEventData.InputButton.Left)
				return;

			// Listeners are told before the visual state changes to Pressed.
			_events.Invoke(this.name, true);
			this.DoStateTransition(SelectionState.Pressed, true);
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			// Unlike press, release skips the interactable check, so a press is still ended with
			// false if the control turns non-interactable while held.
			if (!this.IsActive() || eventData.button != PointerEventData.InputButton.Left)
				return;

			_events.Invoke(this.name, false);
			this.DoStateTransition(SelectionState.Normal, true);
		}
		#endregion

		/// <summary>
		/// Raises the event without pointer input or any visual state change.
		/// </summary>
		void IUIPressable.ManualInvoke(bool on)
		{
			_events.Invoke(this.name, on);
		}

		protected override void OnDestroy()
		{
			RemoveAllListeners();
			base.OnDestroy();
		}
	}
}

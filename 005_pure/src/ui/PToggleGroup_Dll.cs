/*
 * Keeps at most one registered PToggle_Dll on at a time and fires a string event, carrying the
 * group's name, when the index of the on toggle changes. Toggles register and unregister
 * themselves as they enable, disable or change group, and they call NotifyToggleOn when turned on.
 * The group then switches the others off. The int value is the index of the first on toggle in
 * registration order, or -1 when none is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using pure.utils.events.simple;
using XLua;

namespace pure.ui
{
	/// <summary>
	///   <para>Group that allows for only a single toggle to be active at any time.</para>
	/// </summary>
	[LuaCallCSharp]
	[DisallowMultipleComponent]
	public abstract class PToggleGroup_Dll
		: UIBehaviour, IUIElement, IUIChangable, IEventDispatcher<string>, IEventInvoker, ILuaEvent, IValueField<int>
	{
		private List<PToggle_Dll> _toggles = new List<PToggle_Dll>();

		private SimpleEvent<string> _event = new SimpleEvent<string>();



		[SerializeField]
		private bool _allowSwitchOff = false;

		public bool allowSwitchOff
		{
			get { return _allowSwitchOff; }
			set { _allowSwitchOff = value; }
		}
		
		/// <summary>
		/// Throws for null or unregistered toggles, so NotifyToggleOn needs the toggle to be
		/// registered first.
		/// </summary>
		private void ValidateToggleIsInGroup(PToggle_Dll toggle)
		{
			if(toggle == null || !_toggles.Contains(toggle))
				throw new System.ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", new object[2] { toggle, this }));
		}
		/// <summary>
		/// The toggle has already set itself on. With toggles [A, B, C] where A is on and B
		/// notifies: pre is 0, A is switched off, the current value becomes 1, and the event fires.
		/// Notifying again while B is the only one on gives pre = current = 1, so nothing fires.
		/// </summary>
		public void NotifyToggleOn(PToggle_Dll toggle)
		{
			this.ValidateToggleIsInGroup(toggle);
			var pre = this._toggles.FindIndex(x => x != toggle && x.isOn);
			if(pre < 0)
				pre = get_value();
			for(int index = 0; index < this._toggles.Count; ++index)
			{
				if(!(this._toggles[index] == toggle))
				{
					this._toggles[index].isOn = false;
				}
			}
			var current = get_value();
			if(pre != current)
			{
				_event.Invoke(name);
			}
		}

		public void UnregisterToggle(PToggle_Dll toggle)
		{
			if(!this._toggles.Contains(toggle))
				return;
			this._toggles.Remove(toggle);
		}

		/// <summary>
		/// Adding to the list first lets the forced isOn pass validation in NotifyToggleOn.
		/// Duplicates are ignored.
		/// </summary>
		public void RegisterToggle(PToggle_Dll toggle)
		{
			if(this._toggles.Contains(toggle))
				return;
			this._toggles.Add(toggle);
			if(!this._allowSwitchOff && this._toggles.Count == 1)
			{
				toggle.isOn = true;
				return;
			}
		}

		public bool AnyTogglesOn()
		{
			return this._toggles.Find(x => x.isOn) != null;
		}

		public IEnumerable<PToggle_Dll> ActiveToggles()
		{
			return this._toggles.Where(x => x.isOn);
		}

		/// <summary>
		/// allowSwitchOff is raised for the loop, since otherwise a toggle turned off while none is
		/// on would switch itself back on.
		/// </summary>
		public void SetAllTogglesOff()
		{
			bool allowSwitchOff = this._allowSwitchOff;
			this._allowSwitchOff = true;
			for(int i = 0; i < this._toggles.Count; ++i)
				this._toggles[i].isOn = false;
			this._allowSwitchOff = allowSwitchOff;
		}

		public void RemoveAllListeners()
		{
		}

		public void AddListener(System.Action<string> action)
		{
			_event.AddListener(action);
		}

		public void RemoveListener(System.Action<string> action)
		{
			_event.RemoveListener(action);
		}

		public void AddListener(LuaFunction call)
		{
			_event.AddListener(call.Cast<System.Action<string>>());
		}

		public void RemoveListener(LuaFunction call)
		{
			_event.RemoveListener(call.Cast<System.Action<string>>());
		}

		/// <summary>
		/// Out-of-range indexes are ignored. Earlier toggles switched off may bounce back on when
		/// switch-off is not allowed, but turning the target on then clears them through
		/// NotifyToggleOn.
		/// </summary>
		void IValueField<int>.SetValue(int val)
		{
			if(val < 0 || val >= _toggles.Count) return;
			for(int i = 0; i < _toggles.Count; ++i)
			{
				_toggles[i].isOn = i == val;
			}
		}

		int IValueField<int>.GetValue()
		{
			return get_value();
		}

		/// <summary>
		/// Scans in registration order, so with several toggles on the lowest index wins.
		/// </summary>
		private int get_value()
		{
			for(int i = 0; i < _toggles.Count; ++i)
			{
				if(_toggles[i].isOn)
				{
					return i;
				}
			}

			return -1;
		}

		protected override void OnDisable()
		{
			// Only toggles that are disabled too drop out; they re-register from their own OnEnable.
			// Toggles that stay enabled never re-register, so they are kept.
			_toggles.RemoveAll(x => !x.IsActive());
		}

		string IUIElement.name
		{
			get { return name; }
		}

		Transform IUIElement.transform
		{
			get { return transform; }
		}
	}
}

/*
 * A clickable tab that fades its graphic and recolors its label on selection. It reports clicks
 * both through changeHandler, which passes the tab, and through a string event carrying the
 * GameObject name, which C# or Lua callbacks can subscribe to. A click on a tab that is already on
 * does nothing. Selection itself is set from outside through isOn, or cleared silently with
 * ForseDisabled.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using pure.utils.events.simple;
using XLua;

namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PTab_Dll
		: UIBehaviour
			, IPointerDownHandler, IPointerClickHandler, IUIClickable, IEventDispatcher<string>, IEventInvoker, ILuaEvent
	{
		public Toggle.ToggleTransition tabTransition = Toggle.ToggleTransition.Fade;
		public GameObject redpoint;
		public AudioSource sound;

		[SerializeField]
		public Graphic graphic;

		[NonSerialized]
		internal int index;

		[NonSerialized]
		private bool _isOn;

		/// <summary>
		/// Turning the tab on also invokes changeHandler but not the string event; turning it off
		/// only updates the look.
		/// </summary>
		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if(_isOn!= value)
				{
					_isOn = value;
					update_render(tabTransition == Toggle.ToggleTransition.None);
					if(_isOn)
					{
						trigger_click();
					}
				}
			}
		}

		public Text targetText;

		//image lang
		public LangImage_Dll img;

		[Serializable]
		public class TabEvent : UnityEvent<PTab_Dll>
		{
		}

		public TabEvent changeHandler { get; } = new TabEvent();

		[NonSerialized]
		private SimpleEvent<string> _events = new SimpleEvent<string>();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
				return;

			internal_toggle();
			if(sound)
			{
				sound.Play();
			}
		}

		/// <summary>
		/// Invokes the handlers without setting _isOn; the tab shows as selected only once
		/// something assigns isOn.
		/// </summary>
		void internal_toggle()
		{
			if(!IsActive() || _isOn)//Already Selected
				return;
			trigger_click();
			_events.Invoke(name);
		}

		void trigger_click()
		{
			if(changeHandler != null)
			{
				changeHandler.Invoke(this);
			}
		}


		void update_render(bool instant)
		{
			if(graphic)
			{
				graphic.CrossFadeAlpha(_isOn ? 1 : 0,
				instant ? 0 : 0.1f, true);
			}

			if(targetText)
			{
				targetText.color =
					_isOn ? selectedTextColor : textColor;
			}
		}

		public Color textColor = Color.white;
		public Color selectedTextColor = Color.black;

		/// <summary>
		/// Clears the selection and snaps the look instantly, skipping the handlers that the isOn
		/// setter would invoke.
		/// </summary>
		internal void ForseDisabled()
		{
			_isOn = false;
			update_render(true);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
				return;
			UIManager.PlaySound(sound);
		}

		public void RemoveAllListeners()
		{
			_events.RemoveAllListeners();
		}

		public void AddListener(Action<string> action)
		{
			_events.AddListener(action);
		}

		public void RemoveListener(Action<string> action)
		{
			_events.RemoveListener(action);
		}

		public void AddListener(LuaFunction call)
		{
			_events.AddListener(call.Cast<Action<string>>());
		}

		public void RemoveListener(LuaFunction call)
		{
			_events.RemoveListener(call.Cast<Action<string>>());
		}

		/// <summary>
		/// Fires both events whatever the tab's state, unlike a click, which is ignored while the
		/// tab is inactive or on.
		/// </summary>
		public void ManualInvoke()
		{
			if(changeHandler != null)
			{
				changeHandler.Invoke(this);
			}
			_events.Invoke(name);
		}
	}
}

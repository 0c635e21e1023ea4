/*
 * An on/off toggle that can join a PToggle_Dll group, which keeps one toggle on at a time. Setting
 * isOn goes through Set, which defers to the group and updates the look, but only click and submit
 * raise onValueChanged. Membership follows the component's lifecycle: it unregisters on disable
 * and re-registers on enable while keeping its group reference. The look is shown by fading
 * graphic in and self out when on.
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
	/// <summary>
	///   <para>A standard toggle that has an on / off state.</para>
	/// </summary>
	[LuaCallCSharp]
	[RequireComponent(typeof(RectTransform))]
	public abstract class PToggle_Dll
		: Selectable
			,IPointerClickHandler, ISubmitHandler, ICanvasElement
			 
	{
		
		public Toggle.ToggleTransition toggleTransition = Toggle.ToggleTransition.Fade;
		
		public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();

		public Graphic graphic;//中间的

		public Graphic self;//自身

		public AudioSource sound;

		[NonSerialized] internal SimpleEvent onClick = new SimpleEvent();

		[SerializeField]
		private bool _isOn;

		private PToggleGroup_Dll _group;

		/// <summary>
		/// The property never invokes onValueChanged; only clicks, submits and Rebuild do.
		/// </summary>
		public bool isOn
		{
			get { return _isOn; }
			set { Set(value, false); }
		}

		/// <summary>
		/// Changes outside play mode are dropped.
		/// </summary>
		public PToggleGroup_Dll group
		{
			get { return _group; }
			set
			{
				if(_group != value)
				{
					if(!Application.isPlaying)
						return;
					SetToggleGroup(value,true);
					play_effect(true);
				}
			}
		}

		/// <summary>
		/// Invokes onValueChanged with the current state during the prelayout pass.
		/// </summary>
		public virtual void Rebuild(CanvasUpdate executing)
		{
			if(executing != CanvasUpdate.Prelayout)
				return;
			this.onValueChanged.Invoke(this._isOn);
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			this.SetToggleGroup(this._group, false);
			this.play_effect(true);
		}

		protected override void OnDidApplyAnimationProperties()
		{
			if(this.graphic != null)
			{
				var visible = !Mathf.Approximately(this.graphic.canvasRenderer.GetColor().a, 0.0f);
				if(this._isOn != visible)
				{
					this._isOn = visible;
					Set(!visible, true);
				}
			}
			base.OnDidApplyAnimationProperties();
		}

		/// <summary>
		/// Always unregisters from the current group; setMemberValue false re-registers with the
		/// same group, as OnEnable does. Only a change of group while on and active notifies the
		/// new group.
		/// </summary>
		private void SetToggleGroup(PToggleGroup_Dll newGroup, bool setMemberValue)
		{
			PToggleGroup_Dll toggleGroup = this._group;
			if(_group)
			{
				_group.UnregisterToggle(this);
			}

			if(setMemberValue)
				this._group = newGroup;
			if(_group && this.IsActive())
			{
				_group.RegisterToggle(this);
			}

			if(newGroup && newGroup != toggleGroup && this._isOn && this.IsActive())
			{
				newGroup.NotifyToggleOn(this);
			}
		}

		// Set is call just by internal
		private void Set(bool value, bool sendCallback = true)
		{
			if(this._isOn == value)
				return;
			this._isOn = value;
			if(this._group && this.IsActive())
			{
				if(this._isOn || !this._group.AnyTogglesOn() && !this._group.allowSwitchOff)
				{
					this._isOn = true;
					this._group.NotifyToggleOn(this);
				}
			}

			play_effect(toggleTransition == Toggle.ToggleTransition.None);

			if(!sendCallback)
				return;

			onValueChanged.Invoke(_isOn);
		}

		/// <summary>
		/// graphic shows when on and self shows when off; outside play mode alphas are set directly
		/// instead of cross-faded.
		/// </summary>
		private void play_effect(bool instant)
		{
			if(this.graphic != null)
			{
				if(!Application.isPlaying)
				{
					this.graphic.canvasRenderer.SetAlpha(!this._isOn ? 0.0f : 1f);
				}
				else
				{
					this.graphic.CrossFadeAlpha(!this._isOn ? 0.0f : 1f, !instant ? 0.1f : 0.0f, true);
				}
			}

			if(self != null)
			{
				if(Application.isPlaying)
				{
					self.CrossFadeAlpha(!_isOn ? 1.0f : 0.0f, !instant ? 0.1f : 0.0f, true);
				}
				else
				{
					self.canvasRenderer.SetAlpha(!this._isOn ? 1f : 0f);
				}
			}
		}

		protected override void Start()
		{
			play_effect(true);
		}
		void internal_toggle()
		{
			if(!this.IsActive() || !this.IsInteractable())
				return;
			Set(!this._isOn);
		}

		/// <summary>
		/// onClick fires even when the click is ignored because the toggle is inactive or not
		/// interactable.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
				return;
			internal_toggle();
			onClick.Invoke();
		}

		void play_sound(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
				return;
			if(sound)
			{
				sound.Play();
			}
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			play_sound(eventData);
			base.OnPointerDown(eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			this.internal_toggle();
		}

		/// <summary>
		/// Passing false keeps _group, so OnEnable can register again.
		/// </summary>
		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.onClick.RemoveAllListeners();
			this.onValueChanged.RemoveAllListeners();
		}

		UnityEngine.Transform ICanvasElement.transform
		{
			get
			{
				return transform;
			}
		}
	}
}

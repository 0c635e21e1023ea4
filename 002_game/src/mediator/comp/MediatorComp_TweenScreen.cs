/*
 * Plays enter-screen and ExistScreen tweens on a mediator, driven by a boolean switch that several
 * mediators can share. Switches are cached in a static dictionary by group key, so all mediators
 * with the same key toggle together. Without a key, a generated hash plus the mediator name gives
 * a private switch. While the mediator is shown, turn is subscribed to the switch; a clicker
 * toggles the switch and Set assigns it. turn plays a tween only when the value differs from this
 * mediator's own _on.
 */
using UnityEngine;
using pure.ui;
using game.mediator.enums;
using game.mediator.setting;
using game.ui;
using pure.utils.mathTools;
namespace game.mediator.comp
{
    class MediatorComp_TweenScreen : MediatorCompCore
    {
        /// <summary>
        /// Shared across all instances; entries are never removed here.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, screen_switch> h_cache = new System.Collections.Generic.Dictionary<string, screen_switch>();
        delegate void OnChange(bool val);
        class screen_switch
        {
            bool _value;
            public OnChange onChange;
            public bool value
            {
                set{
                    // Assigning the current value raises no onChange.
                    if(_value!=value)
                    {
                        _value = value;
                        if (onChange != null)
                            onChange(value);
                    }
                }
                get {
                    return _value;
                }
            }
        }
        static screen_switch get_switch(string name)
        {
            screen_switch ss;
            if (!h_cache.TryGetValue(name, out ss))
            {
                ss = new screen_switch();
                h_cache.Add(name, ss);
            }
            return ss;
        }
        readonly screen_switch _switcher;

        bool _on;

        internal MediatorComp_TweenScreen(MediatorCore mediator,PanelSetting_TweenScreen setting) : base(mediator,setting)
        {
            var clicker = string.IsNullOrEmpty(setting.clicker) ? null : mediator.GetUI<IUIClickable>(setting.clicker);
            if (clicker != null)
            {
                clicker.AddListener(on_click);
            }
            var k = setting.groupKey;
            if(string.IsNullOrEmpty(k))
            {
                k = string.Format("{0}__{1}",GUID.GeneratHash64(), mediator.name);
            }
            _switcher = get_switch(k);
            // On a shared key this resets the switch for the whole group, though only current
            // subscribers are notified.
            _switcher.value = setting.begin;
            _on = setting.begin;
        }
       
        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            if(showPhase==phase)
            {
                // Catches up with any change made to the switch while this mediator was hidden.
                turn(_switcher.value);
                // Removing before adding keeps a single subscription when the mediator is shown
                // repeatedly.
                _switcher.onChange -= turn;
                _switcher.onChange += turn;
            }
        }
        public override void OnHide(object obj, ShowHidePhase phase)
        {
            if(hidePhase==phase)
            {
                _switcher.onChange -= turn;
            }
        }
        void on_click(string n)
        {
            _switcher.value = !_switcher.value;
        }
        void turn(bool value)
        {
            if (_on == value) return;
            _on = value;
            mediator.PlayTween(_on ? UIAnimation_Dll.Mode.EnterScreen : UIAnimation_Dll.Mode.ExistScreen);
        }
        public void Set(bool value)
        {
            _switcher.value = value;
        }
    }
}

/*
 * Register whose focus is a single fixed UI element, whatever argument the arrow passes.
 * FocusArrow adds a trigger only when that element is clickable or pressable.
 */
using pure.refactor.attributes;
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.tutor
{
    public abstract class TutorRegButton_Dll : TutorRegister
    {
        [TypeLimite(typeof(UIBehaviour), typeof(IUIClickable), typeof(IUIPressable))]
        public UIBehaviour target;

        public override UIBehaviour GetFocus(object arrow)
        {
            return target;
        }

        public override TutorRegisterType registerType
        {
            get { return TutorRegisterType.Button; }
        }
    }
}

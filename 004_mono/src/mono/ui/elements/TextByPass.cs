/*
 * Relays string IValueField get and set calls to the component in target, giving empty text when
 * target is unset, lacks the interface, or is this object itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using pure;
using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    public class TextByPass : UIBehaviour, IUIElement, IValueField<string> {
        [TypeLimite(typeof (Component), typeof (IValueField<string>))]
        public Component target;

        void IValueField<string>.SetValue (string val)
        {
            if (target == this) {
                // 防止死循环
                return;
            }

            IValueField<string> t = target as IValueField<string>;
            if (t != null) {
                t.SetValue (val);
            }
        }

        string IValueField<string>.GetValue ()
        {
            // Same guard as SetValue: asking target for its value would call this method again.
            if (target == this) {
                return string.Empty;
            }

            IValueField<string> t = target as IValueField<string>;
            return t == null ? string.Empty : t.GetValue ();
        }

        /// <summary>
        /// Explicit members hand back the component's own name and transform for IUIElement.
        /// </summary>
        string IUIElement.name {
            get { return name; }
        }

        Transform IUIElement.transform {
            get { return transform; }
        }
    }
}

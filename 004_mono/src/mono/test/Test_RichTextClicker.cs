/*
 * On enable, it adds logging handlers to the assigned RichText's events that carry two strings and
 * to the assigned UIButton's clicks. The handlers print this component together with the name and
 * data they receive.
 */
using mono.ui.controls;
using mono.ui.elements;
using pure.utils.debug;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.EventSystems;

namespace mono.test
{
    public class Test_RichTextClicker : UIBehaviour
    {
        public RichText     text;
        public UIButton     button;

        protected override void OnEnable()
        {
            // Unity's bool check skips references that are unassigned or destroyed. The cast
            // selects the AddListener that RichText offers through IEventDispatcher<string,
            // string>.
            if( text )
            {
                ((IEventDispatcher<string, string>)text).AddListener(on_click);
            }

            if ( button )
            {
                button.AddListener(on_button_click);
            }
        }

        private void on_click( string n, string d)
        {
            Debug.Log(string.Format("{0}, click : {1}, data: {2}",this, n, d));
        }

        private void on_button_click( string n )
        {
            Debug.Log(string.Format("{0}, click : {1}", this, n));
        }
    }
}

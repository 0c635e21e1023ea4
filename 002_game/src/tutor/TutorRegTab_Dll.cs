/*
 * Register whose focus is the tab navigator's UI at the index given by the arrow's argument.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using pure.ui;

namespace game.tutor
{
    [RequireComponent(typeof(UITabNavigagor_Dll))]
    public abstract class TutorRegTab_Dll : TutorRegister
    {
        public UITabNavigagor_Dll target;

        public override UIBehaviour GetFocus(object arg)
        {
            int i = 0;
            try
            {
                // Numeric arguments convert by rounding, so 2.7 gives 3. A null gives 0, and an
                // unconvertible value is logged and also gives 0.
                i = System.Convert.ToInt32(arg);
            }
            catch (System.Exception e)
            {
                Debug.LogError(string.Format("transform {0}, {1} \r\n{2}", arg, arg.GetType(), e));
            }
            return target ? target.GetUI(i) : null;
        }

        public override TutorRegisterType registerType
        {
            get { return TutorRegisterType.Tab; }
        }
    }
}

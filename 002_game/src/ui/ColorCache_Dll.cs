/*
 * When disabled, writes the stored color into each listed component that implements
 * IValueField<Color>.
 */
using pure.refactor.attributes;
using pure.ui;
using UnityEngine;

namespace game.ui
{
    public abstract class ColorCache_Dll : MonoBehaviour
    {
        public Color color = Color.white;

        [TypeLimite(typeof(Component), typeof(IValueField<Color>))]
        public Component[] list = new Component[0];

        private void OnDisable()
        {
            OnDisabled();
        }

        protected void OnDisabled()
        {
            for (int i = 0; i < list.Length; i++)
            {
                // Null entries and components without the interface give null here and are
                // skipped.
                IValueField<Color> field = list[i] as IValueField<Color>;
                if (field != null)
                {
                    field.SetValue(color);
                }
            }
        }
    }
}

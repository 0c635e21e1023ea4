/*
 * Shows each child unit according to its own isVisible and shows the territory itself only when at
 * least one unit is visible; an empty list hides it and returns false.
 */
using pure.utils.memory;
using UnityEngine.EventSystems;

namespace game.ui
{
    public abstract class MapUnitDll_Territory : UIBehaviour
    {
        public MapUnitBase[] units;

        internal bool Check()
        {
            var anyone = false;
            for (int i = 0, length = units.Length; i < length; i++)
            {
                var val = units[i].isVisible;
                if (val)
                    anyone = true;
                GameObjectUtils.SetActive(units[i].gameObject, val);
            }

            GameObjectUtils.SetActive(gameObject, anyone);

            return anyone;
        }
    }
}

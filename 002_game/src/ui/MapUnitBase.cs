/*
 * Abstract UI base for map units that report whether they're visible.
 */
using UnityEngine.EventSystems;

namespace game.ui
{
    public abstract class MapUnitBase : UIBehaviour
    {
        public abstract bool isVisible { get;}
    }
}

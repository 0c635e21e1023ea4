/*
 * Marks its GameObject as ignored by layout groups; ignoreLayout is always true.
 */
namespace game.ui
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public abstract class LayoutIgore_Dll : UIBehaviour, ILayoutIgnorer
    {
        public bool ignoreLayout => true;
    }
}

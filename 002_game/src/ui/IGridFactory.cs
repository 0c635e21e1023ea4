/*
 * Builds pane items from data and index; its pane can be assigned.
 */
using game.mono;
using UnityEngine.EventSystems;

namespace game.ui
{

    public interface IGridFactory
    {
        IDataPane pane { get; set; }
        ISelectableItem CreateInstance(object data, int index);
    }
}

/*
 * Creates cells with no scripted behaviour. When the pane has a GridLayoutFixRenderer_Dll the cell
 * is a FixSelecableItem on the pane's current skin. Otherwise it is a DemoCell on that skin, or on
 * skin 0 when the current skin is a null reference.
 */
namespace game.ui
{
    using UnityEngine;

    internal sealed class GridFactory_Nothing : IGridFactory
    {
        public IDataPane pane { get; set; }

        public ISelectableItem CreateInstance(object data, int index)
        {
            var comp = pane as Component;
            var fix = comp && comp.GetComponent<GridLayoutFixRenderer_Dll>();
            GameObject obj = pane.GetSkinAt(pane.skinIndex);
            if (fix) return new FixSelecableItem(obj);
            obj = obj ?? pane.GetSkinAt(0);
            ISelectableItem res = new DemoCell();
            res.SetPrefab(obj);
            return res;
        }
    }
}

namespace game.ui
{
    public abstract partial class WorldMapClicker_Dll
    {
        /// <summary>
        /// A click on one of the places dispatches that place's name, as ManualInvoke dispatches
        /// the clicker's own name.
        /// </summary>
        private void on_click(MapUnitDll_Place place)
        {
            _events.Invoke(place.name);
        }
    }
}

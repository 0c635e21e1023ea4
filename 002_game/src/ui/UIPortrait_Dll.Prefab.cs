namespace game.ui
{
    public abstract partial class UIPortrait_Dll
    {
        /// <summary>
        /// Puts prefab3D into this portrait's 3D space, made on first use under the space
        /// manager; without a prefab or a manager the space is dropped.
        /// </summary>
        private void DrawPrefab()
        {
            if (!_prefab3D || !spaceManager)
            {
                DestroySpace();
                return;
            }
            if (_space == null)
            {
                _space = new PortraitSpace3D(this, spaceManager);
            }
            _space.SetPrefab(_prefab3D, lifeMode);
        }
    }
}

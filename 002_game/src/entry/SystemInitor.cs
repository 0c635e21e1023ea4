/*
 * Loads the UI language strings, then makes the first child of the scene canvas group the HUD
 * layer.
 */
using game.mediator;
using game.ui;
using pure.lang;

namespace game.entry
{
    class SystemInitor
    {
        public void Execute()
        {
            UILangManager.Init();
            HudManager.layer = CanvasManager.sceneGroup.GetChildAt(0);
        }
    }
}

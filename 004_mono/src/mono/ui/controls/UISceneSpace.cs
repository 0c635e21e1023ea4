/*
 * Sealed UI component that takes all its behaviour from UISceneSpace_Dll.
 */
using game.ui;

namespace mono.ui.controls
{
    public sealed class UISceneSpace : UISceneSpace_Dll
    {
        
    }
}

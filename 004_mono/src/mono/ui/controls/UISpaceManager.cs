using game.ui;

namespace mono.ui.controls
{
    /// <summary>
    /// ui空间管理
    /// </summary>
    [UnityEngine.ExecuteInEditMode]
    public sealed class UISpaceManager : game.ui.UISpaceManager_Dll
    {
    }
}

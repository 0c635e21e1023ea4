using pure.ui;

namespace mono.ui.dynamic {
    /// <summary>
    ///     动态精灵管理.
    /// </summary>
    public sealed class DynRetriever : DynRetriever_Dll {
    }
}

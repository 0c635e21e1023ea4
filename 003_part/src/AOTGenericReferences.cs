/// <summary>
/// Holds a static read-only list of assembly file names, plus a stub Lua callback whose attributes
/// tie it to the LuaFunction delegate for native-to-managed calls.
/// </summary>
public class AOTGenericReferences : UnityEngine.MonoBehaviour
{
    public static readonly System.Collections.Generic.IReadOnlyList<string> PatchedAOTAssemblyList = new System.Collections.Generic.List<string>
    {
        "System.Core.dll",
        "UnityEngine.AndroidJNIModule.dll",
        "UnityEngine.AssetBundleModule.dll",
        "UnityEngine.CoreModule.dll",
        "mscorlib.dll",
        "pure.dll",
        "xlua.dll",
    };

    public void RefMethods()
    {
    }
}
public class MonoPInvokeWrapperPreserves
{
    [HybridCLR.ReversePInvokeWrapperGenerationAttribute(100)]
    [XLua.MonoPInvokeCallback(typeof(LuaFunction))]
    public static int LuaCallback(System.IntPtr luaState)
    {
        // Returns zero without reading luaState.
        return default;
    }
}
/// <summary>
/// Its signature matches LuaCallback: it takes the Lua state pointer and returns an int. It is the
/// type given to MonoPInvokeCallback.
/// </summary>
internal delegate int LuaFunction(System.IntPtr luaState);

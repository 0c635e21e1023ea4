using pure.lua;

namespace pure.database.structure.tree
{
    /// <summary>
    /// Composition Return Mode
    /// </summary>
    public enum CompositionReturnMode
    {
        //automatic calculate return status
        Nature,

        //always return success
        AlwaysReturnSuccess,

        //alway return failure
        AlwaysReturnFailure
    }

    /// <summary>
    /// Exposed to Lua; member order sets the numeric values.
    /// </summary>
    [LuaNameSpace]
    public enum CompStatus
    {
        IDLE,
        WAIT,
        RUNING,
        COMPLETE,
        FAILURE,
    }
}

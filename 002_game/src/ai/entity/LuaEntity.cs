/*
 * Subclass of ModelEntity marked for XLua access; its internal constructor allows creation only
 * inside this assembly.
 */
namespace game.ai.entity
{
    using XLua;
    
    
    [LuaCallCSharp]
    public class LuaEntity : ModelEntity
    {
        internal LuaEntity() {}
    }
}

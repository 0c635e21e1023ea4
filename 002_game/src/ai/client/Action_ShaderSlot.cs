/*
 * Lua-callable command that sets one float shader property on a model entity. The visibility key
 * is handled separately, by toggling the entity's visible flag instead of touching the shader.
 */
using game.ai.entity;
using game.manager;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.utils.material;
using XLua;

namespace game.ai.client
{
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_ShaderSlot
    {
        public long id;

        public double time;

        public int body;

        public int type;

        public int property;

        public long frame;

        public float value;

        public void Execute()
        {
            var en = EntityManager.Find<IModelEntity>(id);
            if (en == null) return;

            if (property == ShaderProperty.KEY_VISIBLE)
            {
                // Values above 0.1 count as visible: 0 hides the entity and 1 shows it.
                en.visible = value > .1;
                return;
            }

            var hash = ShaderProperty.HashToProperty(property);
            // -1 means the property id has no shader mapping, so the command is dropped.
            if (hash == -1)
            {
                return;
            }

            new SetShaderPropertyFloatJob().Call(en, hash, value);
        }
    }
}

/*
 * Writes shader changes into a model entity's main shader collection: a Color property, a Float
 * property, or a keyword flag. Each job copies the stored entry, sets the value and type,
 * increments its frame and writes it back. Unlike the animator jobs, the write happens even when
 * the value is unchanged, and the collection's own frame is not touched.
 */
using pure.stateMachine.interfaces;
using pure.utils.debug;
using UnityEngine;


namespace game.ai.entity
{
    public struct SetShaderPropertyColorJob
    {
        public void Call(IModelEntity en, int property, Color val)
        {
            if (en == null || en.isDisposed) return;

            var col = en.shaderCollection.main;
            var old = col[property];

            old.color = val;
            old.type = ShaderPropertyType.Color;
            old.frame++;
            col[property] = old;
        }
    }

    public struct SetShaderPropertyFloatJob
    {
        public void Call(IModelEntity en, int property, float val)
        {
            if (en == null || en.isDisposed) return;
            Call(en.shaderCollection, property, val);
        }

        /// <summary>
        /// Takes the collection directly, so there is no entity null or disposed check; callers
        /// must pass a valid collection.
        /// </summary>
        public void Call(ShaderCollection c, int property, float val)
        {
            var col = c.main;
            var old = col[property];

            old.floatValue = val;
            old.type = ShaderPropertyType.Float;
            old.frame++;
            col[property] = old;
        }
    }

    public struct SetShaderKeywordEnabledJob
    {
        internal void Call(IModelEntity en, int property, bool val)
        {
            if (en == null || en.isDisposed) return;
            Call(en.shaderCollection, property, val);
        }

        /// <summary>
        /// Stored as boolValue with type Bool, in the same collection as the properties.
        /// </summary>
        public void Call(ShaderCollection c, int property, bool val)
        {
            var col = c.main;
            var old = col[property];

            old.boolValue = val;
            old.type = ShaderPropertyType.Bool;
            old.frame++;
            col[property] = old;
        }
    }
}

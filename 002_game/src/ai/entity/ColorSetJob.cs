/*
 * Sets the Color shader property either directly on every Renderer under a GameObject or, for a
 * model entity, through its shader collection via SetShaderPropertyColorJob. Objects of any other
 * type are ignored.
 */
using pure.utils.debug;
using pure.utils.material;
using UnityEngine;

namespace game.ai.entity
{
    internal struct ColorSetJob
    {
        internal void Call(object obj, Color color)
        {
            switch (obj)
            {
                case GameObject go:
                    Call(go, color);
                    return;
                case IModelEntity en:
                    Call(en, color);
                    return;
            }
        }

        internal void Call(GameObject go, Color color)
        {
            var renders = go.GetComponentsInChildren<Renderer>();
            renders.SetColor(ShaderProperty.Color, color);
        }

        internal void Call(IModelEntity en, Color color)
        {
            var ops = new SetShaderPropertyColorJob();
            ops.Call(en, ShaderProperty.Color, color);
        }
    }
}

/*
 * Declares four bool-returning callback delegates marked CSharpCallLua; each takes the auxiliary
 * first, and some also take a model GameObject or Transform and a double time.
 */
namespace game.ai.entity
{
    using pure.entity.interfaces;
    using UnityEngine;
    using XLua;
    [CSharpCallLua]
    public delegate bool OnInternalAction(IAuxiliary self);
    [CSharpCallLua]
    public delegate bool OnInternalModelAction( IAuxiliary self ,GameObject m);

    [CSharpCallLua]
    public delegate bool OnInternalModelUpdate(IAuxiliary self, Transform m ,double now);
    [CSharpCallLua]
    public delegate bool OnInternalUpdate(IAuxiliary self, double now);
}

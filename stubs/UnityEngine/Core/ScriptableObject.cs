// Unity stand-in: ScriptableObject, a data object outside the scene tree.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}

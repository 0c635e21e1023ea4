/*
 * Unity component base whose Call takes a JSON string, parses it and hands it to
 * NativeManager.OnReply.
 */
using pure.utils.json;
using UnityEngine;

namespace pure.native
{
    public abstract class NativeBridge_Dll : MonoBehaviour
    {
        public void Call(string arg)
        {
            NativeManager.OnReply(Json.Parse(arg));
        }

        protected NativeBridge_Dll() { }
    }
}

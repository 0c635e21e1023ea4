/*
 * Empty MonoBehaviour; attaching it to an object adds no behaviour.
 */
using UnityEngine;

namespace mono.fbx
{
    public class FireFxTreeDebuger : MonoBehaviour
    {
    }
}

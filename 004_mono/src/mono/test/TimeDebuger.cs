/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using game.debug;
using game.manager;
using UnityEngine;

namespace mono.test
{
    public sealed class TimeDebuger : MonoBehaviour
    {
        
    }
}

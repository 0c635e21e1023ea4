/*
 * An empty MonoBehaviour component with no fields or methods of its own.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.test
{
    public class TestLuaThread :MonoBehaviour
    {
    }
}

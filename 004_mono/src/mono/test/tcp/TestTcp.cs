/*
 * Empty MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

namespace mono.test.tcp
{
    public class TestTcp : MonoBehaviour
    {
    }
}

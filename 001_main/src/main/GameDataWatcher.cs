/*
 * Declares an empty MonoBehaviour component in the main namespace, with no fields or callbacks.
 */
using XLua;
using UnityEngine;

namespace main
{
    public class GameDataWatcher : MonoBehaviour
    {
    }
}

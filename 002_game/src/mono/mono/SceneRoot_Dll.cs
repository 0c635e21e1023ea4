/*
 * Marks a GameObject as the root of a scene, place or UI setup, with one such component allowed
 * per GameObject.
 */
using UnityEngine;

namespace game.mono.mono
{
    [DisallowMultipleComponent]
    public abstract class SceneRoot_Dll : MonoBehaviour
    {
        public enum SceneType
        {
            Scene,
            Place,
            UI
        }
        public SceneType  type = SceneType.Scene;
    }
}

/*
 * Abstract MonoBehaviour base that satisfies IAwaker by requiring subclasses to implement
 * OnSceneStart.
 */
using game.mono.interfaces;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class AwakableMono : MonoBehaviour, IAwaker
    {
        public abstract void OnSceneStart();
    }
}

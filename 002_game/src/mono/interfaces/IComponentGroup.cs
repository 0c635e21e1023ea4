/*
 * Gets or replaces an array of Unity components of type T.
 */
using UnityEngine;

namespace game.mono.interfaces
{
    public interface IComponentGroup<T> where T : Component
    {
        T[] GetList();
        void SetList(T[] val);
    }
}

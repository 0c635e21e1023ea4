/*
 * Lists the prefabs to instantiate for an element.
 */
using UnityEngine;

namespace pure.ui
{
    public interface IPreInstantiatable
    {
        GameObject[] GetInstantiatePrefabs();
    }
}

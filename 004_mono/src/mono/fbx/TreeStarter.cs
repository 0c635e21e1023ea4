/*
 * On Awake, initialises registerWrap.TreeWrap and then registerWrap.PropertyWrap, in that order.
 */
using UnityEngine;

namespace mono.fbx
{
    public class TreeStarter : MonoBehaviour
    {
        protected void Awake()
        {
            registerWrap.TreeWrap.Init();
            registerWrap.PropertyWrap.Init();
        }
    }
}

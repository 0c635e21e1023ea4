/*
 * Holds a serialized array of Canvas components, empty by default, for subclasses.
 */
using pure.utils;
using UnityEngine;
using pure;
using pure.refactor.attributes;

namespace pure.ui
{
    public abstract class LayerSetting_Dll : MonoBehaviour
    {
        public Canvas[] canvas = new Canvas[0];
    }
}

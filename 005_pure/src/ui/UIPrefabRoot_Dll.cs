/*
 * Abstract MonoBehaviour base whose only state is a public UIType field.
 */
using UnityEngine;

namespace pure.ui
{
    public abstract class UIPrefabRoot_Dll : MonoBehaviour
    {
        public UIType type;
    }
}

/*
 * A Unity component base class that holds a component array, empty by default.
 */
using pure.ui;
using UnityEngine;

namespace pure.ui
{
    public abstract class MultiLangCollection_Dll : MonoBehaviour
    {
        public Component[] multiLangList = new Component[0];
    }
}

/*
 * Shows two RectTransform edges in the inspector, defaulting to Top and Bottom.
 */
using UnityEngine;

namespace mono.test
{
    public class TestRectTransformExtension : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform.Edge edgeX     = RectTransform.Edge.Top;
        public RectTransform.Edge edgeY     = RectTransform.Edge.Bottom;
    }
}

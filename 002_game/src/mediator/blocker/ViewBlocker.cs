/*
 * Acts as an invisible Graphic whose raycast filter accepts every hit inside its rect, so it
 * blocks input to the UI behind it. While it is active, left-button presses invoke events(true)
 * and releases invoke events(false).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace game.mediator.blocker
{
    class ViewBlocker : Graphic, ICanvasRaycastFilter, IPointerDownHandler, IPointerUpHandler
    {
        internal System.Action<bool> events;
        /// <summary>
        /// Leaving the mesh empty draws nothing while the Graphic still takes part in raycasts.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
           
        }

        protected override void UpdateGeometry()
        {
          
        }

        #region ICanvasRaycastFilter Members

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }

        #endregion

        #region IPointerDownHandler Members

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left) return;
            events?.Invoke(true);
        }

        #endregion

        #region IPointerUpHandler Members

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left) return;
            events?.Invoke(false);
        }

        #endregion
    }
}

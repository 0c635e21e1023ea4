using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.ui
{
    /// <summary>
    /// Scroll rect that can scroll in steps: with a non-zero stepSize on an axis, one wheel notch
    /// (times stepSensitivity, at most maxSteps) moves the content by that many pixels on it.
    /// ScrollTo brings a world point to the middle of the viewport. With restrictToTheBounds the
    /// content never leaves the viewport through either.
    /// </summary>
    public abstract class ScrollRect_Dll : ScrollRect
    {
        public Vector2 stepSize = Vector2.zero;
        public Vector2 stepSensitivity = Vector2.one;
        public int maxSteps = 10;
        public bool restrictToTheBounds = true;

        public override void OnScroll(PointerEventData data)
        {
            if (!IsActive() || stepSize == Vector2.zero || !content)
            {
                base.OnScroll(data);
                return;
            }
            var delta = data.scrollDelta;
            var move = Vector2.zero;
            if (horizontal && stepSize.x != 0)
                // A notch to the right moves the content left, as in ScrollRect.
                move.x = -steps(delta.x, stepSensitivity.x) * stepSize.x;
            if (vertical && stepSize.y != 0)
                // Wheel up (positive y) moves the content down, showing what is above.
                move.y = -steps(delta.y, stepSensitivity.y) * stepSize.y;
            move_content(move);
        }

        int steps(float delta, float sensitivity)
        {
            var n = Mathf.RoundToInt(delta * sensitivity);
            return Mathf.Clamp(n, -maxSteps, maxSteps);
        }

        /// <summary>
        /// Moves the content so the world point lands on the centre of the viewport.
        /// </summary>
        public void ScrollTo(Vector3 worldPoint)
        {
            if (!content) return;
            var view = viewport ? viewport : (RectTransform) transform;
            Vector2 local = view.InverseTransformPoint(worldPoint);
            var move = view.rect.center - local;
            if (!horizontal) move.x = 0;
            if (!vertical) move.y = 0;
            StopMovement();
            move_content(move);
        }

        void move_content(Vector2 move)
        {
            if (move == Vector2.zero) return;
            content.anchoredPosition += move;
            if (restrictToTheBounds)
            {
                // Normalized positions run 0..1 while the content covers the viewport.
                if (horizontal) horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition);
                if (vertical) verticalNormalizedPosition = Mathf.Clamp01(verticalNormalizedPosition);
            }
        }
    }
}

/*
 * Turns a sequence image by horizontal drag. The first drag event records pointer x and the
 * image's orientation; each later event sets orientation from the distance dragged. Pointer up or
 * disabling ends the drag, so the next one starts from the current angle.
 */
using dl.sequence.ui;
using UnityEngine;
using UnityEngine.EventSystems;

namespace dl.mono.ui
{
	public sealed class SeqImageRotate : UIBehaviour,
		IDragHandler,
		IPointerDownHandler,
		IPointerUpHandler
	{
		public float flexiblity = .1f;

		public SeqImage space;

		private float _startx;
		bool         _press;
		float        _startrotate;
		
		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			_press = false;
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			if (!space)
				return;
			if (!_press)
			{
				_press = true;
				_startx = eventData.position.x;
				_press = true;
				_startrotate = space.orientation;
			}

			
			// Dragging left raises the angle: 200 pixels left at 0.1 adds 20, reduced modulo 540.
			float diff = (_startx - eventData.position.x) * flexiblity;
			diff %= 540;
			space.orientation = diff + _startrotate;
		}

		protected override void OnDisable()
		{
			_press = false;
			base.OnDisable();
		}
	}
}

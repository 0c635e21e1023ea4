/*
 * A MonoBehaviour base that holds tickers in a TickerHeap and runs them once per LateUpdate
 * against the current system time.
 */
using pure.ticker;
using UnityEngine;

namespace pure.scene
{
	public abstract class SimpleTicker_Dll : MonoBehaviour
	{
		private TickerHeap _heap = new TickerHeap();

		public void Add(ITicker tick)
		{
			_heap.Add(tick);
		}

		public void Remove(ITicker tick)
		{
			_heap.Remove(tick);
		}

		protected void LateUpdate()
		{
			// Runs after every Update this frame, passing the heap the current time.
			_heap.Execute(SystemTime.GetTime());
		}
	}
}

/*
 * Republishes a UIDataPane_Dll's onScroll callback as a named ScrollVO event, firing only when the
 * reported start value or size differs from the last one sent. OnEnable resets the cached value
 * and subscribes, and OnDisable unsubscribes. Listeners receive the GameObject name and the shared
 * _vo instance.
 */
using System;
using UnityEngine.EventSystems;
using pure.ui;
using pure.utils.events.simple;
using XLua;

namespace game.ui {
	

	public abstract class ScrollIndexer_Dll : UIBehaviour,IUIChangable<ScrollVO> {

		public UIDataPane_Dll pane;

		[NonSerialized]
		private ScrollVO _vo;

		[NonSerialized]
		private SimpleEvent<string,ScrollVO> _itemEvent = new SimpleEvent<string,ScrollVO>();

		protected override void OnEnable ()
		{
			_vo = default(ScrollVO);
            if (pane) {
                // Unsubscribing first means a repeated OnEnable cannot attach the handler twice.
                pane.onScroll -= on_scroll;
                pane.onScroll += on_scroll;
            }
		}

        private void on_scroll(int v, int size) {
            if (_vo.min == v && _vo.size == size) return;
            _vo.min = v;
            _vo.size = size;
            _itemEvent.Invoke(name, _vo);
        }

        protected override void OnDisable () {
            if (pane) pane.onScroll -= on_scroll;
		}

		public void RemoveAllListeners ()
		{
			_itemEvent.RemoveAllListeners ();
		}

		public void AddListener (Action<string, ScrollVO> action)
		{
			_itemEvent.AddListener (action);
		}

		public void RemoveListener (Action<string, ScrollVO> action)
		{
			_itemEvent.RemoveListener (action);
		}

		public void AddListener (LuaFunction call)
		{
			_itemEvent.AddListener (call.Cast<Action<string, ScrollVO>> ());
		}

		public void RemoveListener (LuaFunction call)
		{
			_itemEvent.RemoveListener (call.Cast<Action<string, ScrollVO>> ());
		}
	}
}

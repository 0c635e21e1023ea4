/*
 * Chains ISubTask steps that share one context value, passed by ref, and runs them in order. The
 * sequence moves to the next child when the current child's MoveNext returns false. Enter must be
 * called first, because it resets the index and enters the first child.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Callback = System.Action;

namespace pure.utils.task {
	public class TaskSequence<T> : ISubTask<T> {
		private List<ISubTask<T>> _children = new List<ISubTask<T>>();
		private int _index;

		public TaskSequence<T> Add(ISubTask<T> task) {
			_children.Add(task);
			return this;
		}

		public int GetIndex() {
			return _index;
		}

		public ISubTask<T> GetCurrent() {
			if (_index < _children.Count) {
				return _children[_index];
			}
			return null;
		}

		public void Enter(ref T ctx) {
			_index = 0;
			if (_index >= _children.Count) return;
			_children[0].Enter(ref ctx);
		}

		/// <summary>
		/// The loop lets a child that finishes at once fall through to the next in the same call.
		/// For example, with three children where child 0 returns false, child 1 is entered and
		/// stepped immediately, and true comes back only when some child still has work. False
		/// means every child is done.
		/// </summary>
		public bool MoveNext(ref T ctx) {
			while (true) {
				if (_index >= _children.Count) return false;
				if (_children[_index].MoveNext(ref ctx)) return true;
				_index++;
				if (_index >= _children.Count) return false;
				_children[_index].Enter(ref ctx);
			}
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(this.GetType().FullName);
			for (int i=0; i<_children.Count; i++) {
				var task = _children[i];
				// The child at the current index is marked "ok" in the dump.
				sb.AppendFormat( i == this._index ? "{0} : {1} \t ok \r\n" : "{0} : {1} \r\n", i, task);
			}
			return sb.ToString();
		}
	}
}

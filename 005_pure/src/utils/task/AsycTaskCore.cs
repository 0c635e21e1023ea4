/*
 * Abstract base for work that can be run either asynchronously or directly, keeping a name given
 * at construction and a completion flag that only subclasses can set.
 */
using UnityEngine;
using Callback = System.Action;

namespace pure.utils.task {
	/// <summary>
	/// 异步 task 类
	/// </summary>
	public abstract class AsycTaskCore : IAsyncTask{
		public bool printElapseTime { get; set; } = true;
		private readonly string _name;

		protected AsycTaskCore(string n) {
			this._name = n;
		}

		protected AsycTaskCore() : this(string.Empty) { }

		protected void StartWatch() {
		}

		protected void StopWatch() {
		}

		/// <summary>
		/// 需要实现的方法
		/// </summary>
		public abstract void RunAsync();

		/// <summary>
		/// 需要实现的方法
		/// </summary>
		public abstract void Run();
		
		public bool complete { get; protected set; }
	}

}

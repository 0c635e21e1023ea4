/*
 * Runs a QuickMoveAction as a scene act rooted at act.root and reports completion to a callback
 * with true. Only the Lua-callback constructor registers the runner as a scene locker, while
 * OnActComplete removes it in either case. The callback is cleared after its first call, so it
 * fires at most once.
 */
using System;
using game.ai.client;
using game.ai.entity;
using game.ai.scenetree;
using game.cam;
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.manager;
using game.mono.range;
using game.physic;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using UnityEngine;
using pure.ticker;

namespace game.ai.auxliliary
{
	/// <summary>
	/// 快速移动行为.
	/// </summary>
	public class Aux_QuickMove : SceneActRunnerBase, IControlBlocker, IAuxInternalTick, IAuxiliary, ITicker
	{
		private Action<bool> _callBack;

		public Aux_QuickMove(QuickMoveAction act, XLua.LuaFunction callback) : base(act.root)
		{
			if (callback != null)
			{
				// The Lua function is cast to a delegate once here, so completion does not go back
				// through Lua lookup.
				_callBack = callback.Cast<Action<bool>>();
			}

			SceneManager.AddLocker(this);
		}

		public Aux_QuickMove(QuickMoveAction act, Action<bool> callback) : base(act.root)
		{
			_callBack = callback;
		}

		protected override void OnActComplete()
		{
			SceneManager.RemoveLocker(this);
			if (_callBack != null)
			{
				_callBack(true);
				_callBack = null;
			}
		}

		public SceneSpecialMode sceneMode
		{
			// Always reports Plot as the special scene mode while this blocker is active.
			get { return SceneSpecialMode.Plot; }
		}
	}
}

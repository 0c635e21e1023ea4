using game.ai.personality.message;
using game.asset;
using game.tutor;
using game.ui;
using pure.lua;
using pure.ticker;

namespace game.manager
{
	public static class HotfixTicker
	{
		private static bool s_started = false;

		/// <summary>Per-frame updates of hotfix managers, run after the HUD.</summary>
		public static System.Action onPostTick;

		public static void Start()
		{
			// Repeat calls are ignored so the callbacks are installed only once.
			if (s_started) return;
			s_started = true;
			GameTicker.postCallback = post_tick;
			GameTicker.logicCallback = logic_tick;
		}

		private static void logic_tick()
		{
			var now = GameTicker.GetTime();
			TutorCenter.Tick(now.time);
			TimeScalar.Update(now.time);
			// Only the Lua tick (and the game server's, which hands Lua its frames) stops while
			// paused; tutorials, time scaling and the entity update keep running.
			if (!GameTicker.paused)
			{
				LuaManager.Tick(now.time);
				pure.net.socket.LuaServer.Tick(now.time);
			}
			EntityManager.mainThread.Execute(now.time);
			EntityManager.Update(now.time);
		}

		private static void post_tick()
		{
			var now = GameTicker.GetTime();
			SceneCenter.Update();
			AnimatorManager.Update();
			LogManager.Tick(now.time);
			HudManager.Update(now.time);
			if (onPostTick != null) onPostTick();
		}
	}
}

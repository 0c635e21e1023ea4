/*
 * Drives the Lua GameTicker.updateNow function on each tick and periodically calls the
 * environment's own Tick.
 */
namespace pure.lua
{
	using pure.ticker;
	using System;
	using XLua;
	internal class LuaTicker : ITicker
	{
		Action<double> _updator;
		LuaEnv _env;
		float _prev;

		/// <summary>
		/// Must run before Tick, because it captures the current environment and the updateNow
		/// delegate.
		/// </summary>
		internal void Start()
		{
			_env = LuaManager.luaState;

			if (!LuaManager.TryGet("GameTicker", out LuaTable lu))
			{
				throw new Exception("GameTicker lost");
			}
			if (!lu.TryGet<string, Action<double>>("updateNow", out _updator))
			{
				throw new Exception("GameTicker.updateNow is not function");
			}
		}

		bool _pause;
		public void Pause()
		{
			_pause = true;
		}

		public void Resume()
		{
			_pause = false;
		}

		/// <summary>
		/// Pause only stops the Lua update, and tick_env still runs; Lua receives
		/// SystemTime.GetLocalTime rather than the now argument.
		/// </summary>
		public void Tick(double now)
		{
			if (!_pause)
			{
				_updator(pure.ticker.SystemTime.GetLocalTime());
			}
			tick_env();
		}

		void tick_env()
		{
			//定时清理lua缓存。其实不需要过于积极
			float now = UnityEngine.Time.unscaledTime;
			// _prev starts at 0, so the first call comes after 30 seconds of unscaled time and
			// later calls come at most once every 30 seconds.
			if (now > _prev + 30)
			{
				_env.Tick();
				_prev = now;
			}
		}

		public void Dispose()
		{
		}
	}
}

/*
 * Pauses the shared LuaManager.ticker for the length of a using block and resumes it on Dispose.
 */
using pure.utils.debug;

namespace pure.lua
{
    /// <summary>
    /// 使用方法：
    /// using(new LuaTickerPause())
    /// {
    ///
    /// }
    /// 
    /// </summary>
    public class LuaTickerPause : System.IDisposable
    {
        LuaTicker _ticker;

        public LuaTickerPause()
        {
            _ticker = LuaManager.ticker;
            // With no ticker, only an error is logged; _ticker stays null, so Dispose does
            // nothing.
            if (_ticker == null)
            {
                GlobalLogger.Error("fuck ticker is nil");
                return;
            }

            _ticker.Pause();
        }

        public void Dispose()
        {
            if (_ticker != null)
            {
                _ticker.Resume();
                // Clearing the field turns a second Dispose into a no-op, so Resume runs at most
                // once per pause.
                _ticker = null;
            }
        }
    }

}

/*
 * A startup task that registers the XLua bindings through XLuaRegister.Init and marks itself
 * complete, timing the work. Run and RunAsync both do this synchronously on the calling thread.
 */
using pure.utils.task;
using XLua;

namespace main
{
    class Starter_LuaEnvirorment : AsycTaskCore
    {
        override public void Run()
        {
            StartWatch();
            this.execute();
            StopWatch();
        }
        public override void RunAsync()
        {
            StartWatch();
            this.execute();
            StopWatch();
        }
        void execute()
        {
            XLuaRegister.Init();
            complete = true;
        }
    }
}

using System.Runtime.CompilerServices;
using System.Threading;
using pure.utils.task;
using UnityEngine;
using Xunit;

namespace tests.pure
{
    [Collection("UnityPlayerLoop")]
    public class ThreadSystemTests
    {
        // as hotfix's TestAsync does: from a worker thread, await ThreadSystem.MainThreadContext (what was
        // current on the main thread) and go on in a frame of the main thread's player loop
        [Fact]
        public void AwaitingTheMainThreadContextComesBackToTheMainThread()
        {
            PlayerLoopStandIn.Reset();
            RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
            Thread main = Thread.CurrentThread, back = null;
            async void work()
            {
                await ThreadSystem.MainThreadContext;
                back = Thread.CurrentThread;
            }
            new Thread(work).Start();
            for (int i = 0; i < 100 && back == null; i++)
            {
                Thread.Sleep(5);
                PlayerLoopStandIn.Step();
            }
            Assert.Same(main, back);
        }
    }
}

/*
 * Start installs one shared NativeAndroid instance as NativeManager's native interface.
 */
using game.native;
using pure.native;
using pure.net.http;

namespace game.native
{
    public static class HotfixNative
    {
        public static void Start()
        {
            NativeManager.native = inst;
        }

        private static readonly INativeInterface inst = new NativeAndroid();
    }
}

/*
 * Static bridge to the native gamecppDll library. Start hands native code a logger callback that
 * routes its messages into GlobalLogger. The other methods pass a package name, plain or JSON
 * messages, and a CPU tick query straight through to native functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using AOT;
using pure.physic;
using pure.utils.debug;
using pure.utils.json;

namespace pure.cpp
{
    public static class CppCenter
    {
        public const string DLL = "gamecppDll";

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_set_logger(LogDelegate d, int logLevel);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_set_package_name(string name);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_send_message_to_native(string name, bool main_thread);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern long cpp_get_cpu_tick();

        public delegate void LogDelegate(string msg, int type); // C#回调函数声明
        // C++ 端调用此方法进行屏幕打印。

        [MonoPInvokeCallback(typeof(NavDll.LogDelegate))]
        private static void print_string(string s, int type)
        {
            // Maps the native log type to a GlobalLogger level: 0 is log, 1 is warning and 2 is
            // error. Any other value is dropped silently.
            switch (type)
            {
                case 0:
                    GlobalLogger.Log(s);
                    break;
                case 1:
                    GlobalLogger.Warn(s);
                    break;
                case 2:
                    GlobalLogger.Error(s);
                    break;
            }
        }

        // The native library keeps only the function pointer, so the delegate lives here.
        private static readonly LogDelegate s_logger = print_string;

        public static void Start()
        {
            cpp_set_logger(s_logger, 0);
        }

        public static void SetPackageName(string name)
        {
            // Turns a dotted name into a slash path ending in a slash, so "com.a.b" becomes
            // "com/a/b/".
            name = name.Replace(".", "/");
            if (!name.EndsWith("/"))
                name += "/";
            var buf = Encoding.UTF8.GetBytes(name);
            name = Encoding.UTF8.GetString(buf);
            cpp_set_package_name(name);
        }

        public static void SendMessageToNative(string msg, bool mainThread)
        {
            cpp_send_message_to_native(msg, mainThread);
        }

        public static void SendMessageObjToNative(JsonObject node, bool mainThread)
        {
            // Adds a "cpp" flag set to true before serializing, which modifies the caller's node
            // in place.
            node["cpp"] = true;
            cpp_send_message_to_native(node.ToString(), mainThread);
        }

        public static long GetCpuTick()
        {
            return cpp_get_cpu_tick();
        }
    }
}

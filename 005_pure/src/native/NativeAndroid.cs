/*
 * Forwards native-layer requests to a Java class on Android. That class is named from
 * NativeManager.AndroidPackage plus "bridge.BridgeManager", and each request is sent to it as a
 * static call: JSON calls, invokes, log lines and network-status queries. Every Java call runs
 * inside an AndroidThread scope, which attaches a worker thread to the JVM and detaches it when
 * the scope ends. CallMethod, InvokeMethod and GetNetStatus log Java exceptions through
 * GlobalLogger and fall back to nothing, null or 0. Log lets such exceptions escape, but still
 * passes error-level messages to ExceptionHandler_Dll. IsValidate probes once whether the bridge
 * class can be loaded and remembers the answer.
 */
using pure.scene;
using pure.utils.debug;
using pure.utils.json;
using pure.utils.task;
using UnityEngine;

namespace pure.native
{
    internal class NativeAndroid : INativeInterface
    {
        /// <summary>
        /// Scope guard for a using block: the constructor attaches the current thread to the JVM
        /// only when it is not Unity's main thread, and Dispose detaches only what was attached;
        /// every caller here passes false, so on the main thread both steps do nothing.
        /// </summary>
        struct AndroidThread : System.IDisposable
        {
            bool _attached;
            internal AndroidThread(bool f = false)
            {
                _attached = f;
                if (ThreadSystem.isMainThread)
                {
                    return;
                }
                AndroidJNI.AttachCurrentThread();
                _attached = true;
            }

            public void Dispose()
            {
                if (!_attached) return;
                _attached = false;
                AndroidJNI.DetachCurrentThread();
            }
        }


        /// <summary>
        /// Created on first use and then reused for the rest of the process.
        /// </summary>
        private static AndroidJavaClass s_main;
        private static AndroidJavaClass mainThreadBridge
        {
            get { return s_main ?? (s_main = new AndroidJavaClass(bridgeName)); }
        }

        private static string android_package;
        /// <summary>
        /// Full Java class name, built once and cached in android_package; e.g. package "com.a.b"
        /// or "com.a.b." both give "com.a.b.bridge.BridgeManager", and an empty package gives
        /// ".bridge.BridgeManager".
        /// </summary>
        private static string bridgeName
        {
            get
            {
                if (string.IsNullOrEmpty(android_package))
                {
                    var package = NativeManager.AndroidPackage;
                    if (!package.EndsWith("."))
                    {
                        package += ".";
                    }
                    android_package = package + "bridge.BridgeManager";
                }
                return android_package;
            }
        }
        /// <summary>
        /// Sends the node as a JSON string to the static Java method "unityCall"; failures are only
        /// logged, so callers never see an error.
        /// </summary>
        void INativeInterface.CallMethod(JsonNode o)
        {
            try
            {
                using (new AndroidThread(false))
                {
                    mainThreadBridge?.CallStatic("unityCall", o.ToString());
                }
            }
            catch (System.Exception e)
            {
                GlobalLogger.Error(e);
            }
        }

        void INativeInterface.Log(string message, Object context, LogType type)
        {
            try
            {
                using (new AndroidThread(false))
                {
                    // Appends the context object's string form in brackets, e.g. "msg[Player]",
                    // before forwarding.
                    if (context)
                    {
                        message += string.Format("[{0}]", context);
                    }

                    mainThreadBridge?.CallStatic("log", message, (int)type);
                }
            }
            finally
            {

                // Runs even if the Java call threw, so errors, exceptions and asserts always reach
                // ExceptionHandler_Dll; the exception itself is not caught here.
                if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
                {
                    ExceptionHandler_Dll.InvokeLog(message, string.Empty, type);
                }
            }
        }

        object INativeInterface.InvokeMethod(JsonNode arg)
        {
            try
            {
                using (new AndroidThread(false))
                {
                    // Java returns a string (the reply JSON text); any exception ends up as a null
                    // return below.
                    return mainThreadBridge?.CallStatic<string>("unityInvoke", arg.ToString());
                }
            }
            catch (System.Exception e)
            {
                GlobalLogger.Error(e);
            }
            return null;
            
        }

        // 获取网络状态
        int INativeInterface.GetNetStatus()
        {
            try
            {
                using (new AndroidThread(false))
                {
                    return mainThreadBridge?.CallStatic<int>("netStatus") ?? 0;
                }
            }
            catch (System.Exception e)
            {
                GlobalLogger.Error(e);
            }
            return 0;
        }

        /// <summary>
        /// Per-instance flags: the class probe runs once per NativeAndroid object and is never
        /// retried, even if it threw.
        /// </summary>
        bool _javaEnviormentChecked = false;
        bool _hasJava = false;
        bool INativeInterface.IsValidate()
        {
            if (!_javaEnviormentChecked)
            {
                _javaEnviormentChecked = true;
                var c = new AndroidJavaClass("java/lang/Class");
                try
                {
                    // Uses java.lang.Class.forName with the dotted bridge name; a thrown
                    // ClassNotFound or other exception marks Java as unavailable.
                    var tmp = c.CallStatic<AndroidJavaObject>("forName", bridgeName);
                    _hasJava = tmp != null;
                }
                catch (System.Exception e)
                {
                    GlobalLogger.Error(e);
                    _hasJava = false;
                }
            }
            return _hasJava;
        }
    }
}

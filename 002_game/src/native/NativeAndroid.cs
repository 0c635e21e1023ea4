/*
 * Implements the native interface on Android by calling static methods of a Java bridge class,
 * whose name is built from NativeManager.AndroidPackage. Each call runs inside an AndroidThread
 * and reaches the bridge through one lazily created, statically cached AndroidJavaClass. Failures
 * in calls, invokes and network status are logged and replaced by a default value.
 */
using System;
using pure.native;
using pure.net.http;
using pure.scene;
using pure.utils.debug;
using pure.utils.json;
using pure.utils.task;
using UnityEngine;

namespace game.native
{
    class NativeAndroid : INativeInterface
    {
        private static AndroidJavaClass s_main;
        private static string android_package;
        private static AndroidJavaClass mainThreadBridge
        {
            get { return s_main ?? (s_main = new AndroidJavaClass(bridgeName)); }
        }

        /// <summary>
        /// Built once from the package name, adding a dot when it is missing: package a.b gives
        /// a.b.bridge.BridgeManager. android_package caches the full class name.
        /// </summary>
        private static string bridgeName
        {
            get
            {
                if (string.IsNullOrEmpty(android_package))
                {
                    var pkg = NativeManager.AndroidPackage;
                    if (!pkg.EndsWith("."))
                        pkg += ".";
                    android_package = pkg + "bridge.BridgeManager";
                }
                return android_package;
            }
        }

        /// <summary>
        /// Attaches the current thread to the JNI when it is not the main thread, and Dispose
        /// detaches only if it attached. Passing true makes Dispose detach even on the main thread;
        /// every call in this class passes false.
        /// </summary>
        private struct AndroidThread : IDisposable
        {
            private bool _attached;
            internal AndroidThread(bool f = false)
            {
                _attached = f;
                var isPrimary = ThreadSystem.isMainThread;
                if (!isPrimary)
                {
                    AndroidJNI.AttachCurrentThread();
                    _attached = true;
                }
            }

            public void Dispose()
            {
                if (!_attached) return;
                _attached = false;
                AndroidJNI.DetachCurrentThread();
            }
        }

        /// <summary>
        /// Sends the JSON text to the bridge's unityCall; failures are logged, not rethrown.
        /// </summary>
        void INativeInterface.CallMethod(JsonNode o)
        {
            try
            {
                using (var thr = new AndroidThread(false))
                    if (mainThreadBridge != null)
                    {
                        mainThreadBridge.CallStatic("unityCall", o.ToString());
                    }
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }

        }

        /// <summary>
        /// Java errors are not caught here, unlike the other calls. Even so, the finally block
        /// still forwards Error and Exception messages, including any appended context, to
        /// ExceptionHandler_Dll.
        /// </summary>
        void INativeInterface.Log(string message, UnityEngine.Object context, LogType type)
        {
            try
            {
                using (var thr = new AndroidThread(false))
                {
                    if (context)
                        message += string.Format("[{0}]", context);
                    if (mainThreadBridge != null)
                        mainThreadBridge.CallStatic("log", message, (int) type);
                }
            }
            finally
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    ExceptionHandler_Dll.InvokeLog(message, string.Empty, type);
                }
            }

        }

        /// <summary>
        /// Returns the bridge's string reply, or null when the bridge is absent or the call throws.
        /// </summary>
        object INativeInterface.InvokeMethod(JsonNode arg)
        {
            try
            {
                using (var thr = new AndroidThread(false))
                    if (mainThreadBridge != null)
                    {
                        return mainThreadBridge.CallStatic<string>("unityInvoke", arg.ToString());
                    }
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }

            return null;
        }

        /// <summary>
        /// A return of zero means either a failed call or a zero status from the bridge.
        /// </summary>
        int INativeInterface.GetNetStatus()
        {
            try
            {
                using (var thr = new AndroidThread(false))
                    if (mainThreadBridge != null)
                    {
                        return mainThreadBridge.CallStatic<int>("netStatus");
                    }
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }

            return 0;
        }

        private bool _javaEnviormentChecked;
        private bool _hasJava;
        /// <summary>
        /// Checks once per instance by calling java.lang.Class.forName on the bridge name. The
        /// result is cached, including false after an exception, and later calls do not retry.
        /// </summary>
        bool INativeInterface.IsValidate()
        {
            if (!_javaEnviormentChecked)
            {
                _javaEnviormentChecked = true;
                var clsClass = new AndroidJavaClass("java/lang/Class");
                try
                {
                    var th = clsClass.CallStatic<AndroidJavaObject>("forName", bridgeName);
                    _hasJava = th != null;
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                    _hasJava = false;
                }
            }
            return _hasJava;
        }
    }
}

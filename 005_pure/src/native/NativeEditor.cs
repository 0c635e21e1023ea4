/*
 * Answers native requests locally so the game can run without a platform layer. CallMethod picks a
 * handler by the node's "method" field. The handler writes reply fields into the same node and
 * passes it straight back through NativeManager.OnReply, so handlers registered there fire
 * synchronously, as if the platform had replied. Unknown methods are logged and echoed back
 * unchanged. InvokeMethod answers only "getBuildConfig", GetNetStatus always reports internet plus
 * wifi, and IsValidate is always true.
 */
using System;
using System.Collections;
using System.Text;
using pure.scene;
using pure.utils.debug;
using pure.utils.task;
using pure.utils.json;
using UnityEngine;

namespace pure.native
{
    public class NativeEditor : INativeInterface
    {
        void INativeInterface.CallMethod(JsonNode o)
        {
            var method = (string)o["method"];
            switch (method)
            {
                case "requestStart":
                    simulate_start(o);
                    break;
                case "requestLogin":
                    simulate_login(o);
                    break;
                case "requestCharge":
                    simulate_charge(o);
                    break;
                case "logout":
                    simulate_logout(o);
                    break;
                case "requestLoginTypes":
                    simulate_login_types(o);
                    break;
                case "dialog":
                    simulate_dialog(o);
                    break;
                case "requestPermission":
                    simulate_permission(o);
                    break;
                case "multi_form":
                    // Runs as a coroutine so the repeated replies arrive over several frames
                    // instead of in this call.
                    CoroutineTask.StartCoroutine(test_multi_form(o));
                    break;
                default:
                    print_native_method(o);
                    simulate_callback(o);
                    break;
            }
        }


        /// <summary>
        /// Replies four times with the same node, setting "phase" to 0, 1, 2, 3 and waiting between
        /// replies; because the node object is reused, a handler that keeps it will see phase
        /// change afterwards.
        /// </summary>
        private static IEnumerator test_multi_form(JsonNode o)
        {
            for (var i = 0; i < 4; i++)
            {
                o["phase"] = i;
                NativeManager.OnReply(o);
                // Drains the Delay enumerator by hand, yielding one frame per step, so each wait
                // lasts exactly as long as that enumerator runs.
                var e = CoroutineTask.Delay(1);
                while (e.MoveNext())
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Logs locally through Unity's logger instead of any platform log.
        /// </summary>
        void INativeInterface.Log(string message, UnityEngine.Object context, LogType type)
        {
            Debug.unityLogger.Log(type, message, context);
        }

        object INativeInterface.InvokeMethod(JsonNode arg)
        {
            string method = (string)arg["method"];
            if (method == "getBuildConfig")
            {
                // Same build values as simulate_start reports, so both paths agree on version and
                // build type.
                JsonObject jo = new JsonObject
                {
                    ["versionCode"] = int.MaxValue,
                    ["versionName"] = "1.0.35",
                    ["buildType"] = "debug",
                    ["channel"] = "alpha"
                };
                return jo.ToString();
            }
            // Any other invoke command fails loudly rather than returning null.
            throw new ArgumentException("cmd is not support invoke");
        }

        int INativeInterface.GetNetStatus()
        {
            // Both flags set, so NativeManager.network and wifi read true unless the network was
            // closed there.
            return (int)(ServerState.SS_USING_INTERNET | ServerState.SS_IN_WIFI);
        }


        private static void print_native_method(JsonNode o)
        {
            GlobalLogger.Log(string.Format("native method call:\r\n{0}", o.ToString(0)));
        }

        private static void simulate_start(JsonNode jo)
        {
            // Startup needs a config address; without NativeManager.debugConfigHttp nothing is
            // replied.
            if (string.IsNullOrEmpty(NativeManager.debugConfigHttp))
            {
                throw new System.Exception("debugConfigHttp is None, Please assign it in GameStart");
            }

            // Fills the same keys NativeManager reads from sdkInfo: brand, mode, versionCode,
            // installDir, downloadPolicy.
            jo["netStatus"] = (int)(ServerState.SS_USING_INTERNET | ServerState.SS_IN_WIFI);
            jo["brand"] = "alpha";
            jo["mode"] = "debug";
            jo["configURL"] = NativeManager.debugConfigHttp;
            jo["lang"] = "zh_cn";
            jo["versionCode"] = int.MaxValue;
            jo["versionName"] = "1.0.35";
            jo["downloadPolicy"] = 0;
            jo["installDir"] = Application.persistentDataPath + "/download/";
            NativeManager.OnReply(jo);
        }

        private static void simulate_logout(JsonNode jo)
        {
            // Sends two replies in order: the request retagged "recvLogout", then a fresh
            // "startLogin" node, so both kinds of handler fire.
            jo.Add("method", "recvLogout");
            NativeManager.OnReply(jo);
            var jo_login = new JsonObject();
            jo_login.Add("method", "startLogin");
            NativeManager.OnReply(jo_login);
        }
        private static void simulate_login(JsonNode jo)
        {
            // Derives a fake login code from the account, e.g. account "abc" gives "testCode_abc".
            jo["code"] = "testCode_" + (string)jo["account"];
            jo["entrance"] = "auto";
            NativeManager.OnReply(jo);
        }

        private static void simulate_charge(JsonNode jo)
        {
            // Charge reply always carries code 1.
            jo["code"] = 1;
            NativeManager.OnReply(jo);
        }

        private static void simulate_dialog(JsonNode jo)
        {
            // Dialogs and permission requests are always answered positively.
            jo["result"] = true;
            NativeManager.OnReply(jo);
        }

        private static void simulate_permission(JsonNode jo)
        {
            jo["result"] = true;
            NativeManager.OnReply(jo);
        }

        private static void simulate_callback(JsonNode jo)
        {
            NativeManager.OnReply(jo);
        }

        private static void simulate_login_types(JsonNode jo)
        {
            // Removes every "Weixin" entry from the comma list, e.g. "Weixin,QQ,Guest" becomes
            // "QQ,Guest"; the separator is added only after the first kept entry, so there is no
            // leading comma, and "Weixin" alone becomes "".
            var types = ((string)jo["LoginTypes"]).Split(',');
            var builder = new StringBuilder();
            for (int i = 0, length = types.Length; i < length; i++)
            {
                var t = types[i];
                if (t == "Weixin") continue;
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(t);
            }
            jo["LoginTypes"] = builder.ToString();
            NativeManager.OnReply(jo);
        }

        bool INativeInterface.IsValidate()
        {
            return true;
        }
    }
}

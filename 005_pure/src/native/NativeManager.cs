/*
 * Connects game and Lua code to the platform layer in both directions. Outgoing requests are sent
 * by CallOrSimulate, Call, Alert or Toast. CallOrSimulate uses the platform interface when it
 * reports valid and the local NativeEditor otherwise. Incoming replies enter through OnReply and
 * go to the handler registered for the reply's "method". A method holds either a per-guid form
 * table created by Send or a callback registered by AddHandler, whichever came first. The native
 * field must be assigned before Log, CallOrSimulate, Call, Alert or Toast runs; GetNetStatus alone
 * copes with it being null.
 */
using System;
using System.Collections.Generic;
using pure.scene;
using pure.lua;
using pure.utils;
using pure.utils.debug;
using pure.utils.json;
using UnityEngine;
using XLua;


namespace pure.native
{
    /// <summary>
    /// 原生交互接口
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [LuaNameSpace]
    public static class NativeManager
    {
        /// <summary>
        /// Dereferenced without a null check everywhere except GetNetStatus.
        /// </summary>
        public static INativeInterface native;
        private static readonly INativeInterface fake = new NativeEditor();
        [BlackList] public static string AndroidPackage = "";
        [BlackList] public static string debugConfigHttp;

        // 事件监听列表--------------------------
        // 保存 jsonmethond->回调LuaFunction 的映射
        private static Dictionary<string, NativeHandler> handlers = new Dictionary<string, NativeHandler>();


        /// <summary>
        /// One counter shared by Send, Reboot, Alert and Toast, so every outgoing guid is distinct.
        /// </summary>
        private static int uniqueId = 1;
        /// <summary>
        /// Only masks the network and wifi properties; GetNetStatus still returns the raw status.
        /// </summary>
        private static bool s_network_closed = false;

        [LuaNameSpace]
        public static void CloseNetwork()
        {
            s_network_closed = true;
        }

        [LuaNameSpace]
        public static void OpenNetwork()
        {
            s_network_closed = false;
        }

        [LuaNameSpace]
        public static int GetNetStatus()
        {
            if (native != null && native.IsValidate())
                return native.GetNetStatus();
            return fake.GetNetStatus();
        }

        [LuaNameSpace]
        public static bool network { get { return !s_network_closed && (GetNetStatus() & (int) ServerState.SS_USING_INTERNET) != 0;}}

        [LuaNameSpace]
        public static bool wifi { get { return !s_network_closed &&  (GetNetStatus() & (int)ServerState.SS_IN_WIFI) != 0; } }


        /// <summary>
        /// These read sdkInfo, which must already hold the startup reply's brand, mode,
        /// versionCode, installDir and downloadPolicy keys.
        /// </summary>
        public static string channel { get { return (string)sdkInfo["brand"]; } }
        public static string buildType { get { return (string)sdkInfo["mode"]; } }
        public static int appVersion { get { return (int)sdkInfo["versionCode"]; } }
        public static string appInstallDir { get { return (string)sdkInfo["installDir"]; } }
        public static AppDownloadPolicy downLoadPolicy { get { return (AppDownloadPolicy)(int)sdkInfo["downloadPolicy"]; } }
        [BlackList]
        public static void Log(string message, UnityEngine.Object context, LogType type)
        {
            native.Log(message, context, type);
        }

        [BlackList]
        public static void Send(NativeForm form)
        {
            // The guid is assigned before registration because the form table is keyed by it.
            form.guid = uniqueId++;
            if (form.formType == NativeFormType.Get)
            {
                NativeHandler requests;
                // If AddHandler registered this method first, the handler is a delegate whose Add
                // does nothing, so the reply goes to that delegate and not to the form.
                if (!handlers.TryGetValue(form.method, out requests))
                {
                    requests = new NativeHandler_FormResponse();
                    handlers.Add(form.method, requests);
                }
                requests.Add(form);
            }
            // Cmd forms are sent without registration; their replies reach only an AddHandler
            // callback.
            form.Send();
        }
        [LuaNameSpace]
        public static void Send(LuaTable tb)
        {
            Send(new NativeForm_Lua(tb, null));
        }
        [LuaNameSpace]
        public static void Send(LuaTable tb, LuaFunction callBack)
        {
            Send(new NativeForm_Lua(tb, callBack));
        }

        [LuaNameSpace]
        public static void DeleteForm(LuaTable tb)
        {
            int guid;
            string method;
            // Tables lacking guid or method, such as forms never sent, are ignored.
            if (!tb.TryGet("guid", out guid) || !tb.TryGet("method", out method))
                return;
            NativeHandler handler;
            NativeHandler_FormResponse response;
            // Only form tables can drop a pending form; delegate-registered methods are left
            // alone.
            if (!handlers.TryGetValue(method, out handler)
                || (response = handler as NativeHandler_FormResponse) == null)
                return;
            response.Remove(guid);
        }

        /// <summary>
        /// 这个方法不允许lua直接调用
        /// 用于native通过反射到这里
        /// 通过json格式指定调用方法类型
        /// 会有对应的lua function回调进行接收返回的json数据
        /// </summary>
        /// <param name="o"></param>
        [BlackList]
        public static void OnReply(JsonNode o)
        {
            // 让lua的回调方法得知传回的参数
            // 让回调知道调用的方法，通过从保存的map中根据方法名取出回调方法，进行回调
            string method = (string)o["method"];
            NativeHandler dic;
            // Replies for methods with no registered handler are dropped.
            if (handlers.TryGetValue(method, out dic))
            {
                dic.OnReply(o);
            }
        }

        [BlackList]
        public static void SetAppProperty(string propertyName, JsonNode info)
        {
            LuaTable t;
            // Writes into the Lua table AppCenter only when LuaManager finds it; otherwise the
            // info is discarded.
            if (LuaManager.TryGet("AppCenter", out t))
            {
                t.Set(propertyName, JsonLua.ToLua(info));
            }
        }
        
        // ReSharper disable once InconsistentNaming
        // 方便lua直接使用暴露给lua  AddHandler("method", function(args) print(args) end)
        [LuaNameSpace]
        public static void AddHandler(string command, XLua.LuaFunction func)
        {
            AddHandler(command, func.Action);
        }

        [BlackList]
        public static void AddHandler(string command, Action<JsonNode> call)
        {
            // The first registration wins: later AddHandler calls for the same command, or for a
            // method Send already registered, are ignored.
            if (!handlers.ContainsKey(command))
            {
                handlers.Add(command, new NativeHandler_Delegate(call));
            }
        }

        [BlackList]
        public static JsonNode sdkInfo;
        [BlackList]
        public static JsonNode configInfo;


        public const string CALL_REBOOT = "reboot";
        [BlackList]
        public const string CALL_ALERT = "alert";
        [BlackList]
        public const string CALL_TOAST = "toast";
        

        [LuaNameSpace]
        public static void Reboot()
        {
            // Reboot registers no handler, so any reply only reaches an AddHandler callback; in
            // the editor it lands in NativeEditor's default echo.
            var o = new JsonObject();
            o.Add("method", CALL_REBOOT);
            o.Add("guid", uniqueId++);
            CallOrSimulate(o);
        }

        [BlackList]
        public static void CallOrSimulate(JsonNode o)
        {
            var ni = native.IsValidate() ? native : fake;
            ni.CallMethod(o);
        }

        [BlackList]
        public static void Call(JsonNode o) {

            // Unlike CallOrSimulate, nothing is sent when the platform layer is unavailable.
            if (native.IsValidate())
            {
                native.CallMethod(o);
            }
        }

        public static void Alert(string content)
        {
            Alert("Alert", content);
        }

        [LuaNameSpace]
        public static void Alert(string title, string content)
        {
            // 只有native时处理
            if (native.IsValidate())
            {
                JsonNode o = new JsonObject();
                o.Add("method", CALL_ALERT);
                o.Add("title", title);
                o.Add("content", content);
                o.Add("guid", uniqueId++);
                native.CallMethod(o);
            }
        }

        [LuaNameSpace]
        public static void Toast(string content)
        {
            if (native.IsValidate())
            {
                JsonNode o = new JsonObject();
                o.Add("method", CALL_TOAST);
                o.Add("content", content);
                o.Add("guid", uniqueId++);
                native.CallMethod(o);
            }
        }
    }
}

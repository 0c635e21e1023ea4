using XLua;
using pure.lua;
using UnityEngine;

namespace pure.net.socket
{
    public class LuaBytes
    {
        public byte[] buffer;
        public int requestKey;
        public ushort code;
    }

    [XLua.LuaCallCSharp]
    [pure.lua.LuaNameSpace]
    public static class LuaHttp
    {
        /// <summary>
        /// A GET whose JSON reply is converted to a Lua table; the callback gets 1 or 0 for success
        /// and the table, which is nil when no JSON arrived.
        /// </summary>
        [LuaNameSpace]
        public static void Send(string url, LuaFunction call)
        {
            var req = new pure.net.http.Req_Json
            {
                url = url,
                mode = pure.net.http.LoadMode.Load
            };
            pure.assetdb.AssetDB.loader.Load<pure.utils.json.JsonNode>(req, (status, node) => ReplyJson(call, status, node), true);
        }


        public static void Send(string url, LuaTable form, LuaFunction call)
        {
            // The Lua table is converted to JSON and posted as a JSON body.
            var json = pure.utils.json.JsonLua.Lua2Json(form);
            var req = new pure.net.http.Req_Json
            {
                url = url,
                mode = pure.net.http.LoadMode.Load,
                method = pure.net.http.HttpMethod.Post,
                formType = pure.net.http.FormType.Json,
                form = json
            };
            pure.assetdb.AssetDB.loader.Load<pure.utils.json.JsonNode>(req, (status, node) => ReplyJson(call, status, node), true);
        }


        [LuaNameSpace]
        public static void SendForm(string url, LuaTable form, LuaFunction call)
        {
            // The same JSON is sent with the WWW form type, and the reply is passed to Lua as raw
            // text.
            var json = pure.utils.json.JsonLua.Lua2Json(form);
            var req = new pure.net.http.Req_String
            {
                url = url,
                mode = pure.net.http.LoadMode.Load,
                method = pure.net.http.HttpMethod.Post,
                formType = pure.net.http.FormType.WWW,
                form = json
            };
            pure.assetdb.AssetDB.loader.Load<string>(req, (status, text) =>
            {
                if (call != null)
                    call.Call(IsSuccess(status), text);
            }, true);
        }


        static void ReplyJson(LuaFunction call, pure.net.http.LoadStatus status, pure.utils.json.JsonNode node)
        {
            LuaTable table = null;
            if (node != null)
                table = pure.utils.json.JsonLua.ToLua(node);
            if (call != null)
                call.Call(IsSuccess(status), table);
        }


        /// <summary>
        /// Success means the status equals the enum's default value; Lua gets 1 or 0 rather than a
        /// bool.
        /// </summary>
        static int IsSuccess(pure.net.http.LoadStatus status)
        {
            return status == default(pure.net.http.LoadStatus) ? 1 : 0;
        }
    }

    [XLua.LuaCallCSharp]
    [pure.lua.LuaNameSpace]
    public static class LuaServer
    {
        /// <summary>
        /// Intended upper limit on messages handled per frame.
        /// </summary>
        public static int maxMessagePerFrame = 300;
        
        public static ServerMode serverMode;

        [XLua.CSharpCallLua]
        public interface IParser
        {
            void parse(byte[] data);
            void setConnected(bool val);
        }



        static LuaServer.IParser parser;

        [XLua.BlackList]
        public static void Init()
        {
            // Expects a Lua global named proxy_center that implements IParser.
            parser          = LuaManager.Cast< LuaServer.IParser>("proxy_center");

            if (LuaManager.TryGet("xserver", out var tb))
            {
                // Passes the current mode to Lua as an int, only when the xserver table exists.
                tb.Set("mode", (int) serverMode);
            }
        }


        [XLua.BlackList]
        public static void Tick(double time)
        {
        }


        [LuaNameSpace]
        [XLua.LuaCallCSharp]
        public static void Send(ushort code, int requestKey , byte[] data, bool replace)
        {
            // With the server off, messages are dropped silently.
            if (serverMode == ServerMode.Off)
                return;

            Send(new LuaBytes
            {
                code = code,
                requestKey = requestKey,
                buffer = data
            } , replace);
        }


        [BlackList]
        public static void Send(LuaBytes message, bool replace)
        {
        }



        [XLua.BlackList]
        public static void Connect(string ip, int port)
        {
        }


        [XLua.BlackList]
        public static void Reconnect()
        {
        }


        [XLua.BlackList]
        public static void PrintBytes(byte[] bytes)
        {
            // Logs one line per byte, so large arrays produce many log entries.
            for (int i = 0; i < bytes.Length; i++)
                Debug.Log($"{i}:{bytes[i]}");
        }


        [XLua.BlackList]
        public static void Close()
        {
        }
    }
}

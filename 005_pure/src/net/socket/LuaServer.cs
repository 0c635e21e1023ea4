/*
 * LuaHttp lets Lua send HTTP requests through AssetDB's loader and get a callback with 1 or 0 plus
 * a Lua table or the reply text. LuaServer keeps one TCP link in static state: Connect starts it
 * without blocking, and each Tick finishes a pending connect, tells the Lua parser when the link
 * changes, sends queued messages, reads what arrived, cuts it into length-prefixed frames and
 * passes some of them to parse. Init must run before Tick, because parser comes from Lua there.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net.Sockets;
using XLua;
using pure.lua;
using UnityEngine;

namespace pure.net.socket
{
    /// <summary>
    /// One outgoing message; a null buffer goes out as an empty payload.
    /// </summary>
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
        [LuaNameSpace]
        public static void Send(string url, LuaFunction call)
        {
            var req = new pure.net.http.Req_Json
            {
                url = url,
                mode = pure.net.http.LoadMode.Load
            };
            // The reply goes through ReplyJson, which turns the JSON node into a Lua table.
            pure.assetdb.AssetDB.loader.Load<pure.utils.json.JsonNode>(req, (status, node) => ReplyJson(call, status, node), true);
        }


        /// <summary>
        /// Posts the Lua table, converted to JSON, as a JSON body and expects a JSON reply.
        /// </summary>
        public static void Send(string url, LuaTable form, LuaFunction call)
        {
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
            // A null node reaches Lua as a nil table; the callback still fires, so Lua also learns
            // of failures.
            LuaTable table = null;
            if (node != null)
                table = pure.utils.json.JsonLua.ToLua(node);
            if (call != null)
                call.Call(IsSuccess(status), table);
        }


        /// <summary>
        /// Lua gets 1 only for the default LoadStatus value and 0 for every other status.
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
        /// Upper limit on the frames Tick hands to parse per frame.
        /// </summary>
        public static int maxMessagePerFrame = 300;
        
        /// <summary>
        /// With Off, the Lua-facing Send drops messages; Init also copies this value, as an int,
        /// into Lua's xserver table.
        /// </summary>
        public static ServerMode serverMode;

        [XLua.CSharpCallLua]
        public interface IParser
        {
            void parse(byte[] data);
            void setConnected(bool val);
        }



        /// <summary>
        /// Null until Init; Tick calls it whenever the link changes or frames are waiting.
        /// </summary>
        static LuaServer.IParser parser;

        [XLua.BlackList]
        public static void Init()
        {
            parser          = LuaManager.Cast< LuaServer.IParser>("proxy_center");

            // The mode is pushed only when Lua has an xserver table.
            if (LuaManager.TryGet("xserver", out var tb))
            {
                tb.Set("mode", (int) serverMode);
            }
        }


        /// <summary>
        /// Non-null from Connect until Close; while s_connecting is true it is still non-blocking
        /// and not yet counted as a link.
        /// </summary>
        static Socket s_socket;
        static bool s_connecting;
        static string s_ip;
        static int s_port;
        // the link Lua was last told of (null: none)
        static Socket s_told;
        /// <summary>
        /// Messages wait here while no link is up and go out in order on the next Tick with a link.
        /// </summary>
        static readonly List<LuaBytes> s_queue = new List<LuaBytes>();
        static readonly Queue<byte[]> s_frames = new Queue<byte[]>();
        /// <summary>
        /// The first s_count bytes are received data not yet cut into frames; the buffer doubles
        /// when full and never shrinks.
        /// </summary>
        static byte[] s_received = new byte[4096];
        static int s_count;

        /// <summary>
        /// A change of the link reaches Lua first (a new link after an old one: false, then true);
        /// then the queue is written, what arrived is read, and at most maxMessagePerFrame frames
        /// go to parse. A frame is its length (int, the bytes after it), code (ushort), requestKey
        /// (int) and the payload, big-endian; parse gets it without its length.
        /// </summary>
        [XLua.BlackList]
        public static void Tick(double time)
        {
            // Writable: the connect has ended, and the socket's error tells how.
            if (s_connecting && s_socket.Poll(0, SelectMode.SelectWrite))
            {
                s_connecting = false;
                // From here on the socket blocks: write's Send returns once the whole frame is
                // taken, and read calls Receive only after Poll reports data.
                s_socket.Blocking = true;
                var error = (SocketError)(int)s_socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error);
                if (error != SocketError.Success)
                {
                    Debug.LogWarning($"[LuaServer] connect {s_ip}:{s_port} failed: {error}");
                    Close();
                }
            }
            // A socket that is still connecting counts as no link.
            var linked = s_connecting ? null : s_socket;
            // Example: Lua was told of link A, and Connect made link B; linked is B, so Lua gets
            // setConnected(false) and then true. A failed connect leaves s_socket null, so only
            // false is sent, and only if a link was told before.
            if (linked != s_told)
            {
                if (s_told != null)
                    parser.setConnected(false);
                s_told = linked;
                if (linked != null)
                    parser.setConnected(true);
            }
            if (s_socket != null && !s_connecting)
            {
                try
                {
                    write();
                    read();
                }
                catch (SocketException)
                {
                    // Any socket error on send or receive drops the link; Lua hears of it on the
                    // next Tick.
                    Close();
                }
            }
            // Frames over the limit stay queued for later Ticks, so a burst is spread over several
            // frames.
            for (int i = 0; i < maxMessagePerFrame && s_frames.Count > 0; i++)
                parser.parse(s_frames.Dequeue());
        }

        static void write()
        {
            while (s_queue.Count > 0)
            {
                // The head is removed only after Send returns, so a message whose send throws
                // stays queued for the next link.
                var m = s_queue[0];
                var payload = m.buffer ?? Array.Empty<byte>();
                var frame = new byte[10 + payload.Length];
                // The length counts the 6 header bytes after it plus the payload; e.g. a 3-byte
                // payload gives a 13-byte frame with length 9.
                BinaryPrimitives.WriteInt32BigEndian(frame, 6 + payload.Length);
                BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(4), m.code);
                BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(6), m.requestKey);
                payload.CopyTo(frame, 10);
                s_socket.Send(frame);
                s_queue.RemoveAt(0);
            }
        }

        static void read()
        {
            while (s_socket.Poll(0, SelectMode.SelectRead))
            {
                // Doubling when full (4096 to 8192 and so on) leaves Receive room for more bytes.
                if (s_count == s_received.Length)
                    Array.Resize(ref s_received, s_count * 2);
                var n = s_socket.Receive(s_received, s_count, s_received.Length - s_count, SocketFlags.None);
                // Readable with nothing to read: the server closed the link.
                if (n == 0)
                {
                    Close();
                    break;
                }
                s_count += n;
            }
            int at = 0;
            // Cuts off whole frames only; e.g. with 14 bytes buffered and length 9, 13 bytes make
            // a frame and 1 byte waits for the next Tick.
            while (s_count - at >= 4)
            {
                var length = BinaryPrimitives.ReadInt32BigEndian(s_received.AsSpan(at));
                if (s_count - at - 4 < length)
                    break;
                s_frames.Enqueue(s_received.AsSpan(at + 4, length).ToArray());
                at += 4 + length;
            }
            s_count -= at;
            // Moves the unfinished tail to the front of the buffer for the next read.
            Buffer.BlockCopy(s_received, at, s_received, 0, s_count);
        }


        [LuaNameSpace]
        [XLua.LuaCallCSharp]
        public static void Send(ushort code, int requestKey , byte[] data, bool replace)
        {
            if (serverMode == ServerMode.Off)
                return;

            Send(new LuaBytes
            {
                code = code,
                requestKey = requestKey,
                buffer = data
            } , replace);
        }


        /// <summary>
        /// Queues the message until the link is up; with replace, a queued message of the same
        /// code is replaced.
        /// </summary>
        [BlackList]
        public static void Send(LuaBytes message, bool replace)
        {
            // With replace, only the first queued message with the same code is overwritten, and
            // it keeps its place; otherwise the message is appended. This overload does not check
            // serverMode.
            var at = replace ? s_queue.FindIndex(m => m.code == message.code) : -1;
            if (at >= 0)
                s_queue[at] = message;
            else
                s_queue.Add(message);
        }



        /// <summary>
        /// Starts connecting without blocking (Tick sees it end); an open link is closed first.
        /// </summary>
        [XLua.BlackList]
        public static void Connect(string ip, int port)
        {
            // Buffered bytes from the old link are dropped below, so frames from two links never
            // mix.
            Close();
            s_ip = ip;
            s_port = port;
            s_count = 0;
            s_socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { Blocking = false };
            s_connecting = true;
            try
            {
                // A non-blocking Connect throws WouldBlock while it is still under way; that is
                // swallowed and Tick polls for the end. Any other socket error reaches the caller.
                s_socket.Connect(ip, port);
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.WouldBlock)
            {
            }
        }


        [XLua.BlackList]
        public static void Reconnect()
        {
            // Uses the last address given to Connect.
            Connect(s_ip, s_port);
        }


        [XLua.BlackList]
        public static void PrintBytes(byte[] bytes)
        {
            // Writes one log line per byte, as index:value.
            for (int i = 0; i < bytes.Length; i++)
                Debug.Log($"{i}:{bytes[i]}");
        }


        [XLua.BlackList]
        public static void Close()
        {
            // With no socket it returns at once; queued messages and parsed frames stay, so the
            // queue is sent over the next link.
            if (s_socket == null)
                return;
            s_socket.Close();
            s_socket = null;
            s_connecting = false;
        }
    }
}

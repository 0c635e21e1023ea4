/*
 * Describes one request sent to the native side. NativeManager.Send gives it a guid and uses
 * method as the key for its reply handler. formType decides whether a reply is tracked at all, and
 * multi keeps the form registered after a reply. NativeForm_Lua builds a form from a Lua table:
 * the table is converted to JSON, its method and optional multi flag are read, and the form counts
 * as Get when a callback is supplied and Cmd otherwise.
 */
using System;
using pure.utils.json;
using XLua;

namespace pure.native
{
    public abstract class NativeForm
    {
        public int guid { get; set; }
        public bool isDone { get; protected set; }

        public abstract NativeFormType formType { get; }
        public abstract string method { get; }
        public abstract void Send();
        public abstract void OnReply(JsonNode o);

        public virtual bool multi { get { return false; } }



        public virtual void Dispose()
        {
        }
    }

    public class NativeForm_Lua : NativeForm
    {
        private JsonNode _form;
        private readonly LuaFunction _call;
        private readonly LuaTable _self;

        public NativeForm_Lua(LuaTable d, LuaFunction call)
        {
            _self = d;
            bool multiOut;
            if (_self.TryGet("multi", out multiOut))
            {
                this.multi = multiOut;
            }
            _form = JsonLua.Lua2Json(d);
            method = (string)_form["method"];
            _call = call;
            // Without a callback nothing would receive a reply, so the form is sent as a plain
            // command and never registered.
            formType = _call != null ? NativeFormType.Get : NativeFormType.Cmd;
        }

        public override NativeFormType formType { get; }
        public override string method { get; }
        public override bool multi { get; }

        /// <summary>
        /// Must run after NativeManager.Send has assigned guid; the guid is written into both the
        /// JSON and the Lua table so Lua can later pass the table to NativeManager.DeleteForm.
        /// </summary>
        public override void Send()
        {
            _form.Add("guid", guid);
            _self.Set("guid", guid);
            NativeManager.CallOrSimulate(_form);
        }

        public override void OnReply(JsonNode o)
        {
            // Only multi forms set isDone, and they set it on every reply.
            if (multi)
            {
                this.isDone = true;
            }
            if (_call != null)
            {
                // The callback receives the original Lua table as self and the reply converted to
                // a Lua table.
                LuaTable LuaTbTransform = JsonLua.ToLua(o);
                _call.Action(_self, LuaTbTransform);
            }

        }
    }
}

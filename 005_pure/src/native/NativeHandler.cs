/*
 * Routes native replies for one method name, as NativeManager keeps one handler per method.
 * NativeHandler_FormResponse stores pending forms by guid and hands a reply to the form whose guid
 * it carries. It then forgets that form unless the form is multi. NativeHandler_Delegate passes
 * every reply to one callback and ignores forms added to it.
 */
using System;
using System.Collections.Generic;
using pure.utils.json;

namespace pure.native
{
    public abstract class NativeHandler
    {
        internal abstract void OnReply(JsonNode o);
        internal abstract void Add(NativeForm request);
    }

    /// <summary>
    /// 表单回调
    /// </summary>
    internal class NativeHandler_FormResponse : NativeHandler
    {
        internal override void Add(NativeForm request)
        {
            // Dictionary.Add throws on a repeated guid; guids come from NativeManager's
            // incrementing counter.
            _formMap.Add(request.guid, request);
        }

        internal override void OnReply(JsonNode o)
        {
            // A reply whose guid has no pending form is silently ignored.
            int guid = (int)o["guid"];
            NativeForm request;
            if (!_formMap.TryGetValue(guid, out request)) return;
            request.OnReply(o);
            if (!request.multi)
                _formMap.Remove(guid);
        }

        internal void Remove(int guid)
        {
            _formMap.Remove(guid);
        }

        private Dictionary<int, NativeForm> _formMap = new Dictionary<int, NativeForm>();
    }

    
    internal class NativeHandler_Delegate : NativeHandler
    {
        private readonly Action<JsonNode> _call;

        internal NativeHandler_Delegate(Action<JsonNode> call)
        {
            _call = call;
        }

        /// <summary>
        /// Forms added here are dropped, so their replies only reach the delegate.
        /// </summary>
        internal override void Add(NativeForm request) { }

        internal override void OnReply(JsonNode o)
        {
            _call.Invoke(o);
        }
    }
}

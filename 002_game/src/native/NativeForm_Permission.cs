/*
 * Native request that asks the platform for one permission by name. Send posts the method,
 * permission and guid through NativeManager.CallOrSimulate, and OnReply reads the boolean result.
 */
using System;
using pure.native;
using pure.utils.debug;
using pure.utils.json;

namespace game.native
{
    public class NativeForm_Permission : NativeForm
    {
        private readonly string _permission;
        private readonly NativeFormType _formType;
        private Action<bool> _call;

        public override NativeFormType formType
        {
            get { return _formType; }
        }
        public override string method
        {
            get { return "requestPermission"; }
        }

        public NativeForm_Permission(string permission, Action<bool> call)
        {
            _permission = permission;
            _call = call;
            // A callback makes the form Suspend; without one it is Wait.
            _formType = _call != null ? NativeFormType.Suspend : NativeFormType.Wait;
        }

        public override void Send()
        {
            JsonNode req = new JsonObject();
            req.Add("method", method);
            req.Add("permission", _permission);
            req.Add("guid", guid);

            NativeManager.CallOrSimulate(req);
        }

        /// <summary>
        /// Passes the result to the callback at most once and then clears it. The form is marked
        /// done even when there is no callback.
        /// </summary>
        public override void OnReply(JsonNode o)
        {
            var ret = o["result"].boolVal;

            if (_call != null)
            {
                _call(ret);
                _call = null;
            }
            isDone = true;
        }
    }
}

/*
 * Bridge to native platform code: JsonNode forms go out through CallMethod with no result or
 * through InvokeMethod returning a value, plus logging, a validity check and network status.
 */
using UnityEngine;

using pure.lua;
using pure.utils.json;

namespace pure.native
{
    public enum AppDownloadPolicy
    {
        Unity = 0,

        Native
    }

    public interface INativeInterface
    {
        void CallMethod(JsonNode form);

        void Log(string message, Object context, LogType type);

        bool IsValidate();

        object InvokeMethod(JsonNode arg);

        int GetNetStatus();
    }
}

/*
 * Callbacks for scene info text and for hotfix exceptions with message, stack trace and log type.
 */
using UnityEngine;

namespace pure.scene
{
    public delegate string GetSceneInfoCallback();

    public delegate void HotfixExceptionCallback(string condition, string trackBack, LogType type);
}

/*
 * Sets the target frame rate from the FrameRate config entry, or 60 when that entry is absent,
 * then waits one frame.
 */
using System.Collections;
using pure;
using pure.utils.json;
using UnityEngine;

namespace game.entry.prepare
{
    class LoginNode_InitScreen : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            var jo = pure.native.NativeManager.configInfo;

            int fr = 60;
            if (jo.ContainsKey("FrameRate"))
            {
                fr = (int)jo["FrameRate"];
            }
            Application.targetFrameRate = fr;

            yield return null;
        }
    }
}

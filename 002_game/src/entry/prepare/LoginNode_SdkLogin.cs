/*
 * Waits one frame. On a reload it passes the startup arguments to VersionRotateBridge; otherwise
 * it sends a "startLogin" message through NativeManager. Either way the step then completes.
 */
using pure.native;
using pure.utils.json;
using System.Collections;

namespace game.entry.prepare
{
    class LoginNode_SdkLogin : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            yield return null;
            if (main.reload)
            {
                VersionRotateBridge.OnRotateComplete(main.args);
            }
            else
            {
                JsonObject jo = new JsonObject();
                jo.Add("method", "startLogin");
                NativeManager.OnReply(jo);
            }

            isDone = true;
        }
    }
}

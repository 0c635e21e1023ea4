/*
 * Hides the enter logo after one frame: when it exists it is deactivated and detached from its
 * parent, and the task is then marked done.
 */
using System.Collections;
using pure;
using pure.utils.memory;
using UnityEngine;

namespace game.entry.prepare
{
    internal class LoginNode_HideLogo : GameTask
    {
        internal override IEnumerator Start()
        {
            yield return null; //给进入场景特效一点时间播放
            var logo = entity.enterLogo;
            if (logo)
            {
                GameObjectUtils.SetActive(logo, false);
                logo.transform.SetParent(null, false);
            }

            isDone = true;
        }
    }
}

/*
 * Loads the sensitive-word list on a worker thread while the coroutine waits for isDone. Any
 * language setting containing "zh", in any case, is mapped to "zh_cn": for example "ZH_TW" becomes
 * "zh_cn".
 */
using pure.assetdb;
using pure.cpp;
using pure.lang;
using System.Collections;

namespace game.entry.prepare
{
    class LoginNode_InitSensitive : GameTask
    {
        internal override IEnumerator Start()
        {
            pure.utils.task.ThreadSystem.Run(start);

            while (!isDone)
                yield return null;
        }

        void start()
        {
            var stName = UILangManager.GetLangSetting();
            if (stName.ToLower().Contains("zh"))
                stName = "zh_cn";

            var sensitiveFile = UILangManager.GetSenstivieFile(stName);
            CppSensitive.Load(sensitiveFile, true);
            isDone = true;
        }

    }
}

/*
 * Reads, on a worker thread, every tree asset that is not yet available. Progress changes only
 * when an asset is read: reading index 2 of 4 sets it to 0.5.
 */
using pure.assetdb;
using pure.utils.task;
using System.Collections;

namespace game.entry.prepare
{
    class LoginNode_InitTree : GameTask
    {
        internal override IEnumerator Start()
        {
            ThreadSystem.Run(start);

            while (!isDone)
                yield return null;
        }

        void start()
        {
            var list = AssetDB.instance.Sheet(AssetType.TreeData).ToArray<Asset_Tree>();
            for (int i = 0; i < list.Length; i++)
            {
                if (!list[i].available)
                {
                    list[i].Read();
                    progress = (float)i / list.Length;
                }
            }

            isDone = true;
        }
    }
}

/*
 * Reads every machine asset except the login one on a worker thread while the coroutine waits for
 * isDone.
 */
using System.Collections;
using System.Collections.Generic;
using pure;
using pure.assetdb;
using pure.utils.task;

namespace game.entry.prepare
{
    class LoginNode_InitMachine : GameTask
    {
        internal override IEnumerator Start()
        {
            ThreadSystem.Run(start);

            while (!isDone) yield return null;
        }

        private void start()
        {
            // The set drops duplicate entries, so each machine is read once.
            var set = new HashSet<Asset_Machine>();
            var file = entity.loginAsset;
            var sheet = AssetDB.instance.Sheet(AssetType.Machine);
            foreach (var asset in sheet)
            {
                if (!(asset is Asset_Machine machine) ||
                    machine.file == file) continue;

                set.Add(machine);
            }
            // An empty set ends the task at once.
            if (set.Count == 0)
            {
                isDone = true;
                return;
            }

            var i = 0;
            foreach (var machine in set)
            {
                machine.Read();
                // Progress is taken before each increment: with 4 machines it reads 0, 0.25, 0.5
                // and 0.75.
                progress = (float) i / set.Count;
                i++;
            }
            isDone = true;
        }
    }
}

/*
 * Looks up the panel tree asset from its file path and clears PanelManager. On a worker thread it
 * then reads the asset if needed and feeds every PanelSetting_Root tree into PanelManager. Start
 * returns right after scheduling the work, and the worker sets isDone.
 */
using game.mediator;
using game.mediator.setting;
using pure.assetdb;
using pure.database.structure.tree;
using pure.utils.task;
using UnityEngine;

namespace game.entry.prepare
{
    class LoginNode_InitMediator : GameTask
    {
        internal string @file = "Assets/Res/Data/Output/Tree/PanelManager.bytes";
        Asset_Tree _asset;

        internal override System.Collections.IEnumerator Start()
        {
            // The lookup id is derived from the asset path, so a renamed file gives an id that the
            // database does not contain.
            var id = Asset_Tree.FileToID(this.file);

            _asset = AssetDB.instance.SelectOne<Asset_Tree>(AssetType.TreeData, id);
            if (_asset == null)
            {
                errmsg = "panel tree " + id + " lost";
                error = true;
                isDone = true;
                yield break;
            }

            // Cleared before parsing starts, so roots from an earlier load do not stay mixed with
            // the new ones.
            PanelManager.Clear();
            ThreadSystem.Run(start);
        }

        void start()
        {
            if (!_asset.isDone)
                _asset.Read();
            if (_asset.error)
            {
                errmsg = _asset.id + " parse error";
                error = true;
                isDone = true;
                return;
            }

            foreach (var it in _asset.GetTrees())
            {
                // Trees that are not PanelSetting_Root are skipped.
                var root = it as PanelSetting_Root;
                if (root != null)
                    PanelManager.ParseRoot(root);
            }

            isDone = true;
        }

    }
}

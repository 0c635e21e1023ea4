/*
 * Finds a tree by name across the AssetDB Tree sheet. The sheet is copied into a static array on
 * the first lookup and reused afterwards, so entries added to the sheet later are not searched.
 */
using pure.assetdb;
using pure.database.structure.tree;
using pure.utils.fileTools;

namespace pure.assetdb
{
    public static class TreeFileUtils
    {
        /// <summary>
        /// Null until the first lookup fills it.
        /// </summary>
        static Asset_Tree[] assets;

        public static bool Contains(string name)
        {
            TreeCore tree;
            return TryGet(name, out tree);
        }

        public static bool TryGet<T>(string name, out T tree) where T : TreeCore
        {
            return try_assetdb(name, out tree);
        }

        static bool try_assetdb<T>(string name, out T tree) where T : TreeCore
        {
            if(assets == null)
            {
                assets = AssetDB.instance.Sheet(AssetType.Tree).ToArray<Asset_Tree>();
            }

            tree = null;
            if (name.IndexOf(".", System.StringComparison.Ordinal) != -1)
            {
                name = FileTools.GetFileName(name);
            }

            for(int i = 0; i < assets.Length; i++)
            {
                TreeCore core;
                // The first entry that holds the name ends the search; if its tree is not a T, the
                // result is false even when a later entry holds a matching T.
                if (assets[i].TryGetTree(name, out core))
                {
                    tree = core as T;
                    return tree != null;
                }
            }
            return false;
        }
    }
}

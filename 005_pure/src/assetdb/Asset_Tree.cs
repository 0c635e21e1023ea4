/*
 * Data asset holding a set of trees decoded from its bytes into a name-keyed map. GetTree and
 * TryGetTree cut the given name down to its file name before looking it up, and they return
 * nothing when the map is unset. GetData, Contains and GetTrees use the map directly and expect it
 * to be parsed.
 */
using System.Collections.Generic;
using pure.database.structure;
using pure.database.structure.tree;
using pure.refactor.serialize;
using pure.utils.fileTools;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Tree : DataAsset, IMulitDataAsset<TreeCore>
    {
        private const string ROOT = "Assets/Res/Data/Output/Tree/";

        private Dictionary<string, TreeCore> _treeMap;

        public static string FileToID(string raw)
        {
            // Example: "Assets/Res/Data/Output/Tree/AI/Boss.bytes" becomes "tree/ai/boss.bytes".
            return string.Format("tree/{0}", raw.Replace(ROOT, "")).ToLower();
        }

        public TreeCore GetTree(string treeName)
        {
            treeName = FileTools.GetFileName(treeName);
            TreeCore tree;
            if (_treeMap == null || !_treeMap.TryGetValue(treeName, out tree))
            {
                return null;
            }
            return tree;
        }

        public bool TryGetTree(string treeName, out TreeCore tree)
        {
            treeName = FileTools.GetFileName(treeName);
            tree = null;
            // tree is left null whenever this returns false, including when the map was never
            // parsed.
            return _treeMap != null && _treeMap.TryGetValue(treeName, out tree);
        }
        public IEnumerable<TreeCore> GetTrees()
        {
            return _treeMap.Values;
        }

        protected override void ParseBytes(byte[] bytes)
        {
            if (bytes != null)
            {
                parse_tree(bytes);
            }
            else
            {
                error = true;
            }
        }

        private void parse_tree(byte[] bytes)
        {
            var decoder = new TreeDecoder();
            // The decoder assigns the map through its out parameter, replacing any earlier one.
            decoder.Decode(bytes, out _treeMap);
        }

        public override AssetType type { get { return AssetType.Tree; } }

        public TreeCore GetData(string fileName)
        {
            // Unlike GetTree, the name is used as given here.
            return !_treeMap.ContainsKey(fileName) ? null : _treeMap[fileName];
        }

        public bool Contains(string fileName)
        {
            return _treeMap.ContainsKey(fileName);
        }
    }
}

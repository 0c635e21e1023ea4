using System.Collections.Generic;
using pure.assetdb;

namespace pure.utils.fileTools
{
    /// <summary>
    /// Finds an asset's file by its short name (the file name without folder and extension) among
    /// the assets of one class in the current AssetDB. The table of a class is built on first use;
    /// Clear drops them all (a new catalogue).
    /// </summary>
    public static class FileNameToPath
    {
        private static readonly Dictionary<System.Type, Dictionary<string, string>> tables =
            new Dictionary<System.Type, Dictionary<string, string>>();

        public static void Clear()
        {
            tables.Clear();
        }

        public static bool Find<T>(string name, out string file) where T : Asset
        {
            file = null;
            if (string.IsNullOrEmpty(name))
                return false;
            Dictionary<string, string> table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                var db = AssetDB.instance;
                if (db == null)
                    return false;
                table = new Dictionary<string, string>();
                foreach (var sheet in db)
                foreach (var asset in sheet)
                {
                    if (asset is T && !string.IsNullOrEmpty(asset.file))
                        table[asset.file.GetFileName()] = asset.file;
                }
                tables.Add(typeof(T), table);
            }
            return table.TryGetValue(name.GetFileName(), out file);
        }
    }
}

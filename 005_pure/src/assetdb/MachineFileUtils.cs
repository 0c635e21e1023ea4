/*
 * Finds a state machine controller by name by scanning every entry of the AssetDB Machine sheet
 * and asking each Asset_Machine for it. The first entry that returns a controller wins.
 */
using pure.assetdb;
using pure.stateMachine.machine;
using pure.utils.fileTools;

namespace pure.assetdb
{
    public static class MachineFileUtils
    {
        public static bool Contains(string name)
        {
            CpxController ctrl;
            return TryGet(name, out ctrl);
        }

        public static bool TryGet(string name, out CpxController ctrl)
        {
            return tryfind_assetdbase(name, out ctrl);
        }

        static bool tryfind_assetdbase(string name, out CpxController ctrl)
        {
            ctrl = null;
            // Null or empty names return false, with ctrl left null.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            // Only names containing a dot go through GetFileName; plain names are searched as
            // given.
            if (name.IndexOf(".", System.StringComparison.Ordinal) != -1)
            {
                name = FileTools.GetFileName(name);
            }

            var list = AssetDB.instance.Sheet(AssetType.Machine);
            foreach (Asset asset in list)
            {
                // Entries of other asset classes in the sheet are skipped.
                if (asset is Asset_Machine)
                {
                    if ((ctrl = (asset as Asset_Machine).GetData(name)) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

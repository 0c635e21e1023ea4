/*
 * Looks up icon entries in the AssetDB Icon sheet and returns either the stored file and IconType
 * or the icon's width and height. Lookups for file and type first reduce the input with
 * FileTools.GetFileName. Size lookups use the string exactly as given.
 */
using pure.assetdb;
using pure.lua;
using pure.utils.fileTools;

namespace pure.assetdb
{
    public static class IconUtils
    {
        /// <summary>
        /// Discards the file and type and keeps only whether the icon exists.
        /// </summary>
        [LuaNameSpace]
        public static bool Contains(string icon)
        {
            string file;
            IconType type;
            return TryGet(icon, out file, out type);
        }

        public static bool TryGet(string icon, out string file, out IconType type)
        {
            return search_in_assetdb(icon, out file, out type);
        }

        public static void TryGetIconSize(string icon, out float x, out float y)
        {
            getsize_by_assetdb(icon, out x, out y);
        }

        static bool search_in_assetdb(string icon, out string file, out IconType type)
        {
            var basetype = AssetType.Icon;
            var name = FileTools.GetFileName(icon);
            var result = AssetDB.instance.SelectOne<Asset_Icon>(basetype, name);
            if (result != null)
            {
                file = result.file;
                type = result.iconType;
                return true;
            }
            else
            {
                // On a miss the outputs fall back to an empty file and Image, the enum's 0 value.
                file = string.Empty;
                type = IconType.Image;
                return false;
            }
        }

        static void getsize_by_assetdb(string icon, out float w, out float h)
        {
            var basetype = AssetType.Icon;
            var data = AssetDB.instance.SelectOne<Asset_Icon>(basetype, icon);
            if (data != null)
            {
                w = data.width;
                h = data.height;
            }
            else
            {
                // A missing icon reports a size of 0 by 0.
                w = 0;
                h = 0;
            }
        }
    }
}

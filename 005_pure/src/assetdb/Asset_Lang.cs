/*
 * Data asset for language tables. The loaded bytes are handed to the UI language manager under the
 * language set on this asset, and null bytes mark the asset as failed.
 */
using pure.lang;
using pure.database.structure;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Lang : DataAsset
    {
        private const string ROOT = "Assets/Res/Lang/";
        public static string FileToID(string raw)
        {
            // Example: "Assets/Res/Lang/CN.bytes" becomes "lang/cn.bytes". Replace removes the
            // root wherever it occurs, not only as a prefix.
            return string.Format("lang/{0}", raw.Replace(ROOT, "")).ToLower();
        }
        public string lang { private get; set; }
        

        protected override void ParseBytes(byte[] bytes)
        {
            if (bytes != null)
            {
                UILangManager.Parse(lang, bytes);
                error = false;
            }
            else
            {
                error = true;
            }
        }

        public override AssetType type { get { return AssetType.Lang; } }
    }
}

/*
 * Data asset that keeps its loaded bytes unchanged as a buffer and reports them as compressed.
 * Unlike the buffer asset, it adds no extra stored fields.
 */
using pure.database.structure;
using pure.lua;
using pure.refactor.serialize;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Hotfix : DataAsset
    {
        public override AssetType type { get { return AssetType.Hotfix; } }

        public byte[] buffer { get; private set; }
        public override bool compressed
        {
            get { return true; }
        }
        protected override void ParseBytes(byte[] bytes)
        {
            buffer = bytes;
        }
    }
}

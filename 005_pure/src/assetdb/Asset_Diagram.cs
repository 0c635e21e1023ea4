/*
 * Data asset type for diagrams; parsing its bytes throws NotSupportedException.
 */
using System;
using pure.database.structure;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Diagram : DataAsset
    {
        public override AssetType type
        {
            get { return AssetType.Diagram; }
        }

        protected override void ParseBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }
    }
}

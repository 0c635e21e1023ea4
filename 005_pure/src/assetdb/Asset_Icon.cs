/*
 * Icon entry that points at another asset: a raw video when the icon type is Movie, otherwise a
 * texture, looked up by the icon's file. Its availability follows that target. It is identified by
 * its key rather than its file, and it stores its size as two floats.
 */
using pure.refactor.serialize;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public class Asset_Icon : Asset
    {
        private Asset _asset;
        public IconType iconType;
        public string key;
        public float width;
        public float height;

        private Asset get_asset()
        {
            // The target is cached once found; a null lookup is not cached, so the next call tries
            // again.
            return _asset ?? (_asset = db.SelectOne((iconType == IconType.Movie) ? AssetType.RawVideo : AssetType.Texture, file));
        }

        public override bool available
        {
            get
            {
                var asset = get_asset();
                return asset != null && asset.available;
            }
        }

        public override string id { get { return key; } }

        public override AssetType type { get { return AssetType.Icon; } }

        public sealed override void ReadBytes(AssetReadContext ctx)
        {
            key = ByteArrayTools.ReadString(ctx.ba, ctx.stringPool);
            file = ByteArrayTools.ReadString(ctx.ba, ctx.stringPool);
            // The icon type takes one byte here, matching the WriteByte in WriteBytes.
            iconType = (IconType)ctx.ba.ReadByte();
            width = ctx.ba.ReadFloat();
            height = ctx.ba.ReadFloat();
        }

        public sealed override void WriteBytes(AssetWriteContext ctx)
        {
            using (var ba = new ByteArray())
            {
                // The type int comes first, then the same fields in the order ReadBytes expects
                // them.
                ba.WriteInt((int)type);
                ByteArrayTools.WriteString(ba, key, ctx.stringPool);
                ByteArrayTools.WriteString(ba, file, ctx.stringPool);
                ba.WriteByte((byte)iconType);
                ba.WriteFloat(width);
                ba.WriteFloat(height);
                ctx.ba.WriteByteArray(ba);
            }
        }

    }
}

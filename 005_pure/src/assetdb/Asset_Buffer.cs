/*
 * Data asset that keeps its loaded bytes unchanged as a buffer and reports them as compressed.
 * After the common fields it stores one extra int, its buffer kind.
 */
using pure.database.structure;
using pure.refactor.serialize;

namespace pure.assetdb
{
    public sealed class Asset_Buffer : DataAsset
    {
        public enum BufferType
        {
            ProtoVer

        }
        public BufferType bufferType;
        public override AssetType type { get { return AssetType.Buffer; } }
        public byte[] buffer { get; private set; }
        public override bool compressed
        {
            get { return true; }
        }

        protected override void ParseBytes(byte[] bytes)
        {
            buffer = bytes;
        }

        protected override void ReadExtra(AssetReadContext ctx)
        {
            // Stored as a plain int, so ReadExtra and WriteExtra must keep the same order and
            // width.
            bufferType = (BufferType)ctx.ba.ReadInt();
        }

        protected override void WriteExtra(ByteArray ba, ValuePool<string> stringPool)
        {
            ba.WriteInt((int)bufferType);
        }
    }
}

/*
 * Base for assets stored as standalone files. Its record holds version, hash, size, storage kind
 * and path. Read loads the raw bytes from the storage's root directory, LZ4-decoded when
 * compressed, and passes them to the subclass parser. Subclasses can add their own fields through
 * ReadExtra and WriteExtra, which run after the shared fields when reading and when writing.
 */
using pure.utils.debug;
using pure.refactor.serialize;
using pure.cpp;
using pure.utils.mathTools;
using pure.database.structure;

namespace pure.assetdb
{
    public abstract class DataAsset : Asset,IFileAsset
    {
        #region Implementation of IFileAsset
        public long version { get; set; }
        public long fileSize { get; set; }
        public AssetStorge storge { get; set; }
        public HashCode hashCode { get; set; }

        public string filePath { get { return file; } }
        #endregion

        #region Implementation of IAsyncLoader

        protected abstract void ParseBytes(byte[] bytes);

        public bool isDone { get; private set; }
        public bool error { get; protected set; }

        /// <summary>
        /// True only after Read has finished with no error set, whether by the file read or by the
        /// subclass parser.
        /// </summary>
        public sealed override bool available { get { return isDone && !error; } }

        public virtual bool compressed { get { return true; } }  

        #endregion
        #region Implementation of IAssetAsync

        protected virtual void ReadExtra(AssetReadContext ctx)
        {}

        public string Location()
        {
            return GetRootDirectory(storge);
        }

        /// <summary>
        /// isDone is set even when the read fails, so callers should check error or available
        /// rather than isDone.
        /// </summary>
        public void Read()
        {
            read_asset();
            isDone = true;
        }
        #endregion

        #region private events
        private void read_asset()
        {
            string root = GetRootDirectory(storge);
            byte[] ba;
            if (!read_out(root, out ba))
            {
                GlobalLogger.Error(string.Format("read error:{0}; {1}; {2}", storge, root, filePath));
                error = true;
                return;
            }
            ParseBytes(ba);
        }
        private bool read_out(string root, out byte[] ba)
        {
            // compressed defaults to true, so files are read as LZ4 unless a subclass overrides
            // it. Asset storage uses the asset reader; every other storage uses the plain file
            // reader.
            CppFileReadMode mode = compressed ? CppFileReadMode.LZ4 : CppFileReadMode.None;
            switch (storge)
            {
                case AssetStorge.Asset:
                    return CppFileTools.ReadAsset(root, filePath,out ba, mode);
                default:
                    return CppFileTools.ReadFile(root, filePath, out ba, mode);
            }
        }
        #endregion

        public sealed override void ReadBytes(AssetReadContext ctx)
        {
            version = ctx.ba.ReadLong();
            hashCode = ctx.ba.ReadHash();
            fileSize = ctx.ba.ReadLong();
            storge = (AssetStorge)ctx.ba.ReadInt();
            file = ctx.ba.ReadString(ctx.stringPool);
            ReadExtra(ctx);
        }

        /// <summary>
        /// An empty hash is logged but still written. The record is built in a separate buffer that
        /// starts with the type tag, then written into the context buffer as one block.
        /// </summary>
        public sealed override void WriteBytes(AssetWriteContext ctx)
        {
            if (hashCode.Empty())
            {
                GlobalLogger.Error(string.Format("{0} hash code is null", filePath));
            }
            using (var ba = new ByteArray())
            {
                ba.WriteInt((int)type);
                ba.WriteLong(version);
                ba.WriteHash(hashCode);
                ba.WriteLong(fileSize);
                ba.WriteInt((int)storge);
                ba.WriteString(file, ctx.stringPool);
                WriteExtra(ba, ctx.stringPool);
                ctx.ba.WriteByteArray(ba);
            }
        }

        protected virtual void WriteExtra(ByteArray ba,ValuePool<string> stringPool)
        {}
    }
}

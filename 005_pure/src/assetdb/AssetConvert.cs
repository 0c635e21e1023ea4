/*
 * Decodes a binary asset database into an AssetDB. AssetDecoder optionally decompresses the bytes,
 * then AssetReadContext reads a leading string-pool block and opens the data block, whose header
 * holds a marker and an encoding version. Each later child block holds one asset tagged with its
 * AssetType. Before an asset reads itself, the decoder points the context at that asset's child
 * reader through SetCurrent, so asset code reads from ctx.ba and resolves strings through
 * ctx.stringPool. AssetWriteContext carries the matching state for writing.
 */
using pure.refactor.serialize;
using System;
using System.Collections.Generic;

namespace pure.assetdb
{
    public struct AssetDecoder
    {
        private AssetDB _db;

        public AssetDecoder(AssetDB mgt)
        {
            this._db = mgt;
        }

        /// <summary>
        /// Treats the bytes as compressed, so they are always decompressed before decoding.
        /// </summary>
        public void Decode(byte[] bytes)
        {
            Decode(bytes, false);
        }

        /// <summary>
        /// When deflated is true the buffer is read as given; otherwise it is decompressed first.
        /// </summary>
        public void Decode(byte[] bytes, bool deflated)
        {
            ByteReader br = new ByteReader(bytes, 0, bytes.Length);
            if (!deflated)
            {
                br.Decompress();
            }
            decode(br);
        }

        /// <summary>
        /// Any exception is logged and swallowed, so assets added before the failure stay in the
        /// database and the caller sees no error.
        /// </summary>
        private void decode(IByteReader reader)
        {
            try
            {
                var sp = new List<string>();
                var ctx = new AssetReadContext(reader, sp);
                IByteReader data = ctx.data;
                // The first long of the data block, read after the marker and encoding version
                // that the context already consumed.
                _db.versionCode = data.ReadLong();
                while (data.ByteAvailable())
                {
                    IByteReader rd = data.ReadChild();
                    AssetType type = (AssetType)rd.ReadInt();
                    ctx.SetCurrent(rd);
                    var asset = AssetFactory.Create(type);
                    // Types for which the factory returns null are skipped and not added.
                    if (asset != null)
                    {
                        asset.ReadBytes(ctx);
                        _db.Add(type, asset);
                    }
                }
            }
            catch (Exception e)
            {
                pure.utils.debug.GlobalLogger.Error(e);
            }
        }
    }

    public class AssetWriteContext
    {
        public int encodeVer;
        public database.structure.ValuePool<String> stringPool;
        public ByteArray ba;
    }

    public class AssetReadContext
    {
        public int encodeVer;
        public List<String> stringPool;
        public IByteReader ba
        {
            get;
            private set;
        }
        public IByteReader data
        {
            get;
            private set;
        }

        public AssetReadContext(IByteReader source, List<String> sp)
        {
            this.stringPool = sp;
            IByteReader sBa = source.ReadChild();
            while (sBa.ByteAvailable())
            {
                stringPool.Add(sBa.ReadString());
            }
            this.data = source.ReadChild();
            // Skips the three-character marker that precedes the encoding version int.
            this.data.ReadChars("ver".Length);
            this.encodeVer = data.ReadInt();
        }

        public void SetCurrent(IByteReader val)
        {
            this.ba = val;
        }
    }
}

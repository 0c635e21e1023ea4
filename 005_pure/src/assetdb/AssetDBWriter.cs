/*
 * Serializes an AssetDB to a file at the given path. Write serializes every asset of every sheet
 * into a body buffer, sending their strings through a shared string pool. It then writes the
 * pool's strings into a separate buffer. The string block is placed before the body, and the
 * combined buffer is compressed and written out, replacing any existing file.
 */
using pure.database.structure;
using pure.refactor.serialize;
using System.IO;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public struct AssetDBWriter
    {
        readonly string _path;
        readonly AssetDB _db;
        public AssetDBWriter(string path, AssetDB db)
        {
            _path = path;
            _db = db;
        }

        public void Write()
        {
            using (var stringPool = new ValuePool<string>())
            using (var ba = new ByteArray())
            using (var bodyData = new ByteArray())//数据
            using (var stringData = new ByteArray())//字符串
            {
                // The body has to be written before the string block, because writing the assets
                // is what fills the pool; run the other way round, write_string would find the
                // pool empty.
                write_data(stringPool, bodyData);
                write_string(stringPool, stringData);
                ba.WriteByteArray(stringData);
                ba.WriteByteArray(bodyData);
                ba.Compress();
                // FileMode.Create truncates an existing file, so the output always holds exactly
                // this buffer.
                using (var stream = new FileStream(_path, FileMode.Create))
                {
                    var buffer = ba.ToBuffer();
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Flush();
                    stream.Close();
                }

            }
        }
        void write_data(ValuePool<string> stringPool, ByteArray to)
        {
            // The body begins with a header: the marker characters, encoding version 2 (the same
            // value handed to assets as encodeVer) and the database version code.
            to.WriteChars("ver");
            to.WriteInt(2);
            to.WriteLong(_db.versionCode);
            var writer = new AssetWriteContext()
            {
                encodeVer = 2,
                stringPool = stringPool,
                ba = to
            };
            foreach (var sheet in _db)
            {
                foreach (var asset in sheet)
                {
                    asset.WriteBytes(writer);
                }
            }
        }

        static void write_string(ValuePool<string> stringPool, ByteArray ba)
        {
            // Strings are written in pool index order, so the i-th string in the block is pool
            // entry i.
            for (int i = 0, imax = stringPool.Count; i < imax; i++)
            {
                ba.WriteString(stringPool[i]);
            }
        }
    }
}

/*
 * Represents one saved file: an account, a record under an account, or a scene under a record,
 * together with the version counters and disposed flag kept in the record database. WriteFile
 * encodes a payload, writes it and raises localVer, and ReadFile reverses the encoding. Upload
 * streams the encoded file into an upload request. WriteIndexer and Decode store ids, versions and
 * the flag in the database index. Assert makes the disposed flag match the disk and deletes
 * entries whose parent is gone, while Delete cascades from an account to its records and from a
 * record to its scenes.
 */
using System;
using UnityEngine;
using System.IO;
using System.IO.Compression;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.fileTools;

namespace pure.record
{
    abstract class RecordVO
    {
        /// <summary>
        /// Guards file access and the disposed flag. Monitor locks are re-entrant, so assert_file
        /// can call DeleteFile while it already holds the lock.
        /// </summary>
        private readonly object _locker=new object();
        public long id { get;  set;}
        public int localVer { get;  set;}
        public int serverVer { get;  set; }
        public bool disposed { get; set; }
        /// <summary>
        /// Resolved through RecordManager on every access rather than stored.
        /// </summary>
        protected RecordDB dbase{get { return RecordManager.dbase; }}
        protected void DeleteFile()
        {
            lock (_locker)
            {
                if (System.IO.File.Exists(fileURI))
                {
                    System.IO.File.Delete(fileURI);
                }
                disposed = true;
            }
        }
        /// <summary>
        /// Carries the three ids. Each subclass fills and reads only the fields it uses and leaves
        /// the rest 0.
        /// </summary>
        internal struct Info
        {
            internal long account;
            internal long rec;
            internal long scene;
        }
        /// <summary>
        /// Adds one random byte, from 0 to 254, to every byte of data in place, so the caller's
        /// array is changed. Byte arithmetic wraps: 250 plus 10 becomes 4. The result is a
        /// compressed block holding protoVer, that byte, the length and the shifted bytes.
        /// </summary>
        static private byte[] serialize_buf(byte[] data,int protoVer)
        {
            var xor = (byte)UnityEngine.Random.Range(0, 255);
            for (int i = 0; i < data.Length; i++)
            {
                data[i]+=xor;
            }
            using (var encode = new ByteArray())
            {
                encode.WriteInt(protoVer);
                encode.WriteByte(xor);
                encode.WriteInt(data.Length);
                encode.WriteBytes(data,0);   
                encode.Compress();
                return encode.ToBuffer();
            }
        }
        /// <summary>
        /// Reverses serialize_buf. It unzips, reads the version, the byte and the length, then
        /// subtracts the byte from each data byte, so 4 minus 10 wraps back to 250. The field order
        /// must stay identical to serialize_buf.
        /// </summary>
        static private byte[] deserilize_buf( byte[] data,out int protoVer)
        {
            data = ByteArrayTools.UnZip(data);
            var decode=new ByteReader(data);
            protoVer=decode.ReadInt();
            var key = decode.ReadByte();
            data = decode.ReadBytes(decode.ReadInt());
            for (int i = 0; i < data.Length; i++)
            {
                data[i]-=key;
            }
            return data;
        }
        /// <summary>
        /// Creates an empty entry of the given type; its ids are filled later by SetInfo or Decode.
        /// Any other RecType throws.
        /// </summary>
        static internal RecordVO Instantiate(RecType rt)
        {
            switch (rt)
            {
                case RecType.Account: return new RecVO_Account();
                case RecType.Record: return new RecVO_Record();
                case RecType.Scene: return new RecVO_Scene();
                default: throw new ArgumentOutOfRangeException("rt", rt, null);
            }
        }
        static internal RecordVO Instantiate(RecType rt, Info info)
        {
            var vo = Instantiate(rt);
            vo.SetInfo(info);
            return vo;
        }
        /// <summary>
        /// Shared empty result that ReadFile returns when the file cannot be read.
        /// </summary>
        static internal readonly byte[] ZERO=new byte[0];

        /// <summary>
        /// Writes a short type tag, then a nested block of the three ids, both versions and the
        /// disposed flag. Decode reads only the nested block, not the tag, so the field order here
        /// and there must match.
        /// </summary>
        public void WriteIndexer(ByteArray write)
        {
             write.WriteShort((short)type);
             using (var bs=new ByteArray())
             {
                 Info info;GetInfo(out info);
                 bs.WriteLong(info.account);
                 bs.WriteLong(info.rec);
                 bs.WriteLong(info.scene);
                 bs.WriteInt(localVer);
                 bs.WriteInt(serverVer);
                 bs.WriteBool(disposed);
                 write.WriteByteArray(bs);
             }
        }
        public void Decode(IByteReader reader)
        {
            var child = reader.ReadChild();
            Info info=new Info(){account = child.ReadLong(),rec = child.ReadLong(),scene =child.ReadLong()};
            SetInfo(info);
            localVer = child.ReadInt();
            serverVer = child.ReadInt();
            disposed = child.ReadBool();
        }

        /// <summary>
        /// Writes this entry's body block: a type byte (a short in WriteIndexer) and three ids,
        /// then an int length and the file's stored bytes, still encoded. A disposed entry gets a
        /// length of 0 instead. The lock keeps WriteFile and DeleteFile from changing the file
        /// while it is copied.
        /// </summary>
        internal unsafe void Upload(Stream stream)
        {
            lock (_locker)
            {
                var buff=new byte[4096];
                var file = fileURI;
                fixed (byte* b = buff)
                {
                    UnsafeByteWriter w=new UnsafeByteWriter(b,4096);
                    Info info;GetInfo(out info);
                    w.WriteByte((byte)type);
                    w.WriteLong(info.account);
                    w.WriteLong(info.rec);
                    w.WriteLong(info.scene);
                    stream.Write(buff, 0, w.Length);
                }
                // Brings disposed in line with the disk first, so a missing file is sent as a
                // zero-length block instead of failing to open.
                assert_file();
                if(disposed)
                    fixed (byte* b = buff)
                    {
                        UnsafeByteWriter w=new UnsafeByteWriter(b,4096);
                        w.WriteInt(0);
                        stream.Write(buff, 0, w.Length);
                    }
                else
                    using (FileStream inStream=new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        fixed (byte* b = buff)
                        {
                            UnsafeByteWriter w=new UnsafeByteWriter(b,4096);
                            w.WriteInt((int)inStream.Length);
                            stream.Write(buff, 0, w.Length);
                        }
                        // Copies in chunks of up to 4096 bytes until Read returns 0.
                        int readlength = 0;
                        while ((readlength = inStream.Read(buff, 0, 4096)) != 0)
                        {
                            stream.Write(buff, 0, readlength);
                        }
                    }
            }
        }

        /// <summary>
        /// Each write adds one to localVer, so a file written twice since the last upload has
        /// localVer two above serverVer until RecTask_Upload copies it across. The write also
        /// clears disposed and marks the database dirty.
        /// </summary>
        internal void WriteFile(byte[] buf, int protoVer)
        {
            lock(_locker)
            {
                var file  = fileURI;
                var data = serialize_buf(buf, protoVer);
                FileTools.WriteFile(file, data);
                localVer++;
                disposed = false;
                dbase.MarkDirty();
            }
        }

        /// <summary>
        /// On a successful read, returns the decoded payload and the protoVer it was written with.
        /// If FileTools.ReadFile fails, it marks the entry disposed, sets ver to -1 and returns the
        /// shared empty array.
        /// </summary>
        internal byte[] ReadFile(out int ver)
        {
            lock (_locker)
            {
                byte[] data;
                if (FileTools.ReadFile(fileURI, out data))
                {
                    data = deserilize_buf(data, out ver);
                    return data;
                }
                disposed = true;
                ver = -1;
                return ZERO;
            }
        }

        protected abstract void SetInfo(Info info);
        protected abstract void GetInfo(out Info info);
        public abstract void Delete();
        public abstract string fileURI { get; }
        /// <summary>
        /// A disposed entry has its file removed, and an entry whose file is gone becomes disposed.
        /// After this call, the flag and the disk agree.
        /// </summary>
        private void assert_file()
        {
            lock (_locker)
            {
                if (disposed)
                {
                    DeleteFile();
                }
                if (!disposed&&!File.Exists(fileURI))
                {
                    disposed = true;
                }
            }
        }
        protected virtual void AssertSelf()
        {
            
        }
        /// <summary>
        /// Checks this entry's own file first, then runs the subclass's parent check, which may
        /// delete the entry.
        /// </summary>
        public void Assert()
        {
           assert_file();
           AssertSelf();
        }
        public abstract RecType type { get; }
    }

    class RecVO_Account : RecordVO
    {
        public override RecType type
        {
            get { return RecType.Account; }
        }
        /// <summary>
        /// Cached on first use, so id must be set before fileURI is read. The id is written in hex:
        /// 255 gives FF/account.bin under persistentSavePath.
        /// </summary>
        private string _file;
        private void delete_records(RecVO_Record r)
        {
            if (r.accountId == id)
            {
                r.Delete();
            }
        }
        protected override void SetInfo(Info info)
        {
            id = info.account;
        }
        /// <summary>
        /// Removes the whole hex-named account folder, which also holds the record and scene files
        /// because their paths sit under it. It then calls Delete on every record of this account,
        /// and each of those removes its scenes. account.bin is removed with the folder rather than
        /// by DeleteFile.
        /// </summary>
        public override void Delete()
        {
            this.disposed = true;
            var dir = string.Format("{0}{1:X}",FileTools.persistentSavePath,id);
            if(Directory.Exists(dir))Directory.Delete(dir, true);
            dbase.GetSheet(RecType.Record).ForEach<RecVO_Record>(delete_records);
        }

        protected override void GetInfo(out Info info)
        {
            info=new Info(){account = id};
        }

        public override string fileURI
        {
            get { return _file??(_file= string.Format("{0}{1:X}/account.bin",FileTools.persistentSavePath,id)); }
        }
    }

    class RecVO_Record : RecordVO
    {
        internal  long accountId { get; set; }
        public override RecType type
        {
            get { return RecType.Record; }
        }
        private string _file;
        public override string fileURI
        {
            get
            {
                // Account 255 and record 16 give FF/10.bin. The path is cached like the account
                // path, so the ids must be set first.
                return _file??(_file = string.Format("{0}{1:X}/{2:X}.bin",FileTools.persistentSavePath,accountId,id));
            }
        }
        protected override void SetInfo(Info info)
        {
            accountId = info.account;
            id = info.rec;
        }
        private void delete_scenes(RecVO_Scene scene)
        {
            if (scene.accountId == accountId && scene.recordId == id)
            {
                scene.Delete();
            }
        }
        /// <summary>
        /// Deletes its own file, then every scene whose account and record ids both match.
        /// </summary>
        public override void Delete()
        {
            DeleteFile();
            dbase.GetSheet(RecType.Scene).ForEach<RecVO_Scene>(delete_scenes);
        }

        protected override void GetInfo(out Info info)
        {
            info=new Info(){account=accountId,rec = id};
        }
        /// <summary>
        /// Logs and returns false when the record belongs to another account.
        /// </summary>
        public bool Assert(long account)
        {
            if (account != accountId)
            {
                GlobalLogger.Error(string.Format("Rec[{0:X}.accountId {1:X}!= {2:X}]",id,accountId,account));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes this record when its account entry is missing or disposed.
        /// </summary>
        protected override void AssertSelf()
        {
            var face = dbase.SelectOne<RecVO_Account>(RecType.Account,accountId);
            if (face != null && !face.disposed)
            {
                return;
            }
            Delete();
        }

        /// <summary>
        /// Duplicates this record's decoded payload and protoVer into record rhs of the same
        /// account. If this file cannot be read, the copy gets an empty payload and version -1.
        /// </summary>
        public void CopyTo(long rhs)
        {
            int ver;
            var buf = ReadFile(out ver);
            RecordManager.WriteRecord(accountId, rhs, buf, ver);
        }
    }

    class RecVO_Scene:RecordVO
    {
        internal long accountId { get; set; }
        internal long recordId { get; set; }
        public override RecType type
        {
            get { return RecType.Scene; }
        }
        private string _file;
        public override string fileURI
        {
            get
            {
                // Account 255, record 16 and scene 1 give FF/10_1.bin.
                return _file??(_file = string.Format("{0}{1:X}/{2:X}_{3:X}.bin",FileTools.persistentSavePath,accountId,recordId,id));
            }
        }

        protected override void SetInfo(Info info)
        {
            accountId = info.account;
            recordId = info.rec;
            id = info.scene;
        }

        public override void Delete()
        {
            DeleteFile();
        }

        protected override void GetInfo(out Info info)
        {
            info=new Info(){account=accountId,rec=recordId,scene=id};
        }
        /// <summary>
        /// Looks up the parent record by recordId alone and deletes this scene when that record is
        /// missing or disposed.
        /// </summary>
        protected override void AssertSelf()
        {
            var rec=dbase.SelectOne<RecVO_Record>(RecType.Record,recordId);
            if (rec != null &&!rec.disposed)
            {
                return;
            }
            Delete();
        }
        /// <summary>
        /// Mismatches are only logged; the result is true in every case.
        /// </summary>
        public bool Assert(long acc,long rec)
        {
            if (accountId != acc)
            {
                GlobalLogger.Error(string.Format("Scene[{0:X}.accountId {1:X}!= {2:X}]",id,accountId,acc));
            }
            if (recordId != rec)
            {
                GlobalLogger.Error(string.Format("Scene[{0:X}.recordId {1:X}!= {2:X}]",id,recordId,rec));
            }
            return true;
        }
    }
}

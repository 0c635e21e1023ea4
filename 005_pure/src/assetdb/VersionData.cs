/*
 * Holds the game and SDK versions as two 64-bit values, which fill the 16-byte version buffer.
 * Each value splits into bits 63-48, bits 47-32 and the low 32 bits. VesionCache pairs a version
 * with the asset database decoded for one storage location. VersionGroup keeps one cache per
 * location, indexed by the integer value of AssetStorge, and offers Lua-facing getters for the
 * version and flag values.
 */
using UnityEngine;
using XLua;
using pure.assetdb;
using pure.lua;
using pure.refactor.serialize;

namespace pure.assetdb
{
	[LuaCallCSharp]
	[LuaNameSpace]
    public struct VersionData:IByteReadable
	{
        public const string FILE = "version.ver";
        public long version { get; private set; }
        public long sdkVer { get; private set; }

        /// <summary>
        /// Reads version and then sdkVer from the first 16 bytes, the same layout ToBuffer writes.
        /// </summary>
        [BlackListAttribute]
        public void Read(byte[] buf)
		{
		    unsafe
		    {
		        fixed(byte* ptr = buf)
		        {
                    UnsafeByteReader reader =new UnsafeByteReader(ptr,0,buf.Length);
		            version = reader.ReadLong();
                    sdkVer = reader.ReadLong();
		        }
		    }
        }

        [BlackListAttribute]
        public byte[] ToBuffer()
        {
            var buf = new byte[16];
            unsafe
            {
                fixed (byte* ptr = buf)
                {
                    UnsafeByteWriter writer = new UnsafeByteWriter(ptr, buf.Length);
                    writer.WriteLong(version);
                    writer.WriteLong(sdkVer);
                }
            }
            return buf;
        }

        [BlackListAttribute]
       public short major
		{
			get
			{
				// Example: version 0x0001_0002_0000_0003 gives major 1, minor 2 and point 3.
				return (short)((version >> (16 * 3)) & 0xffff);
			}
		}

        [BlackListAttribute]
        public short minor
        {
            get
            {
                return (short)((version >> (16 * 2)) & 0xffff);
            }
        }

        [BlackListAttribute]
        public int point
        {
            get
            {
                // point takes the whole low 32 bits, so it does not overlap minor.
                return (int)(version & 0xffffffff);
            }
        }

        [BlackListAttribute]
        public short sdkMajor
        {
            get
            {
                return (short)((sdkVer >> (16 * 3)) & 0xffff);
            }
        }

        [BlackListAttribute]
        public short sdkMinor
        {
            get
            {
                return (short)((sdkVer >> (16 * 2)) & 0xffff);
            }
        }

        [BlackListAttribute]
        public int sdkPoint
        {
            get
            {
                return (int)(sdkVer & 0xffffffff);
            }
        }

        /// <summary>
        /// Each part is cast to ushort before printing, so a major of -1 shows as 65535 and only
        /// the low 16 bits of point appear.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", (ushort)major, (ushort)minor, (ushort)point);
        }

        public string sdkName
        {
            get { return string.Format("{0}.{1}.{2}", (ushort) sdkMajor, (ushort) sdkMinor, (ushort) sdkPoint); }
        }

        public int minimumSdk
        {
            // The upper 32 bits of sdkVer, that is sdkMajor and sdkMinor together; for example
            // sdkMajor 1 and sdkMinor 2 give 65538.
            get { return (int)(sdkVer >> 32); }
        }
    }

    [BlackListAttribute]
    public class VesionCache
    {
        public AssetDB      db;
        public VersionData  ver;

        /// <summary>
        /// Always replaces db with a fresh database, which stays empty when the bytes are null.
        /// Otherwise the FileNameToPath cache is cleared before decoding. The cached version is
        /// then applied, and SetVersion's return value is what the caller gets.
        /// </summary>
        public AssetDB ReadDB(byte[] b, bool deflated)
        {
            db = new AssetDB();
            if (b != null)
            {
                utils.fileTools.FileNameToPath.Clear();
				new AssetDecoder(db).Decode(b, deflated);
            }
            return db.SetVersion(ver);
        }
    }

	[LuaCallCSharp]
	[LuaNameSpace]
    public static class VersionGroup
    {
        /// <summary>
        /// One cache per storage location; GetCache and GetVersion index this array by casting
        /// AssetStorge to int, so only 0 to 2 are valid and other values throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly VesionCache[] caches = new[]
        {
            new VesionCache(),
            new VesionCache(),
            new VesionCache(),
        };

        [BlackListAttribute]
        public static VersionHigher higher = VersionHigher.None;
        [BlackListAttribute]
        public static DirtyAsset dirty = DirtyAsset.None;

        [LuaNameSpace]
        public static VersionData GetVersion(int location)
        {
            return caches[location].ver;
        }
        [LuaNameSpace]
		public static int GetHighElement()
		{
            return (int)higher;
		}

        [LuaNameSpace]
		public static int GetDirtyElement()
		{
			return (int)dirty;
		}

        [BlackListAttribute]
        public static VersionData GetVersion(AssetStorge location)
        {
            return GetVersion((int)location);
        }

        [BlackListAttribute]public static int   miniumnSdk;

        [BlackListAttribute]
        public static  VesionCache  GetCache(AssetStorge location)
        {
            return caches[(int) location];
        }
    }
}

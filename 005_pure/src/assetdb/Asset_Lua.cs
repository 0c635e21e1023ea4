/*
 * Data asset holding an index of Lua modules packed into one file, and loading a module's chunk
 * into a Lua state on demand. ParseBytes reads an int mask, then a length-prefixed index block
 * holding the pack file name and one record per module. Each record gives a key (the hash of the
 * module name), an offset, a stored size and a full size. LoadLua finds the record, reads the
 * block through the native file tools in Decompress and Exor mode with the mask, and compiles the
 * chunk with xlua.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.cpp;
using pure.refactor.serialize;
using XLua.LuaDLL;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Lua : DataAsset
    {
        public static string metaFile
        {
            // The meta file name depends on whether the operating system is 64-bit.
            get { return Environment.Is64BitOperatingSystem ? "meta64.bytes" : "meta32.bytes"; }
        }

        private string _packfile;
        private int _mask;
        private readonly Dictionary<int, file_page> _cache = new Dictionary<int, file_page>();

        protected override void ParseBytes(byte[] bytes)
        {
            // Clearing first makes a reparse replace the index; a key repeated within one index
            // would make Dictionary.Add throw.
            _cache.Clear();
            using (var ba = new ByteArray(bytes))
            {
                _mask = ba.ReadInt();
                var index = ba.ReadInt();
                using (var indexBa = new ByteArray(ba.ReadBytes(index)))
                {
                    _packfile = indexBa.ReadString();
                    // Records are read until the index block is used up; each record is four ints,
                    // 16 bytes.
                    while (indexBa.byteAvailable > 0)
                    {
                        var key = indexBa.ReadInt();
                        var offset = indexBa.ReadInt();
                        var size = indexBa.ReadInt();
                        var fullSize = indexBa.ReadInt();
                        _cache.Add(key, new file_page(offset, size, fullSize));
                    }
                }
            }
        }

        private struct file_page
        {
            internal int offset;
            internal int size;
            internal int fullSize;

            internal file_page(int o, int s, int f)
            {
                offset = o;
                size = s;
                fullSize = f;
            }
        }

        unsafe private int read_lua(IntPtr L, string key, file_page page, byte* buf)
        {
            var pageInfo = new CppFileTools.PageInfo()
            {
                size = page.size,
                offset = page.offset,
                mode = CppFileReadMode.Decompress | CppFileReadMode.Exor,
                mask = _mask,
            };
            var root = GetRootDirectory(storge);
            // The StreamingAssets read result is not checked. For other storage, -1 means the page
            // lies outside the file and 0 means the file does not exist.
            if (storge == AssetStorge.StreamingAssets)
            {
                CppFileTools.ReadAssetBlock(root, _packfile, pageInfo, buf);

            }
            else
            {
                var ret = CppFileTools.ReadFileBlock(root, _packfile, pageInfo, buf);
                if (ret == -1)
                {
                    var path = root + "/" + _packfile;
                    throw new Exception(string.Format("{0} -- read [{1}] fail! file: {2} out of range, page: {3}", name, key, path, pageInfo));
                }
                if (ret == 0)
                {
                    var path = root + "/" + _packfile;
                    throw new Exception(string.Format("{0} -- read [{1}] fail! file: {2} not exist, page: {3}", name, key, path, pageInfo));
                }
            }
            // The chunk name "@" plus the key makes Lua report errors against the module name. A
            // nonzero result means compilation failed, and the error is raised in the Lua state.
            if (Lua.xluaL_loadbuffer(L, buf, page.fullSize, "@" + key) != 0)
            {
                return Lua.luaL_error(L, string.Format("error loading module [{0}] from UnSafeReader {1}", Lua.lua_tostring(L, 1), Lua.lua_tostring(L, -1)));
            }
            // 1 tells the caller one value, the compiled chunk, was pushed.
            return 1;
        }

        /// <summary>
        /// The key a module is filed under in the index: the string hash of the name as require
        /// gets it (e.g. "Main").
        /// </summary>
        public static int KeyOf(string module)
        {
            return pure.utils.mathTools.GUID.GetHashCode(module);
        }

        /// <summary>
        /// Pushes the chunk of the module and returns 1; 0 when the index has no such module.
        /// </summary>
        public unsafe int LoadLua(IntPtr L, string name)
        {
            file_page page;
            if (!_cache.TryGetValue(KeyOf(name), out page))
                return 0;
            // The buffer takes the larger of the stored and full sizes so it fits either one, and
            // fixed pins it for the native read.
            var buf = new byte[Math.Max(page.fullSize, page.size)];
            fixed (byte* p = buf)
            {
                return read_lua(L, name, page, p);
            }
        }

        public override AssetType type { get { return AssetType.Lua; } }
    }
}

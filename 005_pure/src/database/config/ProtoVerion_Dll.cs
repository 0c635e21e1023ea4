/*
 * Holds protocol version settings and reads the matching byte files through AssetDB. The
 * unversioned file and the per-version files sit under config/ and are loaded on demand. Init
 * hands this object to a Lua script's init function, and Clear resets the version numbers and the
 * history.
 */
using System;
using pure.assetdb;
using pure.lua;
using pure.refactor.attributes;
using pure.utils.fileTools;
using UnityEngine;
using UnityEngine.Serialization;
using XLua;

namespace pure.database.config
{
    public abstract class ProtoVerion_Dll : ScriptableObject
    {
        public const string UN_VER_FILE = "proto_unversion.bytes";
        public string lua = "protov";
        public int version;
        public int defaultVer;
        public bool single;
        public Proto[] files = new Proto[0];
        public History[] history = new History[0];

        public byte[] ReadNoneVersionFile()
        {
            return read_assetdb(UN_VER_FILE);
        }

        public byte[] ReadVersionFile(int ver)
        {
            // Version 3, for example, reads "config/proto_ver_3.bytes".
            var file = "proto_ver_" + ver + ".bytes";
            return read_assetdb(file);
        }

        private static byte[] read_assetdb(string file)
        {
            file = $"config/{file}";
            var assetConfig = AssetDB.instance.SelectOne<Asset_Buffer>(AssetType.Buffer, file);
            // The buffer asset is read only when it is not already available, so repeated calls
            // reuse the loaded bytes.
            if (!assetConfig.available)
                assetConfig.Read();
            return assetConfig.buffer;
        }

        [BlackList]
        public void Init()
        {
            // The script is looked up by the file-name part of the lua field, and its global init
            // function is called with this object.
            LuaManager.TryGet(lua.GetFileName(), out var L);
            L.Get<LuaFunction>("init").Action(this);
        }

        [BlackList]
        public void Clear()
        {
            history = new History[0];
            version = 0;
            defaultVer = 0;
        }

        [Serializable]
        [LuaCallCSharp]
        public class History
        {
            public string sourceMD5;
            public int version;
            public int size;
        }

        [Serializable]
        public class Proto
        {
            [FormerlySerializedAs("check")] public bool store;
            [Asset("proto")] public string file;
        }
    }
}

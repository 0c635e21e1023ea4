/*
 * Holds the fixed file paths of the version cache and reads and writes version and bundle data
 * there. Every path sits under the persistent cache root, which is computed once with its trailing
 * slash removed. Per-version data lives in a folder named major_minor_point. ReadAotVersion
 * derives aotVersion from whichever version file exists. The Read and Write helpers move
 * VersionData and AssetDB between memory and the current version and bundle files.
 */
using System.IO;

using pure.utils;
using pure.utils.json;
using pure.utils.fileTools;
using pure.assetdb;

namespace game.entry {
    public static class VerFile {
        static string root_dir {
            get {
                var root = FileTools.persistentCachePath;
                // Removes one trailing slash so the paths below don't contain a double slash. For
                // example, "a/b/" becomes "a/b".
                if(root.EndsWith("/")) { root = root.Substring(0, root.Length - 1); }
                return root;
            }
        }
        /// <summary>
        /// Computed once, when the class is initialised. Later changes to persistentCachePath are
        /// not seen.
        /// </summary>
        public static readonly string cacheRoot = root_dir;
        public static readonly string V0AsmVersionFile = $"{cacheRoot}/hot_assembly_version.ver";
        public static readonly string V0AsmRecordFile = $"{cacheRoot}/hot_assembly_record.ver";
        public static readonly string currentVersionFile = $"{cacheRoot}/version.ver";
        public static readonly string currentBundleFile = $"{cacheRoot}/bundle.ver";
        public static readonly string aotVersionFile = $"{cacheRoot}/aot_version.ver";
        public static readonly string V1AsmVersionFile = $"{cacheRoot}/hotfix_rec.json";
        public static readonly string V2AsmVersionFile = $"{cacheRoot}/assembly_record.ver";

        public static int aotVersion;
        public static VersionData current;

        /// <summary>
        /// If the aot file exists, its JSON "version" is used, raised to at least 2 (a stored 1
        /// becomes 2). Otherwise, if the V1 record exists, the version is 1. If neither file
        /// exists, aotVersion is left as it was.
        /// </summary>
        public static void ReadAotVersion() {
            if(File.Exists(aotVersionFile)) {
                var body = File.ReadAllText(aotVersionFile);
                JsonNode jo = Json.Parse(body);
                aotVersion = (int)jo["version"];
                aotVersion = UnityEngine.Mathf.Max(2, aotVersion);
            } else if(File.Exists(V1AsmVersionFile)) {
                aotVersion = 1;
            }
        }
        internal static string GetCacheRoot(this VersionData vd) {
            return cacheRoot + "/" + GetName(vd);
        }
        /// <summary>
        /// For example, major 1, minor 4 and point 7 give "1_4_7", and GetCacheRoot returns
        /// cacheRoot + "/1_4_7".
        /// </summary>
        internal static string GetName(this VersionData vd) {
            return $"{vd.major}_{vd.minor}_{vd.point}";
        }
        /// <summary>
        /// Reads the bundle.ver inside the version's own folder. Returns null when the file can't
        /// be read, otherwise a new AssetDB decoded from its bytes.
        /// </summary>
        internal static AssetDB ReadDB(this VersionData vd) {
            var name = GetName(vd);
            var file = $"{cacheRoot}/{name}/bundle.ver";
            if(!FileTools.ReadFile(file, out var buf)) {
                return null;
            }
            var db = new AssetDB();
            new AssetDecoder(db).Decode(buf);
            return db;
        }
        /// <summary>
        /// Returns false and a default vd when the current version file can't be read.
        /// </summary>
        internal static bool Read(out VersionData vd) {
            vd = default;
            if(FileTools.ReadFile(currentVersionFile, out var buf)) {
                vd.Read(buf);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes `val` twice into a 16-byte buffer and lets VersionData.Read parse it. Callers use
        /// the returned value.
        /// </summary>
        internal static unsafe VersionData Read(this VersionData vd, long val) {
            var buf = new byte[16];
            fixed(byte* bp = buf) {
                var bw = new pure.refactor.serialize.UnsafeByteWriter(bp, buf.Length);
                bw.WriteLong(val);
                bw.WriteLong(val);
            }
            vd.Read(buf);
            return vd;
        }
        public static void Write(this VersionData vd) {
            // Writes to currentVersionFile through CompatibleTools, the same as
            // WriteCurrentVersion.
            compatible.CompatibleTools.WriteBuffer(currentVersionFile, vd.ToBuffer());
        }
        public static void WriteCurrentVersion(VersionData vd) {
            compatible.CompatibleTools.WriteBuffer(currentVersionFile, vd.ToBuffer());
        }
        /// <summary>
        /// A null database is ignored. Otherwise it is written to the root bundle.ver, not to a
        /// per-version folder.
        /// </summary>
        public static void Write(this AssetDB db) {
            if(db == null) {
                return;
            }
            var path = currentBundleFile;
            var wr = new AssetDBWriter(path, db);
            wr.Write();
        }
    }
}

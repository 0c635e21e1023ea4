/*
 * Video entry in the asset database that maps a resource path to a playable local file. URL passes
 * web addresses and empty input through unchanged. Otherwise it looks the video up by its
 * lowercased path under Assets/Res and asks the entry for a play path. GetPlayUrl copies a
 * StreamingAssets video to the persistent cache on first use, returns the cached copy, and
 * remembers the result.
 */
using System;
using System.IO;
using pure.refactor.serialize;
using pure.utils.fileTools;
using pure.utils.mathTools;
using pure.cpp;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Video : Asset, IFileAsset
    {
        public static string URL(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return file;
            }
            if (file.StartsWith("http:") || file.StartsWith("https:"))
            {
                return file;
            }
            // Example: "Assets/Res/Video/Intro.mp4" becomes the lookup key "video/intro.mp4".
            var filename = file.Replace("Assets/Res/", "").ToLower();
            var db = AssetDB.instance;
            var asset = db.Sheet(AssetType.Video).SelectOne<Asset_Video>(filename);
            if (asset == null)
            {
                // An unknown video throws instead of returning an empty address.
                throw new Exception(string.Format("{0} lost", file));
            }
            return asset.GetPlayUrl();
        }
        public override AssetType type { get { return AssetType.Video; } }
        public override bool available
        {
            get { return true; }
        }
        

        public long version { get; set; }
        public long fileSize { get; set; }
        public AssetStorge storge { get; set; }
        public HashCode hashCode { get; set; }

        public string filePath
        {
            get { return file; }
        }
        public string fullUrl
        {
            get
            {
                // Persist storage maps to the persistent cache URL; every other storage kind maps
                // to StreamingAssets.
                if (storge == AssetStorge.Persist)
                {
                    return FileTools.wwwPersistentCachePath + file;
                }
                return FileTools.wwwStreamingAssetsPath + file;
            }
        }

        private string _playuri;

        public string GetPlayUrl()
        {
            // Only a non-empty result is remembered, so a failed copy is tried again on the next
            // call.
            if (!string.IsNullOrEmpty(_playuri))
            {
                return _playuri;
            }
            var from = FileTools.streamAssetAssetsPath;
            var to = FileTools.persistentCachePath;
            // For storage other than StreamingAssets, the cache path is returned without checking
            // that the file exists.
            if (storge != AssetStorge.StreamingAssets)
            {
                _playuri = to + file;
                return _playuri;
            }
            var outFile = to + file;
            // An existing copy is reused without comparing it against version or hashCode.
            if (File.Exists(outFile))
            {
                _playuri = outFile;
                return _playuri;
            }
            if (CppFileTools.CopyStreamToPersistent(from, to, file))
            {
                _playuri = outFile;
                return _playuri;
            }
            // When the copy fails, the result is an empty string rather than an exception.
            return string.Empty;
        }

        /// <summary>
        /// Reads the fields in the same order WriteBytes writes them after its leading type int.
        /// </summary>
        public override void ReadBytes(AssetReadContext ctx)
        {
            version = ctx.ba.ReadLong();
            hashCode = ctx.ba.ReadHash();
            fileSize = ctx.ba.ReadLong();
            storge = (AssetStorge)ctx.ba.ReadInt();
            file = ByteArrayTools.ReadString(ctx.ba, ctx.stringPool);
        }

        public override void WriteBytes(AssetWriteContext ctx)
        {
            using (var ba = new ByteArray())
            {
                ba.WriteInt((int)type);
                ba.WriteLong(version);
                ba.WriteHash(hashCode);
                ba.WriteLong(fileSize);
                ba.WriteInt((int)storge);
                ByteArrayTools.WriteString(ba, file, ctx.stringPool);
                ctx.ba.WriteByteArray(ba);
            }
        }

    }
}

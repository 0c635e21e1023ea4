/*
 * Describes an asset stored inside a bundle by its file, bundle name and guid. It finds its bundle
 * record through the owning database and caches it. Subclass loaders use it to gather related
 * bundles and to reach the native bundle.
 */
using System.Collections.Generic;
using pure.utils.fileTools;
using pure.refactor.serialize;
using pure.utils.mathTools;
using UnityEngine;

namespace pure.assetdb
{
    public abstract class AddressAsset:Asset
    {
        public string       bundleName;
        public HashCode     guid;

        private Asset_Bundle    _bundle;
        public Asset_Bundle     GetBundleData()
        {
            if (_bundle != null)
                return _bundle;
            // A null lookup is stored too, but the check above only returns non-null values, so a
            // missing bundle is queried again on the next call.
            return _bundle = db.SelectOne<Asset_Bundle>(AssetType.Bundle, bundleName);
        }

        protected AssetBundle    GetNativeBundle()
        {
            return GetBundleData()?.nativeBundle;
        }

        /// <summary>
        /// With no bundle record the collection is left untouched; otherwise filling it is up to
        /// the bundle record.
        /// </summary>
        public  void    FindRelativeBundleData(ICollection<Asset_Bundle>    to)
        {
            var bundle = GetBundleData();
            bundle?.FindRelatedBundleData(to);
        }


        /// <summary>
        /// Starts at the file string, so the type tag that WriteBytes puts first is consumed before
        /// this is called.
        /// </summary>
        public sealed override void ReadBytes(AssetReadContext ctx)
        {
            file = ctx.ba.ReadString(ctx.stringPool);
            bundleName = ctx.ba.ReadString(ctx.stringPool);
            guid = ctx.ba.ReadHash();
        }

        public sealed override void WriteBytes(AssetWriteContext ctx)
        {
            using (ByteArray ba = new ByteArray())
            {
                ba.WriteInt((int)type);
                ba.WriteString(file,ctx.stringPool);
                ba.WriteString(bundleName, ctx.stringPool);
                ba.WriteHash(guid);
                ctx.ba.WriteByteArray(ba);
            }
        }

        internal override bool GetGuid(out HashCode c)
        {
            c = guid;
            return true;
        }
    }

}

/*
 * Request for an AssetBundle that is filled either from a finished web download or from a bundle
 * handed over directly.
 */
namespace pure.net.http
{
    using UnityEngine;
    using pure.assetdb;
	using pure.net.ab;

	public class Req_AssetBundle : RequestWWW<AssetBundle>
    {
	    public static LoaderCallback loaderRetriever;
		public Asset_Bundle source;

		public override void Complete(UnityEngine.Networking.UnityWebRequest www)
		{
			// Extracts the bundle from the finished web request before that request is disposed.
			asset = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(www);
			OnComplete();
		}

		public void CompleteHandler(UnityEngine.AssetBundle bundle)
		{
			asset = bundle;
			OnComplete();
		}

		/// <summary>
		/// A registered loaderRetriever takes precedence; otherwise Read mode loads local files
		/// through BundleLoader, and any other mode downloads through WWWAssetBundleLoader.
		/// </summary>
		public override ILoadRunner CreateRunner()
		{
			if(loaderRetriever != null)
			{
				return loaderRetriever(this);
			}
			if(mode == LoadMode.Read)
			{
				return new BundleLoader(this);
			}
			return new WWWAssetBundleLoader(this);
		}

		public delegate ILoadRunner LoaderCallback(Req_AssetBundle req);
    }
}

/*
 * Loads AOT assembly metadata into HybridCLR in SuperSet mode so hotfix code can run generic
 * methods from those assemblies. LoadMeta picks one of two lookup schemes by VerFile.aotVersion;
 * both map each name in metadatas to a path under asm/metadata, read its bytes from streaming
 * assets or the persistent cache, and pass them to load_metadata. A missing asset or failed read
 * throws and stops the loop, while a HybridCLR load error is only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HybridCLR;
using game.entry;
using pure.assetdb;
using pure.cpp;
using pure.utils.fileTools;
using pure.utils.json;
using pure.utils.mathTools;
using UnityEngine;
using HashCode = pure.utils.mathTools.HashCode;

namespace main
{
	public static class HotfixAOTMeta
	{
		/// <summary>
		/// 为了Hybridclr执行AOT泛型方法。
		/// </summary>
		private static readonly string[] metadatas = new[]
		{
			"System.Core.dll",
			"UnityEngine.AndroidJNIModule.dll",
			"UnityEngine.AssetBundleModule.dll",
			"UnityEngine.CoreModule.dll",
			"xlua.dll",
			"mscorlib.dll",
			"pure.dll",
		};

		private static string get_meta_name(string n)
		{
			// For example "xlua.dll" becomes "asm/metadata/xlua.bytes"; a name without .dll keeps
			// its full text.
			if (n.EndsWith(".dll"))
				n = n.Substring(0, n.Length - 4);
			return "asm/metadata/" + n + ".bytes";
		}

		private static void load_metadata(byte[] buffer, string meta)
		{
			LoadImageErrorCode err = RuntimeApi.LoadMetadataForAOTAssembly(buffer, HomologousImageMode.SuperSet);
			if (err != LoadImageErrorCode.OK)
				UnityEngine.Debug.LogError($"load meta {meta} fail, err:{err}");
		}

		private static void load_meta_version_0()
		{
			foreach (var aname in metadatas)
			{
				var sheet = AssetDB.instance.Sheet(AssetType.Hotfix);
				var path = get_meta_name(aname);
				var asset = sheet.SelectOne<Asset_Hotfix>(path);
				if (asset == null)
					throw new Exception(path + " lost");

				byte[] buffer;
				// Stream reads the file from the streaming assets path; any other storage reads it
				// from the persistent cache under the same relative path.
				if (asset.storge == AssetStorge.Stream)
				{
					if (!CppFileTools.ReadAsset(FileTools.streamAssetAssetsPath, path, out buffer))
						throw new Exception($"read stream {path} fail");
				}
				else
				{
					if (!FileTools.ReadFile(FileTools.persistentCachePath + "/" + path, out buffer))
						throw new Exception($"read persit {path} fail");
				}

				load_metadata(buffer, path);
			}
		}
		
		internal class AssemblyCache
		{
			internal string id;
			internal long version;
			internal HashCode hash;

			internal void FromJson(JsonNode jo)
			{
				id = (string) jo["id"];
				string hashString = (string) jo["hash"];
				hash = HashCode.Parse(hashString);
				version = (long) jo["version"];
			}
		}

		private static void load_meta_version_2()
		{
			Dictionary<string, AssemblyCache> versions = new Dictionary<string, AssemblyCache>();
			if (File.Exists(VerFile.V2AsmVersionFile))
			{
				var jsonText = File.ReadAllText(VerFile.V2AsmVersionFile);
				var jroot = Json.Parse(jsonText) as JsonArray;
				if (jroot != null)
				{
					for (int i = 0; i < jroot.Count; i++)
					{
						JsonNode jo = jroot[i];
						AssemblyCache cv = new AssemblyCache();
						cv.FromJson(jo);
						// If the version file lists one id more than once, the later entry wins.
						if (!versions.ContainsKey(cv.id))
						{
							versions.Add(cv.id, cv);
						}
						else
						{
							versions[cv.id] = cv;
						}
					}
				}
			}
			
			foreach (var aname in metadatas)
			{
				var aid = get_meta_name(aname);
				byte[] buffer;
				// Ids in the version file are full metadata paths. A listed path is read from the
				// persistent cache with its hash appended as a suffix, and an unlisted one falls
				// back to streaming assets.
				if (versions.TryGetValue(aid, out var av))
				{
					if (!FileTools.ReadFile($"{FileTools.persistentCachePath}/{aid}.{av.hash}", out buffer))
					{
						throw new Exception($"read persit {aid}.{av.hash} fail");
					}
				}
				else
				{
					if (!CppFileTools.ReadAsset(FileTools.streamAssetAssetsPath, aid, out buffer))
					{
						throw new Exception($"read stream {aid} fail");
					}
				}
				load_metadata(buffer, aid);
			}
		}
		
		public static void LoadMeta()
		{
			// Versions 0 and 1 both use the asset-sheet lookup; 2 and above use the version file.
			if (VerFile.aotVersion < 2)
			{
				load_meta_version_0();
			}
			else
			{
				load_meta_version_2();
			}
		}
	}
}

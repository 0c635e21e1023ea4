// The build's packing step (example --pack, run after the build): turns the plain data in the data
// folder into the catalogues the start reads, with the project's own writers, the way the game's
// editor tools would: bundlejo.json -> bundle.ver and version.ver, lua/*.lua -> the Lua pack and its
// index lua/meta64.bytes, tree/*.json -> the trees' binary form (tree/*.bytes); and the server
// stand-in's copy of the same version (the server is not newer): site/android/res/version.ver,
// bundle.ver, <major>_<minor>_<point>/bundle.ver and each hot-update assembly as <file>.<hash>, where
// the pre-login's download looks for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using pure.assetdb;
using pure.database.structure;
using pure.refactor.serialize;
using pure.utils.mathTools;
using HashCode = pure.utils.mathTools.HashCode;

public static class Pack
{
	const string LUA_PACK = "lua/scripts.pack";

	public static void Run(string data, string site)
	{
		pack_lua(data, Asset_Lua.metaFile);
		foreach (var tree in Directory.GetFiles(Path.Combine(data, "tree"), "*.json"))
			pack_tree(tree, Path.ChangeExtension(tree, ".bytes"));
		var jo = JsonNode.Parse(File.ReadAllText(Path.Combine(data, AssetDB.JSON_FILE))).AsObject();
		var ver = version(jo["version"].AsArray());
		File.WriteAllBytes(Path.Combine(data, VersionData.FILE), version_file(ver, version(jo["sdk"].AsArray())));
		new AssetDBWriter(Path.Combine(data, AssetDB.BIN_FILE), catalogue(data, jo, ver)).Write();
		pack_site(data, site, ver);
	}

	/// <summary>The server stand-in's site for the data folder's assets at version ver.</summary>
	static void pack_site(string data, string site, long ver)
	{
		var jo = JsonNode.Parse(File.ReadAllText(Path.Combine(data, AssetDB.JSON_FILE))).AsObject();
		var db = catalogue(data, jo, ver);
		var res = Path.Combine(site, "android", "res");
		var dir = Path.Combine(res, $"{(short)(ver >> 48)}_{(short)(ver >> 32)}_{(int)ver}");
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(res, VersionData.FILE), version_file(ver, version(jo["sdk"].AsArray())));
		new AssetDBWriter(Path.Combine(res, AssetDB.BIN_FILE), db).Write();
		File.Copy(Path.Combine(res, AssetDB.BIN_FILE), Path.Combine(dir, AssetDB.BIN_FILE), true);
		foreach (Asset_Hotfix a in db.Sheet(AssetType.Hotfix).ToArray<Asset_Hotfix>())
		{
			var to = Path.Combine(res, $"{a.file}.{a.hashCode}");
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(Path.Combine(data, a.file), to, true);
		}
	}

	static AssetDB catalogue(string data, JsonObject jo, long ver)
	{
		var db = new AssetDB { versionCode = ver };
		foreach (var a in jo["assets"].AsArray())
		{
			var asset = add(data, a.AsObject(), ver);
			db.Add(asset.type, asset);
		}
		return db;
	}

	static long version(JsonArray v) => ((long)(int)v[0] << 48) | ((long)(int)v[1] << 32) | (uint)(int)v[2];

	static unsafe byte[] version_file(long ver, long sdk)
	{
		var buf = new byte[16];
		fixed (byte* p = buf)
		{
			var w = new UnsafeByteWriter(p, buf.Length);
			w.WriteLong(ver);
			w.WriteLong(sdk);
		}
		return buf;
	}

	/// <summary>Every asset ships in the package (stream storage); file assets carry size and hash.</summary>
	static Asset add(string data, JsonObject jo, long ver)
	{
		var type = Enum.Parse<AssetType>((string)jo["type"]);
		var asset = AssetFactory.Create(type);
		asset.file = (string)jo["file"];
		if (asset is AddressAsset address)
		{
			address.bundleName = (string)jo["bundle"];
			// A prefab's id (Unity's asset guid; the data folder has no meta files): the MD5 of its path.
			if (asset is Asset_Prefab)
				address.guid = MD5.HashData(System.Text.Encoding.UTF8.GetBytes(asset.file));
			return asset;
		}
		var file = (IFileAsset)asset;
		file.version = ver;
		file.storge = AssetStorge.Stream;
		// A bundle is a folder here (the stand-in's form): it ships in the package and has no hash.
		var path = Path.Combine(data, asset.file);
		if (Directory.Exists(path))
			return asset;
		var bytes = File.ReadAllBytes(path);
		file.fileSize = bytes.Length;
		file.hashCode = HashCode.Parse(Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant());
		if (asset is Asset_Bundle bundle && jo["dependencies"] is JsonArray deps)
			bundle.dependencies = deps.Select(d => (string)d).ToArray();
		return asset;
	}

	/// <summary>
	/// A tree file as TreeDecoder reads it: the string pool block, then a block of canvases; a canvas
	/// is its key, its root's type code and one block per child node; a node is its type code, its
	/// fields as the node's reader reads them (in the JSON, in order: {"bool"|"int"|"string": value})
	/// and one block per child. The type codes are the ones the hot-update's TreeWrap registers.
	/// </summary>
	static void pack_tree(string json, string to)
	{
		using var pool = new ValuePool<string>();
		using var strings = new ByteArray();
		using var canvases = new ByteArray();
		foreach (var c in JsonNode.Parse(File.ReadAllText(json))["canvases"].AsArray())
		{
			using var canvas = new ByteArray();
			canvas.WriteString((string)c["key"], pool);
			canvas.WriteInt((int)c["type"]);
			write_children(canvas, c, pool);
			canvases.WriteByteArray(canvas);
		}
		for (int i = 0; i < pool.Count; i++)
			strings.WriteString(pool[i]);
		using var ba = new ByteArray();
		ba.WriteByteArray(strings);
		ba.WriteByteArray(canvases);
		File.WriteAllBytes(to, ba.ToBuffer());
	}

	static void write_children(ByteArray parent, JsonNode node, ValuePool<string> pool)
	{
		if (node["children"] is not JsonArray children)
			return;
		foreach (var child in children)
		{
			using var ba = new ByteArray();
			ba.WriteInt((int)child["type"]);
			foreach (var field in child["fields"]?.AsArray() ?? new JsonArray())
			{
				var (kind, value) = field.AsObject().Single();
				switch (kind)
				{
					case "bool": ba.WriteBool((bool)value); break;
					case "int": ba.WriteInt((int)value); break;
					case "string": ba.WriteString((string)value, pool); break;
					default: throw new InvalidDataException($"{kind}: a field is bool, int or string");
				}
			}
			write_children(ba, child, pool);
			parent.WriteByteArray(ba);
		}
	}

	/// <summary>
	/// Asset_Lua's index: mask (0), index length, then the pack file name and key, offset, size,
	/// full size of each script; each page zipped, as Asset_Lua reads it (Decompress).
	/// </summary>
	static void pack_lua(string data, string meta)
	{
		using var pack = new MemoryStream();
		using var index = new ByteArray();
		index.WriteString(LUA_PACK);
		foreach (var lua in Directory.GetFiles(Path.Combine(data, "lua"), "*.lua"))
		{
			var bytes = File.ReadAllBytes(lua);
			var page = ByteArrayTools.Zip(bytes, -1);
			index.WriteInt(Asset_Lua.KeyOf(Path.GetFileNameWithoutExtension(lua)));
			index.WriteInt((int)pack.Position);
			index.WriteInt(page.Length);
			index.WriteInt(bytes.Length);
			pack.Write(page);
		}
		File.WriteAllBytes(Path.Combine(data, LUA_PACK), pack.ToArray());
		using var ba = new ByteArray();
		var buf = index.ToBuffer();
		ba.WriteInt(0);
		ba.WriteInt(buf.Length);
		ba.WriteBytes(buf);
		File.WriteAllBytes(Path.Combine(data, "lua", meta), ba.ToBuffer());
	}
}

/*
 * Builds an asset catalogue with two language data assets, writes it to a temporary file with
 * AssetDBWriter, then decodes those bytes into a fresh AssetDB. It checks that the version code,
 * the storage, size and hash of one entry, and both file paths come back.
 */
using System.IO;
using pure.assetdb;
using pure.utils.mathTools;
using Xunit;
using HashCode = pure.utils.mathTools.HashCode;

namespace tests.pure
{
	public class CatalogueTests
	{
		[Fact]
		public void WrittenCatalogueReadsBackWithItsPooledStrings()
		{
			var db = new AssetDB { versionCode = 7 };
			foreach (var f in new[] { "lang/zh_cn/data.bytes", "lang/en/data.bytes" })
			{
				var a = (DataAsset)AssetFactory.Create(AssetType.Lang);
				a.file = f;
				a.storge = AssetStorge.Persist;
				a.fileSize = 42;
				a.hashCode = HashCode.Parse("0123456789abcdef0123456789abcdef");
				db.Add(AssetType.Lang, a);
			}
			// The writer takes a path, so the round trip goes through a real temporary file,
			// deleted as soon as its bytes are read.
			var path = Path.GetTempFileName();
			new AssetDBWriter(path, db).Write();

			var read = new AssetDB();
			new AssetDecoder(read).Decode(File.ReadAllBytes(path));
			File.Delete(path);

			Assert.Equal(7, read.versionCode);
			var en = read.SelectOne<DataAsset>(AssetType.Lang, "lang/en/data.bytes");
			Assert.NotNull(en);
			Assert.Equal(AssetStorge.Persist, en.storge);
			Assert.Equal(42, en.fileSize);
			Assert.Equal("0123456789abcdef0123456789abcdef", en.hashCode.ToString().ToLower());
			// Looking up the other path as well shows that both entries were kept, not just the
			// last one added.
			Assert.NotNull(read.SelectOne<DataAsset>(AssetType.Lang, "lang/zh_cn/data.bytes"));
		}
	}
}

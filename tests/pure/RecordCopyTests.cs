using System.IO;
using global::pure.record;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	public class RecordCopyTests
	{
		[Fact]
		public void CopiedRecordReadsBackUnderTheNewId()
		{
			var keep = Application.persistentDataPath;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			RecordManager.SetAccount(0x7a);
			RecordManager.WriteRecord(0x7a, 1, new byte[] { 1, 2, 3 }, 4);
			RecordManager.CopyRecord(0x7a, 1, 5);
			Assert.Equal(new byte[] { 1, 2, 3 }, RecordManager.ReadRecord(0x7a, 5, out var ver));
			Assert.Equal(4, ver);
			Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = keep;
		}
	}
}

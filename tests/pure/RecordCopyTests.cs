/*
 * Drives RecordManager against a temporary persistentDataPath. One test writes a record, copies it
 * to another id and reads back its data and version. The other serves a truncated account download
 * from a local TestSite, then pumps the main-thread ticker until the Lua callback reports a state
 * and an error. Each test restores the previous persistentDataPath.
 */
using System.IO;
using System.Threading;
using global::pure.record;
using global::pure.ticker;
using UnityEngine;
using XLua;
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
			// Record 1 of account 0x7a gets three bytes and version 4, and both must survive the
			// copy to id 5.
			RecordManager.WriteRecord(0x7a, 1, new byte[] { 1, 2, 3 }, 4);
			RecordManager.CopyRecord(0x7a, 1, 5);
			Assert.Equal(new byte[] { 1, 2, 3 }, RecordManager.ReadRecord(0x7a, 5, out var ver));
			Assert.Equal(4, ver);
			Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = keep;
		}

		[Fact]
		public void AccountDownloadCutShortEndsWithAnError()
		{
			// the download runs on ThreadSystem's workers, the HTTP client and server need pool threads
			using var room = new WorkerRoom();
			var keep = Application.persistentDataPath;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

			// one record whose head announces 10 bytes of content, of which the answer holds 3
			var answer = new MemoryStream();
			var w = new BinaryWriter(answer);
			// The first int counts what is written here: two 4-byte ints, a head of 1 + 3 × 8 + 4
			// = 29 bytes, and the 10 content bytes the head announces.
			w.Write(8 + 29 + 10); w.Write(1);
			w.Write((byte)1); w.Write(0x7bL); w.Write(2L); w.Write(0L); w.Write(10);
			w.Write(new byte[] { 1, 2, 3 });
			using var site = TestSite.Serve(_ => answer.ToArray(), out var url);

			using var env = new LuaEnv();
			env.DoString("state, err = 0, 0; function loaded(s, e) state = s; err = e end");
			RecordManager.SetAccount(0x7b);
			RecordManager.Start(1, url);
			try
			{
				RecordManager.LoadAccount(0x7b, true, env.Global.Get<LuaFunction>("loaded"));
				// Waits at most 500 rounds of 10 ms. Each round runs the main-thread ticker so the
				// callback can reach Lua, and the loop ends once state turns non-zero.
				for (int i = 0; i < 500 && env.Global.Get<int>("state") == 0; i++)
				{
					Thread.Sleep(10);
					GameTicker.mainThreadTicker.Execute(0);
				}

				Assert.Equal(1, env.Global.Get<int>("state"));
				Assert.Equal(1, env.Global.Get<int>("err"));
			}
			finally
			{
				// Runs even when an assert fails, so RecordManager and persistentDataPath are put
				// back for the tests that follow.
				RecordManager.Start(0, null);
				Application.persistentDataPath = keep;
			}
		}
	}
}

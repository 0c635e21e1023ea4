/*
 * Each test gets a fresh temporary folder with a lang/zh_cn subfolder, which the constructor makes
 * the streaming-assets path. Dispose puts the old path back, resets the sensitive-word state and
 * deletes the folder. The tests write small files into it and drive the native wrappers: a word
 * list loaded through a current AssetDB, zip reading, paged block reads, log routing, the CPU tick
 * counter and the background folder copier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using global::pure.assetdb;
using global::pure.cpp;
using global::pure.refactor.serialize;
using UnityEngine;
using Xunit;

namespace tests.native
{
	/// <summary>
	/// The game's native calls (pure.cpp over the gamecppDll stand-in), on files in a temporary
	/// streaming-assets folder.
	/// </summary>
	[Collection("UnityPlayerLoop")]
	public class CppTests : IDisposable
	{
		/// <summary>
		/// A GUID suffix keeps repeated or parallel runs from sharing a folder.
		/// </summary>
		private readonly string _root = Path.Combine(Path.GetTempPath(), "cpp_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The initializer runs before the constructor body replaces the path, so Dispose can
		/// restore it.
		/// </summary>
		private readonly string _stream = Application.streamingAssetsPath;

		public CppTests()
		{
			Directory.CreateDirectory(_root + "/lang/zh_cn");
			Application.streamingAssetsPath = _root;
		}

		public void Dispose()
		{
			// Clears the words and exclusions a test set, so they do not carry into the next test.
			CppSensitive.Reset();
			Application.streamingAssetsPath = _stream;
			Directory.Delete(_root, true);
		}

		[Fact]
		public void SensitiveWordsOfTheLangListAreFoundAndCensored()
		{
			// The file starts with a byte order mark and mixes CRLF and LF endings; the matches
			// below show that both words are read without them.
			File.WriteAllText(_root + "/lang/zh_cn/sensitive.txt", "\uFEFF坏蛋\r\nbad\n");
			var db = new AssetDB();
			db.Add(AssetType.Lang, new Asset_Lang { file = "lang/zh_cn/sensitive.txt", storge = AssetStorge.Stream });
			db.MakeCurrent();

			// The path given is an asset path; the AssetDB made current just before holds the
			// entry for the list in the streaming folder.
			CppSensitive.Load("Assets/Res/Lang/zh_cn/sensitive.txt", true);

			Assert.True(CppSensitive.Find("你是坏蛋"));
			Assert.False(CppSensitive.Find("你是好人"));
			// Each matched character becomes one star, two for the Chinese word and three for BAD,
			// so matching ignores case.
			Assert.Equal("你是** and *** guy", CppSensitive.Censor("你是坏蛋 and BAD guy"));
			CppSensitive.Exclude("bad");
			// Once bad is excluded, the English word passes through while the other listed word is
			// still masked.
			Assert.Equal("bad **", CppSensitive.Censor("bad 坏蛋"));
		}

		[Fact]
		public void ReadFileInflatesWhatZipWroteAndFailsOnAMissingFile()
		{
			var text = Encoding.UTF8.GetBytes("bundle catalogue");
			// The file holds Zip output, so Decompress mode must give back the original text while
			// ReadUnCompressFile returns the stored bytes unchanged.
			File.WriteAllBytes(_root + "/bundle.ver", ByteArrayTools.Zip(text));

			Assert.True(CppFileTools.ReadFile(_root, "bundle.ver", out var bytes, CppFileReadMode.Decompress));
			Assert.Equal(text, bytes);
			Assert.True(CppFileTools.ReadUnCompressFile(_root, "bundle.ver", out bytes));
			Assert.Equal(File.ReadAllBytes(_root + "/bundle.ver"), bytes);
			// A missing file is reported by a false return, not by an exception.
			Assert.False(CppFileTools.ReadFile(_root, "missing.ver", out bytes, CppFileReadMode.Decompress));
		}

		[Fact]
		public void AssetBlockReadsOnePageAndRejectsARangePastTheEnd()
		{
			File.WriteAllText(_root + "/pack.bytes", "0123456789");
			var buf = new byte[4];
			// Four bytes from offset 3 of the ten-byte file are 3456.
			read_block("pack.bytes", 3, buf);
			Assert.Equal("3456", Encoding.ASCII.GetString(buf));
			// Offset 8 plus 4 bytes runs past the end at 10, so the read throws with the total
			// size in its message; a missing file throws too.
			var e = Assert.Throws<Exception>(() => read_block("pack.bytes", 8, buf));
			Assert.Contains("total:10", e.Message);
			Assert.Throws<Exception>(() => read_block("none.bytes", 0, buf));
		}

		/// <summary>
		/// Pins the buffer so the native call can write the page straight into it while the call
		/// runs.
		/// </summary>
		private unsafe void read_block(string file, int offset, byte[] buf)
		{
			fixed (byte* p = buf)
				CppFileTools.ReadAssetBlock(_root, file, new CppFileTools.PageInfo { offset = offset, size = buf.Length }, p);
		}

		[Fact]
		public void NativeLogsReachTheGameLoggerAfterStart()
		{
			var logs = new List<(string, LogType)>();
			// Native logs may arrive on another thread, hence the threaded event and the lock
			// around the list.
			Application.LogCallback onLog = (msg, stack, type) => { lock (logs) logs.Add((msg, type)); };
			Application.logMessageReceivedThreaded += onLog;
			try
			{
				CppCenter.Start();
				// A collection with finalizers run falls between Start and the read, so the log
				// routing set up by Start must survive it.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				// Reading a missing file without decompression must log a warning that names its
				// full path.
				CppFileTools.ReadFile(_root, "missing.ver", out _, CppFileReadMode.None);
			}
			finally
			{
				Application.logMessageReceivedThreaded -= onLog;
			}

			lock (logs)
				Assert.Contains(logs, l => l.Item2 == LogType.Warning && l.Item1.Contains(_root + "/missing.ver"));
		}

		[Fact]
		public void CpuTickCountsTenMillionASecond()
		{
			var watch = Stopwatch.StartNew();
			var start = CppCenter.GetCpuTick();
			Thread.Sleep(200);
			var ticks = CppCenter.GetCpuTick() - start;
			var expected = watch.Elapsed.Ticks;
			// Stopwatch ticks run at 10,000,000 a second, so the native count must match within
			// 500,000 ticks, 50 ms either way.
			Assert.InRange(ticks, expected - 500000, expected + 500000);
		}

		[Fact]
		public void CopierCopiesTheFolderWithProgress()
		{
			File.WriteAllText(_root + "/lang/zh_cn/a.txt", "a");
			File.WriteAllText(_root + "/b.txt", "b");
			var dst = _root + "_copy";
			int moved = 0, total = 0;
			using (var copier = new ABCopier(_root, dst))
			{
				// The copier runs in the background; the test polls done every millisecond.
				while (!copier.done)
					Thread.Sleep(1);
				copier.GetProgress(ref moved, ref total);
				Assert.Equal(ABCopier.ErrCode.None, copier.error);
			}

			// a.txt in the nested lang folder and b.txt at the top make two files, counted as both
			// moved and total.
			Assert.Equal((2, 2), (moved, total));
			Assert.Equal("a", File.ReadAllText(dst + "/lang/zh_cn/a.txt"));
			Directory.Delete(dst, true);

			// Copying from a folder that does not exist ends with SourceLost instead of throwing.
			using (var lost = new ABCopier(_root + "_none", dst))
			{
				while (!lost.done)
					Thread.Sleep(1);
				Assert.Equal(ABCopier.ErrCode.SourceLost, lost.error);
			}
		}
	}
}

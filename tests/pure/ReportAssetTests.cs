/*
 * Starts a memory snapshot, stops it before the coroutine can move on, and checks two things: the
 * completion callback never ran, and no snapshot folder appeared under the temporary
 * persistentDataPath.
 */
using System.IO;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	[Collection("UnityPlayerLoop")]
	public class ReportAssetTests
	{
		[Fact]
		public void StoppedSnapshotNeitherWritesNorCompletes()
		{
			var persistent = Application.persistentDataPath;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			var completed = false;
			// the first step scans one type and waits a frame
			ReportAsset.SnapMemory(null, () => completed = true);
			ReportAsset.Stop();
			// One coroutine update after Stop gives the snapshot a chance to resume from its wait,
			// which it must not take.
			CoroutineTask.Update();
			var written = Directory.Exists(Application.persistentDataPath + "/runtime/memory_snap/");
			Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = persistent;
			Assert.False(completed);
			Assert.False(written);
		}
	}
}

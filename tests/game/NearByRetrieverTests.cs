/*
 * Checks that a retriever given a prefab name still hands that prefab to its button after its
 * object is hidden and shown while the load is pending. A one-bundle catalogue is built over a
 * temp data folder, and Req_AssetBundle.loaderRetriever is swapped for a runner that finishes a
 * frame late. The test then steps the player loop and coroutine tasks until the load can complete.
 * The data path and the retriever are put back and the folder removed in finally.
 */
using System.Collections;
using System.IO;
using mono.ui.elements;
using pure.assetdb;
using pure.net.http;
using pure.stateMachine.interfaces;
using pure.ui;
using pure.utils.fileTools;
using pure.utils.task;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class NearByRetrieverTests
	{
		// The button the retriever hands its prefab to.
		class Button : UICore
		{
			protected override void Draw() { }
		}

		// Reads a bundle a frame after it is asked for, as a device does.
		class NextFrameBundle : ILoadRunner
		{
			readonly Req_AssetBundle _req;
			public NextFrameBundle(Req_AssetBundle req) { _req = req; }
			public IEnumerator Start()
			{
				// Yielding once delays completion to a later step, after the object has been
				// toggled.
				yield return null;
				// The bundle is read from the request's own url and passed to its CompleteHandler.
				_req.CompleteHandler(AssetBundle.LoadFromFile(_req.url));
			}
			/// <summary>
			/// No failure and no byte progress are reported; only completion matters here.
			/// </summary>
			public bool error => false;
			public bool fatal => false;
			public long byteLoaded => 0;
			public long byteTotal => 0;
			public void Dispose() { }
		}

		// A button whose style is set and which is hidden and shown again while its prefab loads
		// still gets the prefab.
		[Fact]
		public void HiddenWhileLoadingStillGetsThePrefab()
		{
			PlayerLoopStandIn.Reset();
			string old = Application.streamingAssetsPath, data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(data, "ui/nearby.ab"));
			File.WriteAllText(Path.Combine(data, "ui/nearby.ab/NearByTalk.prefab"), "");
			Application.streamingAssetsPath = data;
			var bundles = Req_AssetBundle.loaderRetriever;
			// The previous factory is kept in bundles so finally can restore it for other cases.
			Req_AssetBundle.loaderRetriever = req => new NextFrameBundle(req);
			try
			{
				var db = new AssetDB();
				db.Add(AssetType.Bundle, new Asset_Bundle { file = "ui/nearby.ab", storge = AssetStorge.Asset });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/UI/NearByTalk.prefab", bundleName = "ui/nearby.ab" });
				db.MakeCurrent();
				FileNameToPath.Clear();

				var go = new GameObject("nearby", typeof(RectTransform));
				var button = go.AddComponent<Button>();
				var retriever = go.AddComponent<EntityNeayByRetriever>();
				((IValueField<string>)retriever).SetValue("NearByTalk");
				go.SetActive(false);
				go.SetActive(true);
				// Each round steps the loop and then the coroutine tasks, leaving room for the
				// one-frame delay and the retriever's follow-up.
				for (int i = 0; i < 5; i++)
				{
					PlayerLoopStandIn.Step();
					CoroutineTask.Update();
				}
				// Unity's implicit bool on an Object is true only when prefab is assigned and not
				// destroyed.
				Assert.True(button.prefab);
				Object.DestroyImmediate(go);
			}
			finally
			{
				Req_AssetBundle.loaderRetriever = bundles;
				Application.streamingAssetsPath = old;
				Directory.Delete(data, true);
			}
		}
	}
}

// A tutor step showing its arrow: the skin prefab read from its bundle through the catalogue,
// instanced through the pool and its TutorArrow found, on the UI's Top layer.
using System.IO;
using game.mediator;
using game.tutor;
using mono.ui.elements;
using mono.ui.tutor;
using pure.assetdb;
using pure.ticker;
using pure.utils.memory;
using pure.utils.fileTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class FocusArrowTests
	{
		class Node : ITutorNode
		{
			public Node(long group, string key, string skin) { groupId = group; tutorKey = key; prefab = skin; }
			public long groupId { get; }
			public long guid => 1;
			public string tutorKey { get; }
			public string prefab { get; }
			public int status { get; set; }
			public int maxCount => 1;
			public string description => "";
			public float duration => 0;
			public Vector2 extend => Vector2.zero;
			public bool autoSize => false;
			public int shape => 0;
			public object targetObject => null;
		}

		[Fact]
		public void TutorStepFindsTheArrowOnItsLoadedSkin()
		{
			PlayerLoopStandIn.Reset();
			string old = Application.streamingAssetsPath, data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(data, "ui/tutor.ab"));
			File.WriteAllText(Path.Combine(data, "ui/tutor.ab/TutorArrow.prefab"), "");
			Application.streamingAssetsPath = data;
			try
			{
				var db = new AssetDB();
				db.Add(AssetType.Bundle, new Asset_Bundle { file = "ui/tutor.ab", storge = AssetStorge.Asset });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/Tutor/TutorArrow.prefab", bundleName = "ui/tutor.ab" });
				db.MakeCurrent();
				FileNameToPath.Clear();
				// the skin as authored: its root carries the arrow
				AssetUtils.Read<GameObject>("Assets/Res/Tutor/TutorArrow.prefab").AddComponent<TutorArrow>();

				var ui = new GameObject("UIRoot").AddComponent<LayerSetting>();
				var group = new GameObject("Group_UI", typeof(RectTransform));
				group.transform.SetParent(ui.transform, false);
				new GameObject("Top", typeof(RectTransform)).transform.SetParent(group.transform, false);
				ui.canvas = new[] { group.AddComponent<Canvas>() };
				CanvasManager.Init(ui);

				ArrowQueue.Add(new Node(15, "bag", "TutorArrow"));
				Assert.NotNull(CanvasManager.uiGroup.GetLayerByName("Top").transform.GetComponentInChildren<TutorArrow>(true));
				ArrowQueue.RemoveGroup(15);
			}
			finally
			{
				Application.streamingAssetsPath = old;
				Directory.Delete(data, true);
			}
		}

		// CanvasManager takes its UI root once a process: these cases give it theirs and let the
		// next case give its own
		static void canvas_manager_free() => typeof(CanvasManager).GetProperty("inited").SetValue(null, false);

		static int s_bundles;

		// The arrow skin in its bundle and the UI's Top layer, as the game has them; body runs with
		// the Top layer, the data folder is removed after.
		static void with_tutor(bool forcePause, System.Action<Transform> body)
		{
			PlayerLoopStandIn.Reset();
			GameObjectPool.ClearPool(LifeMode.LongLife);
			// a skin and a bundle of its own, apart from the ones the other cases have loaded
			string old = Application.streamingAssetsPath, data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string bundle = "ui/tutorstep" + ++s_bundles + ".ab";
			Directory.CreateDirectory(Path.Combine(data, bundle));
			File.WriteAllText(Path.Combine(data, bundle, "TutorStep.prefab"), "{\"children\": [{\"name\": \"trigger\"}]}");
			Application.streamingAssetsPath = data;
			try
			{
				var db = new AssetDB();
				db.Add(AssetType.Bundle, new Asset_Bundle { file = bundle, storge = AssetStorge.Asset });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/Tutor/TutorStep.prefab", bundleName = bundle });
				db.MakeCurrent();
				FileNameToPath.Clear();
				// the skin as authored: its root carries the arrow, its child the trigger graphic
				var skin = AssetUtils.Read<GameObject>("Assets/Res/Tutor/TutorStep.prefab");
				var arrow = skin.AddComponent<TutorArrow>();
				arrow.forcePause = forcePause;
				arrow.trigger = skin.transform.Find("trigger").gameObject.AddComponent<Image>();

				var ui = new GameObject("UIRoot").AddComponent<LayerSetting>();
				var group = new GameObject("Group_UI", typeof(RectTransform));
				group.transform.SetParent(ui.transform, false);
				new GameObject("Top", typeof(RectTransform)).transform.SetParent(group.transform, false);
				ui.canvas = new[] { group.AddComponent<Canvas>() };
				canvas_manager_free();
				CanvasManager.Init(ui);
				body(CanvasManager.uiGroup.GetLayerByName("Top").transform);
			}
			finally
			{
				canvas_manager_free();
				GameTicker.Resume();
				Application.streamingAssetsPath = old;
				Directory.Delete(data, true);
			}
		}

		// a panel on its own canvas with a button that registers under key once started
		static GameObject open_panel(string key)
		{
			var panel = new GameObject("panel", typeof(RectTransform));
			panel.AddComponent<Canvas>();
			var button = new GameObject("button", typeof(RectTransform));
			button.transform.SetParent(panel.transform, false);
			var reg = button.AddComponent<TutorRegButton>();
			reg.tutorKey = key;
			reg.target = button.AddComponent<Clickable>();
			PlayerLoopStandIn.Step();
			return panel;
		}

		[Fact]
		public void RemovingAPausingStepResumesTheGame()
		{
			with_tutor(true, top =>
			{
				var panel = open_panel("pause");
				try
				{
					ArrowQueue.Add(new Node(16, "pause", "TutorStep"));
					TutorCenter.Tick(0);
					Assert.True(GameTicker.paused);
					ArrowQueue.RemoveGroup(16);
					Assert.False(GameTicker.paused);
				}
				finally
				{
					Object.DestroyImmediate(panel);
				}
			});
		}

		[Fact]
		public void StepPointsAtTheButtonOfAReopenedPanel()
		{
			with_tutor(false, top =>
			{
				Object.Destroy(open_panel("mail"));
				PlayerLoopStandIn.Step();
				var panel = open_panel("mail");
				try
				{
					ArrowQueue.Add(new Node(17, "mail", "TutorStep"));
					TutorCenter.Tick(0);
					Assert.True(top.GetComponentInChildren<TutorArrow>(true).gameObject.activeInHierarchy);
					ArrowQueue.RemoveGroup(17);
				}
				finally
				{
					Object.DestroyImmediate(panel);
				}
			});
		}
	}
}

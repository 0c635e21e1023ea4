// A tutor step showing its arrow: the skin prefab read from its bundle through the catalogue,
// instanced through the pool and its TutorArrow found, on the UI's Top layer.
using System.IO;
using game.mediator;
using game.tutor;
using mono.ui.elements;
using mono.ui.tutor;
using pure.assetdb;
using pure.utils.fileTools;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class FocusArrowTests
	{
		class Node : ITutorNode
		{
			public long groupId => 15;
			public long guid => 1;
			public string tutorKey => "bag";
			public string prefab => "TutorArrow";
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

				ArrowQueue.Add(new Node());
				Assert.NotNull(CanvasManager.uiGroup.GetLayerByName("Top").transform.GetComponentInChildren<TutorArrow>(true));
				ArrowQueue.RemoveGroup(15);
			}
			finally
			{
				Application.streamingAssetsPath = old;
				Directory.Delete(data, true);
			}
		}
	}
}

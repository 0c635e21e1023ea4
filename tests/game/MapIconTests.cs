using game.ai.entity;
using game.manager;
using game.mono.range;
using game.ui;
using mono.ui.elements;
using mono.ui.map;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class MapIconTests
	{
		// An NPC's movie icon whose module is not open: once the NPC gets a quest marker the icon
		// shows it.
		[Fact]
		public void ClosedModuleIconShowsAQuestMarker()
		{
			PlayerLoopStandIn.Reset();
			var skin = new GameObject("npc_icon", typeof(RectTransform));
			var movie = new GameObject("movie", typeof(RectTransform));
			movie.transform.SetParent(skin.transform, false);
			movie.AddComponent<PImage>();
			movie.AddComponent<MovieClip>();
			var gen = new GameObject("gen").AddComponent<MapIconGen_Movie>();
			gen.styles = new[] { new MapStyle { prefab = skin, moduleId = 5, range = new Range_Data { radius = 10 } } };
			var control = new GameObject("map", typeof(RectTransform)).AddComponent<MapControl>();
			var map = new GameObject("icons", typeof(RectTransform));
			map.transform.SetParent(control.transform, false);
			var container = map.AddComponent<MapContainer>();
			var npc = new NativeEntity { visible = true };
			npc.Attach<Aux_Npc>(new Aux_Npc());
			var icon = gen.Create(container, npc);

			// A fresh entity goes in as the second argument; with missionSymbol still unset the
			// call returns false, and after it is set to 2 the same call returns true.
			Assert.False(icon.UpdateNow(0, new NativeEntity()));
			npc.missionSymbol = 2;
			Assert.True(icon.UpdateNow(0, new NativeEntity()));
			// Exit runs while the control, container and skin are still alive; they are destroyed
			// only after it.
			icon.Exit();
			Object.DestroyImmediate(control.gameObject);
			Object.DestroyImmediate(gen.gameObject);
			Object.DestroyImmediate(skin);
		}

		// A map as high as its viewport (wider than it): centring on the followed target scrolls
		// across and leaves the height where it is.
		[Fact]
		public void MapAsHighAsItsViewCentresOnTheTarget()
		{
			PlayerLoopStandIn.Reset();
			var camera = new GameObject("camera", typeof(Camera));
			camera.SetActive(false);
			// Adding CameraSetting to an inactive object holds back its Awake until the data is
			// assigned and the object is activated.
			camera.AddComponent<global::mono.persp.CameraSetting>().data = new global::mono.persp.CameraData();
			camera.SetActive(true);
			var hero = new NativeEntity();
			hero.MoveTo(new Vector3(5, 0, 0));
			SceneCenter.followTarget = hero;
			var view = new GameObject("view", typeof(RectTransform));
			((RectTransform)view.transform).sizeDelta = new Vector2(200, 100);
			var content = new GameObject("map", typeof(RectTransform)).GetComponent<RectTransform>();
			content.SetParent(view.transform, false);
			// Top-left anchors and pivot make anchoredPosition an offset from the viewport's
			// top-left corner.
			content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 1);
			content.sizeDelta = new Vector2(400, 100);
			var scroll = view.AddComponent<ScrollView>();
			scroll.content = content;
			scroll.viewport = (RectTransform)view.transform;
			content.gameObject.AddComponent<MapControl>().scroll = scroll;

			PlayerLoopStandIn.Step();
			// The x of -100 is half the 200 pixels by which the 400-wide content outruns the
			// 200-wide view; y stays 0 because both are 100 high.
			Assert.Equal(new Vector2(-100, 0), content.anchoredPosition);
			// These statics are cleared so the next case starts without this hero, camera control
			// or camera.
			SceneCenter.followTarget = null;
			SceneCenter.camCtrl = null;
			SceneCenter.mainCamera = null;
			Object.DestroyImmediate(view);
			Object.DestroyImmediate(camera);
		}
	}
}

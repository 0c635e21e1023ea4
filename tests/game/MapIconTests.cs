using game.ai.entity;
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

			Assert.False(icon.UpdateNow(0, new NativeEntity()));
			npc.missionSymbol = 2;
			Assert.True(icon.UpdateNow(0, new NativeEntity()));
			icon.Exit();
			Object.DestroyImmediate(control.gameObject);
			Object.DestroyImmediate(gen.gameObject);
			Object.DestroyImmediate(skin);
		}
	}
}

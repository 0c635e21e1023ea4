// A list's fade through its GridFade_Effect, as UIDataPane.FadeList hands it the list and the
// caller's callback.
using System.Collections.Generic;
using game.ui;
using mono.ui.grid;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class ListFadeTests
	{
		[Fact]
		public void FadingAnEmptyListCallsBack()
		{
			GridFade_Effect fade = null;
			var pane = DataPanes.Make(go => fade = go.AddComponent<GridFade_Effect>());
			pane.SetList(new List<object>());
			PlayerLoopStandIn.Step();

			bool done = false;
			fade.Fade(pane, CellFade_Dll.CellInOut.Out, () => done = true);
			PlayerLoopStandIn.Step();
			PlayerLoopStandIn.Step();
			Assert.True(done);
		}
	}
}

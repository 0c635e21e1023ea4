using game.mono.manager;
using Xunit;

namespace tests.game
{
	public class SceneSwitchTests
	{
		/// <summary>
		/// Scene data naming a machine that does not exist, so ChangeScene must throw.
		/// </summary>
		class unknown_machine : ISceneData
		{
			public long id { get; set; }
			public int placeId => 7;
			public int sceneType => 0;
			public string file => "scene_a.unity";
			public string extraFile => string.Empty;
			public string machine => "no_such_machine";
		}

		[Fact]
		public void RejectedSwitchKeepsTheCurrentScene()
		{
			var before = SceneManager.current;
			Assert.ThrowsAny<System.Exception>(() => SceneManager.ChangeScene(new unknown_machine()));
			// After the throw, the current scene must be the same object as before.
			Assert.Same(before, SceneManager.current);
		}
	}
}

using game.mediator;
using game.ui;
using pure.ui;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class UiSoundTests
	{
		// CanvasManager takes the UI root's AudioSource; pure's UIManager (and SoundManager) play
		// the UI's sounds on that one source.
		[Fact]
		public void UiSoundPlaysOnTheUiRootsAudioSource()
		{
			var root = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas), typeof(AudioSource));
			CanvasManager.debugUILayer = new Layer(0, root.transform);
			var button = new GameObject("button").AddComponent<AudioSource>();
			button.clip = new AudioClip();
			UIManager.PlaySound(button);
			Assert.Same(button.clip, root.GetComponent<AudioSource>().clip);
			CanvasManager.debugUILayer = null;
			Object.DestroyImmediate(root);
		}
	}
}

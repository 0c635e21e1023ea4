/*
 * Runs a drop's flight coroutine frame by frame until it ends, then checks where the entity landed
 * and its facing.
 */
using game.ai.entity;
using game.mono.data;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// A drop's flight as DropCreator steps it: DropData's curve moves the item from src to dst
	// and leaves it facing its last spin in Random mode.
	[Collection("UnityPlayerLoop")]
	public class DropFlightTests
	{
		/// <summary>
		/// A fixed drop from the origin to (3, 0, 0); only src and dst feed the flight path here.
		/// </summary>
		class Dropped : IDropData
		{
			public long id => 1;
			public long dropper => 0;
			public string color => string.Empty;
			public string text => string.Empty;
			public string prefab => string.Empty;
			public Vector3 src => Vector3.zero;
			public Vector3 dst => new Vector3(3, 0, 0);
			public double begtime => 0;
			public float duetime => 30;
			public int dropType => 0;
			public bool canPick(long entity) => true;
			public bool isPicked() => false;
		}

		[Fact]
		public void A_three_second_flight_lands_with_a_real_facing()
		{
			PlayerLoopStandIn.Reset();
			var data = new GameObject("drop").AddComponent<global::mono.data.DropData>();
			// A 3 s flight spinning 90 degrees a second on each axis, with random rotation mode.
			data.flyDuration = 3;
			data.rotateMode = DropRotateMode.Random;
			data.rotateSpeed = new Vector3(90, 90, 90);
			data.horizotal = new AnimationCurve();
			data.vertical = new AnimationCurve();
			data.perp = new AnimationCurve();
			var en = new CharacterEntity();

			var flight = data.Drop(en, new Dropped());
			while (flight.MoveNext()) PlayerLoopStandIn.Step(1f / 60f);

			Assert.Equal(new Vector3(3, 0, 0), en.position);
			// IsFinite rejects a NaN or infinite facing left by the spin.
			Assert.True(float.IsFinite(en.orientation), $"orientation {en.orientation}");
		}
	}
}

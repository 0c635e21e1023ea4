using game.ai.entity;
using game.mono.mono;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// Moving an entity to a scene entrance (BridgeCallEntity.MoveToEntrance from Lua): an entrance
	// not started yet keeps the move waiting until it starts with its scene.
	[Collection("UnityPlayerLoop")]
	public class TeleportEntranceTests
	{
		[Fact]
		public void An_entity_waiting_for_an_entrance_is_moved_there_when_it_starts()
		{
			PlayerLoopStandIn.Reset();
			var en = new CharacterEntity();
			en.MoveTo(Vector3.zero);
			Teleport_Dll.MoveToEntrance(en, 42);

			var other = new GameObject("other entrance").AddComponent<global::mono.scene.Teleport>();
			other.id = 7;
			other.transform.position = new Vector3(-4, 0, 0);
			var entrance = new GameObject("entrance").AddComponent<global::mono.scene.Teleport>();
			entrance.id = 42;
			entrance.transform.position = new Vector3(10, 0, 5);
			other.OnSceneStart();
			entrance.OnSceneStart();

			Assert.Equal(new Vector3(10, 0, 5), en.position);
		}
	}
}

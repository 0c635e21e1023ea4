using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using Xunit;

namespace tests.game
{
	// The entity under the mouse, as the input pass sets it, and the listeners that follow it.
	public class EntityManagerTests
	{
		[Fact]
		public void ListenersHearEachNewEntityUnderTheMouse()
		{
			var seen = new List<IModelEntity>();
			System.Action<IModelEntity> listener = seen.Add;
			EntityManager.AddListener(listener);
			try
			{
				var first = new NativeEntity();
				EntityManager.entityUnderMouse = first;
				EntityManager.entityUnderMouse = first;
				EntityManager.entityUnderMouse = null;
				Assert.Equal(new IModelEntity[] { first, null }, seen);
			}
			finally
			{
				EntityManager.RemoveListener(listener);
				EntityManager.entityUnderMouse = null;
			}
		}
	}
}

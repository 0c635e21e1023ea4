/*
 * Abstract base for the game's mediators, adding nothing to MediatorCore.
 */
using game.ui;
using pure.ui;

namespace game.mediator
{
	public abstract class GameMediator : MediatorCore
	{
      
	}
}

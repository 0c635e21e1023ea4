/*
 * Mediator subclass that adds nothing to GameMediator and is not marked for Lua access.
 */
namespace game.mediator
{
    public class ChildMediator : GameMediator
    {

    }
}

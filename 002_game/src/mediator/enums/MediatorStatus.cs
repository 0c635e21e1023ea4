/*
 * Mediator status; Active is zero and so is the default value.
 */
namespace game.mediator.enums
{
    public enum MediatorStatus
    {
        /*激活状态*/
        Active,

        /*未激活*/
        UnActive,

        /*Paused*/
        Paused,

        Loading
    }
}

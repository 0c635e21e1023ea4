/*
 * Lists host travel tasks to a scene, entity, location or region, numbered 0 to 3.
 */
namespace game.ai.machine.action.htask
{

    public enum HostTaskType
    {

        GotoScene = 0,

        GotoEntity = 1,

        GotoLocation = 2,

        GotoRegion = 3
    }

}

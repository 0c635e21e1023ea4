/*
 * Lists host movement modes, from Stop (0) to GotoTarget (4).
 */
namespace game.ai.machine.action.htask
{

    public enum HostMoveMode
    {
        Stop = 0,

        Push = 1,

        Path = 2,

        PushPath = 3,

        GotoTarget = 4
    }

}

/*
 * Chooses whose bone is used: host, target or main target, with Host as the default 0.
 */
namespace game.ai.firefx.enums
{
    public enum BoneTarget
    {

        Host = 0,

        Target = 1,

        MainTarget = 2

    }
}

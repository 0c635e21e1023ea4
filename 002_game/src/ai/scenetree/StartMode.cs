/*
 * Three start behaviours; Nohting is zero and so is the default for unset values.
 */
namespace game.ai.scenetree
{
    public enum StartMode
    {
        /*啥也不干*/
        Nohting,

        /*回到出生地*/
        BackBirthplace,

        /*重新开始*/
        Resume
    }
}

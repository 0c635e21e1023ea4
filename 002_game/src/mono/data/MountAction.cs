/*
 * Mount choice; OnMount is zero and so is the default value.
 */
namespace game.mono.data
{
    public enum MountAction
    {
        /*上马*/
        OnMount,
        /*下马*/
        OffMount,

        /*不做处理*/
        ByPass
    }
}

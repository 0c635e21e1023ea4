/*
 * Two processing modes an input can report: Normal or Quick.
 */
namespace pure.behavior
{
    public enum ProcessMode
    {
        Normal,

        Quick
    }
}

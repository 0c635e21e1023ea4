/*
 * Forever is 0 and Once is 2; no member has value 1.
 */
namespace pure.behavior
{
    public enum RunMode
    {
        Forever = 0,
        Once    = 2,
    }
}

/*
 * Record kinds Account, Record and Scene, numbered 0 to 2.
 */
namespace pure.record
{
    internal enum RecType
    {
        Account,
        Record,
        Scene
    }
}

/*
 * Tags which kind of value is held: int, float, string, bool or vector.
 */
using System;

namespace pure.database.structure
{
    public enum UnionType
    {
        Int,
        Float,
        String,
        Bool,
        Vector,
    }
}

/*
 * Serializable record pairing a UnionType tag with a name and a value, both stored as strings.
 */
using System;
using pure.refactor.serialize;
using UnityEngine;

namespace pure.database.structure
{
    [Serializable]
    public class UnionValue
    {
        public UnionType type;
        public string    name;
        public string    value;
    }
}

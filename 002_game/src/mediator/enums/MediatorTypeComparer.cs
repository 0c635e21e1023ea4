/*
 * Equality comparer for MediatorType that compares the enum values directly and hashes each one by
 * its underlying integer.
 */
using System.Collections.Generic;

namespace game.mediator.enums
{
    public class MediatorTypeComparer : IEqualityComparer<MediatorType>
    {
        public bool Equals(MediatorType x, MediatorType y)
        {
            return x == y;
        }

        public int GetHashCode(MediatorType obj)
        {
            return (int)obj;
        }
    }
}

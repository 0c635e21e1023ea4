/*
 * Declares an attribute, allowed only on classes, that carries one name string given to its
 * constructor.
 */
using System;

namespace pure.database.structure.tree
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TreeAttribute : System.Attribute
    {
        public readonly string name;
        public TreeAttribute(string n)
        {
            this.name = n;
        }
    }
}

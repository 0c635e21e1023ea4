/*
 * Marker attribute with no members, usable on classes only.
 */
using System;

namespace pure.ui
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIDllAttribute : Attribute { }
}

/*
 * Holds untyped delegates that get, set and copy one property, plus the property's type.
 */
using System;

namespace pure.refactor.property
{
    public class RuntimePropertyInfo
    {
        public Action<object, object> setter;
        public Func<object, object> getter;
        public Action<object, object> copier;
        public Type propertyType;
    }
}

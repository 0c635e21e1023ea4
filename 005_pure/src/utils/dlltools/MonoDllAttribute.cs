/*
 * Class attribute recording a name and a MonoDllTags value. The one-argument constructor sets the
 * tag to Server.
 */
using System;

namespace pure.utils.dlltools {
    [AttributeUsage(AttributeTargets.Class)]
    public class MonoDllAttribute : Attribute {
        public readonly string name;
        public readonly MonoDllTags tag;

        public MonoDllAttribute(string nameVal)
            : this(nameVal, MonoDllTags.Server) {
        }

        public MonoDllAttribute(string nameVal, MonoDllTags tagVal) {
            name = nameVal;
            tag = tagVal;
        }
    }
}

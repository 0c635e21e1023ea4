// Stand-in for the Aliyun OSS SDK's StringValueAttribute: the text form of an enum value
// (005_pure/src/Aliyun/OSS/OSSEnum.cs).
using System;

namespace Aliyun.OSS.Util
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringValueAttribute : Attribute
    {
        public string Value { get; }

        public StringValueAttribute(string value)
        {
            Value = value;
        }
    }
}

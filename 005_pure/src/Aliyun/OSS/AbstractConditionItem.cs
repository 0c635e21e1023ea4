/*
 * Abstract condition item whose subclasses each render themselves as JSON text.
 */
using Aliyun.OSS.Util;

namespace Aliyun.OSS
{
    internal abstract class AbstractConditionItem
    {
        public abstract string Jsonize();
    }
}

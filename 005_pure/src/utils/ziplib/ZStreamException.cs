/*
 * IOException subtype that carries only a message, for zip stream errors.
 */
using System.IO;

namespace pure.utils.ziplib
{
    public class ZStreamException : IOException
    {
        public ZStreamException(string s) : base(s)
        {
        }
    }
}

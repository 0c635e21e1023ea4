/*
 * Wraps a read delegate so one field can be read either typed as T through Read or boxed as object
 * through ReadObject; both pass the reader and string pool straight to the delegate and return its
 * result.
 */
using System.Collections.Generic;

namespace pure.refactor.serialize
{
    public class BinFieldReader<T> : IBinFieldReader

    {
        private readonly ReadCallBack _call;

        public BinFieldReader(ReadCallBack call)
        {
            _call = call;
        }

        public T Read(IByteReader ba, IList<string> stringPool)
        {
            return _call(ba, stringPool);
        }

        public object ReadObject(IByteReader ba, IList<string> stringPool)
        {
            return _call(ba, stringPool);
        }

        public delegate T ReadCallBack(IByteReader ba, IList<string> stringPool);
    }
}

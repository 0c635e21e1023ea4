namespace pure.refactor.serialize
{
    /// <summary>
    /// Reader over a byte buffer (or a slice of one); Decompress replaces the content with its
    /// unzipped form and reads on from its start.
    /// </summary>
    public class ByteReader : ByteArray
    {
        public ByteReader(byte[] bytes) : base(bytes)
        {
        }

        public ByteReader(byte[] bytes, int offset, int length)
        {
            WriteBytes(bytes, offset, length);
            Reset();
        }

        public void Decompress()
        {
            var bytes = ByteArrayTools.UnZip(ToBuffer());
            Clear();
            WriteBytes(bytes);
            Reset();
        }
    }
}

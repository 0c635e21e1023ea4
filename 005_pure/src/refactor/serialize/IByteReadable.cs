namespace pure.refactor.serialize
{
    /// <summary>
    /// Something filled from a byte buffer (a version record, an asset database).
    /// </summary>
    public interface IByteReadable
    {
        void Read(byte[] bytes);
    }
}

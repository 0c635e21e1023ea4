namespace Aliyun.OSS
{
    /// <summary>
    /// The grantee of an access control entry.
    /// </summary>
    public interface IGrantee
    {
        /// <summary>
        /// The grantee identifier.
        /// </summary>
        string Identifier { get; }
    }
}

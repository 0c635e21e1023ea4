namespace Aliyun.OSS.Common.Authentication
{
    /// <summary>
    /// The provider provides credentials to make requests.
    /// </summary>
    public interface ICredentialsProvider
    {
        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="creds">The credentials to set</param>
        void SetCredentials(ICredentials creds);

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <returns>Returns the credentials.</returns>
        ICredentials GetCredentials();
    }
}

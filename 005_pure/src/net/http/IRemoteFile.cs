using System;

namespace pure.net.http
{
    /// <summary>
    /// A remote file or asset download run by stepping Start; it reports to its request itself.
    /// </summary>
    public interface IRemoteFile : ILoadRunner, IDisposable
    {
    }
}

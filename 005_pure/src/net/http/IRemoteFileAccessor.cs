/*
 * Loader contracts. An ILoadRunner is driven as an IEnumerator and reports errors and byte counts.
 * A memory loader adds the downloaded bytes and text. A file loader takes a progress callback, a
 * thread policy and a retry count, and can be aborted or marked done.
 */
using System;

namespace pure.net.http
{
    public interface ILoadRunner : IDisposable
    {
        System.Collections.IEnumerator Start();

        bool error { get; }

        bool fatal { get; }

        long byteLoaded { get; }

        long byteTotal { get; }
    }

    public interface IRemoteMemoryLoader : ILoadRunner, IDisposable
    {
        byte[] data { get; }

        string text { get; }
    }

    public interface IRemoteFileLoader
    {
        void Load();

        void SetProgress(ProgressCallback cb);

        void SetThreadPolicy(LoadThreadPolicy p);

        void RetryCount(int v);

        void Abort();

        void MarkDone();

        bool done { get; }

        int errno { get; }

        string errmsg { get; }
    }
}

/*
 * Pools reusable byte blocks behind a single lock, which every pool operation holds.
 */
namespace pure.net.http
{
    using System.Collections.Generic;

    public static class RemoteBufferPool
    {
        static readonly object locker = new object();

        static Stack<byte[]> s_buff_pool;
        /// <summary>
        /// Freshly allocated blocks are 8 KiB, or 8192 bytes.
        /// </summary>
        const int BLOCK_SIZE = 8 * 1024;

        /// <summary>
        /// Returns how many pooled blocks were dropped; the stack is recreated on the next Obtain or Release.
        /// </summary>
        public static int Clear()
        {
            lock(locker)
            {
                if (s_buff_pool != null)
                {
                    int cnt = s_buff_pool.Count;
                    s_buff_pool.Clear();
                    s_buff_pool = null;
                    return cnt;
                }
            }
            return 0;
        }

        public static byte[] Obtain()
        {
            lock (locker)
            {
                if (s_buff_pool == null)
                {
                    s_buff_pool = new Stack<byte[]>();
                }
                // Returns the most recently released buffer if there is one, otherwise a fresh
                // block.
                return s_buff_pool.Count == 0 ? new byte[BLOCK_SIZE] : s_buff_pool.Pop();
            }
        }
        public static void Release(byte[] buffer)
        {
            lock (locker)
            {
                // Null buffers are ignored; lengths are not checked, so whatever is released is
                // what a later Obtain returns.
                if (buffer != null)
                {
                    if (s_buff_pool == null)
                    {
                        s_buff_pool = new Stack<byte[]>();
                    }
                    s_buff_pool.Push(buffer);
                }
            }
        }
    }
}

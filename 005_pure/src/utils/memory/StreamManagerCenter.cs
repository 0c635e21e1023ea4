/*
 * GetStream returns a new MemoryStream on each call. The caller owns the stream and should dispose
 * it.
 */
namespace pure.utils.memory
{
    public static class StreamManagerCenter
    {
        private static RecylableStreamManager manger = new RecylableStreamManager();
        /// <summary>
        /// 建议用using(var stream=StreamManagerCenter.GetStream())
        /// </summary>
        /// <returns></returns>
        public static System.IO.MemoryStream GetStream()
        {
            return new System.IO.MemoryStream();
        }
    }
}

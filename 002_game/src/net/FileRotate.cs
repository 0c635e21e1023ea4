using System;
using System.IO;
using game.entry;
using pure.utils.mathTools;

namespace game.net
{
    struct FileRotate
    {
        private string _file;
        private HashCode _hash;

        internal FileRotate(string f, HashCode h)
        {
            _file = f;
            _hash = h;
        }

        /// <summary>
        /// Returns true after copying and false when no such copy exists; errors from File.Copy are
        /// not caught.
        /// </summary>
        internal bool Rotate()
        {
            var cache = string.Format("{0}.{1}", _file, _hash);
            if (File.Exists(cache))
            {
                File.Copy(cache, _file, true);
                return true;
            }
            return false;
        }
    }
}

/*
 * Restores a file from a sibling copy whose name is the file name plus "." and the hash,
 * overwriting the original when that copy exists.
 */
namespace pure.net{
    using pure.utils.mathTools;
    using UnityEngine;
    using System.IO;
    
    internal struct FileRotate{
        string     _file;
        HashCode            _hash;
        internal FileRotate(string f , HashCode h) {
            _file = f;
            _hash = h;
        }
        

        /// <summary>
        /// Returns false and leaves the file untouched when no suffixed copy exists.
        /// </summary>
        internal bool Rotate() {
            var newFile     = $"{_file}.{_hash}";
            if (File.Exists(newFile)) {
                File.Copy(newFile , _file , true);
                return true;
            }
            return false;
        }

    }
}

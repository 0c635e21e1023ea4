/*
 * Serializable holder for a file path that converts implicitly to that path string.
 */
using System;

namespace pure.assetdb
{
    [Serializable]
    public class AssetPtr
    {
        public string file;
        public static implicit operator string(AssetPtr v)
        {
            return v.file;
        }
    }
}

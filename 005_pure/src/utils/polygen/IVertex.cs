using UnityEngine;

namespace pure.utils.polygen
{
    /// <summary>
    /// A polygon corner with a position.
    /// </summary>
    public interface IVertex
    {
        Vector3 ToVec();
    }
}

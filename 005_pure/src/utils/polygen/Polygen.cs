using System;
using UnityEngine;

namespace pure.utils.polygen
{
    /// <summary>
    /// A polygon kept as serialized data: its corner points in order.
    /// </summary>
    [Serializable]
    public class Polygen
    {
        public Vector2[] points = new Vector2[0];
    }
}

using UnityEngine;

namespace mono.terrain
{
    /// <summary>
    /// 地块
    /// </summary>
    public class TerrainPart : MonoBehaviour
    {
    }
}

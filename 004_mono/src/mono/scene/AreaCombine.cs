/*
 * Keeps two event areas and a list of polygons on one scene component, which starts out empty; no
 * code here reads them.
 */
using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// AREA 合并器
    /// </summary>
    public class AreaCombine : MonoBehaviour
    {
        public EventArea        areaA;
        public EventArea        areaB;
        public pure.utils.polygen.Polygen[]     polygens        = new pure.utils.polygen.Polygen[0];
    }
}

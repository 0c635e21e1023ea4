using game.debug;
using game.manager;
using UnityEngine;

namespace mono.test
{
    /// <summary>
    /// 场景调试模式
    /// </summary>
    public class SceneDebuger : MonoBehaviour
    {
    }
}

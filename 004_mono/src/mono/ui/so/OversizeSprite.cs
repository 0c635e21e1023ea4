using UnityEngine;

namespace mono.ui.so {
    /// <summary>
    /// 超大图分割资源
    /// </summary>
    [CreateAssetMenu(menuName = "创建超大图分割集")]
    public class OversizeSprite : pure.ui.OversizeSprite_Dll {
    }
}

using UnityEngine;

using pure.ui;

namespace mono.ui.so {
    /// <summary>
    /// 自定义的 Sprite 集合
    /// </summary>
    [CreateAssetMenu(menuName = "创建 Sprite 集")]
    public class SpriteCollection : pure.ui.SpriteCollection_Dll {
    }
}

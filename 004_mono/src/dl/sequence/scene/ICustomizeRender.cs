using UnityEngine;

namespace dl.sequence.scene {
    /// <summary>
    /// A renderer whose tint and material its owner sets and reads (the "custom interface" of
    /// SeqMeshRenderer_Dll).
    /// </summary>
    public interface ICustomizeRender {
        Color color { get; set; }

        Material material();
    }
}

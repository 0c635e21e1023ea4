using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// The image component of the UI. With forceRebuild set, every material change rebuilds the
    /// mesh too, for materials whose modifiers add vertex data (e.g. MapFow_Dll's uv1).
    /// </summary>
    public class PImage_Dll : ImageBase, IImage
    {
        [SerializeField] private bool _forceRebuild;

        public bool forceRebuild
        {
            get { return _forceRebuild; }
            set { _forceRebuild = value; }
        }

        public override void SetMaterialDirty()
        {
            base.SetMaterialDirty();
            if (_forceRebuild)
                SetVerticesDirty();
        }
    }
}

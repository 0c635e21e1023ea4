// Unity stand-in: UnityEngine.UI.RawImage, a MaskableGraphic showing a texture it keeps.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public override Texture mainTexture
        {
            // Unity falls back to the material's main texture before white; this stub goes
            // straight to white.
            get { return m_Texture != null ? m_Texture : s_WhiteTexture; }
        }
    }
}

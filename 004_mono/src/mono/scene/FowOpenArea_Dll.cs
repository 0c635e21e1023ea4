using UnityEngine;

namespace game.mono.fow
{
    /// <summary>
    /// Opens the fog of war once over the area within radius of this object when it is enabled,
    /// and hands the area back when it is disabled.
    /// </summary>
    public abstract class FowOpenArea_Dll : MonoBehaviour
    {
        public float radius = 10f;

        private FowFieldData _data;

        protected virtual void OnEnable()
        {
            if (radius <= 0) return;
            _data = new FowFieldData(transform.position, radius);
            FowEffect_Dll.Explore(_data);
        }

        protected virtual void OnDisable()
        {
            if (_data != null) FowEffect_Dll.ReleaseFOWFieldData(_data);
            _data = null;
        }
    }
}

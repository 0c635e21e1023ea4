using UnityEngine;

namespace game.mono.fow
{
    /// <summary>
    /// Reveals the fog of war within radius around this object while it is enabled, exploring
    /// again whenever it moves into another fog map cell.
    /// </summary>
    public abstract class FowExploror_Dll : MonoBehaviour
    {
        public float radius = 10f;

        private FowFieldData _data;
        private FowMapPos _cell;

        protected virtual void OnEnable()
        {
            _data = null;
        }

        protected virtual void Update()
        {
            if (radius <= 0) return;
            Vector3 pos = transform.position;
            var cell = FowEffect_Dll.WorldPositionToFOW(pos);
            if (_data != null && cell.x == _cell.x && cell.y == _cell.y) return;
            _cell = cell;
            if (_data == null) _data = new FowFieldData(pos, radius);
            _data.position = pos;
            _data.radius = radius;
            FowEffect_Dll.Explore(_data);
        }

        protected virtual void OnDisable()
        {
            if (_data != null) FowEffect_Dll.ReleaseFOWFieldData(_data);
            _data = null;
        }
    }
}

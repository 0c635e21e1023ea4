using UnityEngine;

namespace game.mono.fow {
    /// <summary>
    /// One sight source: the fog is opened within radius (world units) around position. The owner
    /// moves it, hands it to FowEffect_Dll.Explore and takes it back with ReleaseFOWFieldData.
    /// </summary>
    public class FowFieldData {
        public Vector3 position;
        public float radius;

        public FowFieldData(Vector3 position, float radius) {
            this.position = position;
            this.radius = radius;
        }

        public float radiusSquare => radius * radius;
    }
}

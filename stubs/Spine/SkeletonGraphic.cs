// Stand-in for Spine.Unity's SkeletonGraphic (the UI skeleton component): it steps its
// AnimationState every frame by the frame time scaled by timeScale; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public float timeScale = 1f;

        public AnimationState AnimationState { get; } = new AnimationState();

        private void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}

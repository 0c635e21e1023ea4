using pure.ticker;
using UnityEngine;

namespace game.mono.mono
{
    /// <summary>
    /// Shows the average fps against the target frame rate.
    /// </summary>
    public class FpsIndicator:MonoBehaviour
    {
        protected void OnGUI()
        {
            GUILayout.Label(string.Format("fps:{0:F1} / {1:F1}",GameTicker.averageFps,Application.targetFrameRate));
        }
    }
}

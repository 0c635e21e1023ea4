/*
 * Registers a log pool on its own RectTransform when enabled, using the id, interval, capacity and
 * mode set in the inspector.
 */
using UnityEngine;

namespace game.ui
{
    public abstract class LogSetting_Dll : MonoBehaviour
    {
        public enum Mode
        {
            ByTime, OnByOne,
        }

        public int id;

        public float interval = 0.5f;

        [Range(1, 50)]
        public int max = 1;

        public Mode mode = Mode.ByTime;

        protected void OnEnable()
        {
            // ByTime gives LogPool_Time and any other mode gives LogPool_One. Enabling again with
            // the same id throws unless ClearPool emptied the list in between.
            if (mode == Mode.ByTime)
            {
                LogManager.RegisterPool(new LogPool_Time(
                id,
                GetComponent<RectTransform>(), interval, max));
            }
            else
            {
                LogManager.RegisterPool(new LogPool_One(
                id,
                GetComponent<RectTransform>(), interval, max));
            }
        }
    }
}

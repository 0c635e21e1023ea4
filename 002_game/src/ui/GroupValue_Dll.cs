/*
 * Addresses an array of child value fields or GameObjects by integer key. ArrayValue_Dll passes
 * typed values on to elements that implement IValueField<T>, and GroupActive_Dll switches
 * GameObjects on and off. Keys outside the array are ignored on write and read back as default or
 * false.
 */
using pure.ui;
using UnityEngine.EventSystems;

namespace game.ui
{
    /// <summary>
    /// 分组值
    /// </summary>
    public abstract class GroupValue_Dll<T1, T2> : UIBehaviour, IValueField<T1, T2>
    {
        public abstract void SetValue(T1 key, T2 val);
        public abstract T2 GetValue(T1 key);
    }

    public abstract class ArrayValue_Dll<T> : GroupValue_Dll<int, T>, IValueField<T>
    {
        public UnityEngine.Component[] elements = new UnityEngine.Component[0];

        public override void SetValue(int key, T val)
        {
            if (key < 0 || key >= elements.Length)
                return;
            // Elements that do not implement IValueField<T> are skipped without any error.
            if (elements[key] is IValueField<T> v) v.SetValue(val);
        }

        public override T GetValue(int key)
        {
            if (key >= 0 && key < elements.Length && elements[key] is IValueField<T> v)
                return v.GetValue();
            return default;
        }

        /// <summary>
        /// Sends the same value to every element that accepts it.
        /// </summary>
        void IValueField<T>.SetValue(T val)
        {
            for (int i = 0; i < elements.Length; ++i)
                if (elements[i] is IValueField<T> t)
                    t.SetValue(val);
        }

        T IValueField<T>.GetValue()
        {
            // Reading through this interface always gives default(T); element values are read one
            // key at a time.
            return default;
        }
    }

    public abstract class GroupActive_Dll : GroupValue_Dll<int, bool>
    {
        public UnityEngine.GameObject[] elements = new UnityEngine.GameObject[0];

        public override void SetValue(int key, bool val)
        {
            if (key < 0 || key >= elements.Length)
                return;
            var go = elements[key];
            if (go) pure.utils.memory.GameObjectUtils.SetActive(go, val);
        }

        public override bool GetValue(int key)
        {
            if (key >= 0 && key < elements.Length)
            {
                var go = elements[key];
                // A missing or destroyed GameObject reads as inactive, and activeSelf ignores
                // whether the parents are active.
                return go && go.activeSelf;
            }

            return false;
        }
    }
}

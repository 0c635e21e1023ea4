/*
 * Shows the elements chosen by a single integer index and raises a change event with this object's
 * name whenever the index changes. In plain mode only the element at the index is active. In mask
 * mode the index is a bit set, and every element whose bit is set is active. The string value
 * looks elements up by their GameObject names.
 */
using System;
using pure.ui;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.refactor.attributes;
using pure.utils;
using pure.utils.memory;
using XLua;

namespace game.ui
{
    public abstract class GroupIndexVisible_Dll : UIBehaviour, IValueField<int>, IValueField<string>, ISelectableContainer, ILuaEvent
    {
        public GameObject[] elements = new GameObject[0];

        [SerializeField]
        private int _index;

        [SerializeField]
        private bool _maskable = false;

        void IValueField<int>.SetValue(int val)
        {
            set_index(val);
        }

        private void set_index(int val)
        {
            // Only a different value refreshes the elements and fires the event, so the serialized
            // starting index is not applied until the index first changes.
            if (_index != val)
            {
                _index = val;
                internal_update();
                _changeListener.Invoke(name);
            }
        }

        private void internal_update()
        {
            for (int i = 0; i < elements.Length; i++)
            {
                // Mask example: index 5 (binary 101) shows elements 0 and 2 and hides element 1;
                // in plain mode, index 5 shows only element 5.
                bool isActive = _maskable ? (1 << i) == (_index & (1 << i)) : _index == i;
                GameObjectUtils.SetActive(elements[i], isActive);
            }
        }

        void IValueField<string>.SetValue(string val)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i].name == val)
                {
                    set_index(i);
                    return;
                }
            }

            // An unknown name sets -1. In plain mode that hides every element; in mask mode every
            // bit of -1 is set, so every element is shown.
            set_index(-1);
        }

        string IValueField<string>.GetValue()
        {
            if (_index >= 0 && _index < elements.Length)
            {
                var go = elements[_index];
                if (go) return go.name;
            }

            // Returns an empty string when the index is out of range or the element has been
            // destroyed.
            return string.Empty;
        }

        public int GetValue()
        {
            return _index;
        }

        private SimpleEvent<string> _changeListener = new SimpleEvent<string>();

        public void RemoveAllListeners()
        {
            _changeListener.RemoveAllListeners();
        }

        public void AddListener(Action<string> action)
        {
            _changeListener.AddListener(action);
        }

        public void RemoveListener(Action<string> action)
        {
            _changeListener.RemoveListener(action);
        }

        public void AddListener(LuaFunction call)
        {
            _changeListener.AddListener(call.Action<string>);
        }

        public void RemoveListener(LuaFunction call)
        {
            _changeListener.RemoveListener(call.Action<string>);
        }

        public int selectedIndex
        {
            get { return _index; }
            set { set_index(value); }
        }

        public int length => elements.Length;
    }
}

/*
 * Keeps at most one target component enabled. Each instance registers its target when enabled and
 * unregisters it when disabled, and while unlocked the shared list enables only the most recently
 * added entry. Locking disables every entry until unlocking re-enables the latest one. The list is
 * static, so every subclass with the same T shares one list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game.mono.mono
{
    /// <summary>
    /// 保证场景里只存在一个target
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SoloComponent<T> : MonoBehaviour where T : Behaviour
    {
        class SoloList
        {
            private readonly List<T> _list = new List<T>();
            private bool _locked;

            internal void Add(T element)
            {
                // Re-adding an entry moves it to the end, which makes it the enabled one.
                if (_list.Contains(element)) {
                    _list.Remove(element);
                }

                _list.Add(element);
                perform();
            }

            internal void Remove(T element)
            {
                if (_list.Remove(element)) {
                    perform();
                }
            }

            private void perform()
            {
                set_index(_locked ? -1 : _list.Count - 1);
            }

            private void set_index(int idx)
            {
                // Walking backwards lets destroyed entries be removed without skipping any index.
                // With idx -1, every live entry is disabled.
                for (var i = _list.Count - 1; i >= 0; i--) {
                    var en = i == idx;
                    var el = _list[i];
                    if (!el) {
                        _list.RemoveAt(i);
                    }
                    else if (el.enabled != en) {
                        el.enabled = en;
                    }
                }
            }

            internal void LockList()
            {
                _locked = true;
                set_index(-1);
            }

            /// <summary>
            /// Keeps only the first left entries; left must lie within the list count for
            /// RemoveRange to succeed.
            /// </summary>
            internal void LockList(int left)
            {
                LockList();
                _list.RemoveRange(left, _list.Count - left);
            }

            internal void UnLockList()
            {
                _locked = false;
                perform();
            }
        }

        protected abstract T target { get; }
        private static readonly SoloList h_list = new SoloList();

        protected static void Lock()
        {
            h_list.LockList();
        }

        protected static void UnLock()
        {
            h_list.UnLockList();
        }

        public static void Lock(int leftCount)
        {
            h_list.LockList(leftCount);
        }

        protected virtual void OnEnable()
        {
            if (target) {
                h_list.Add(target);
            }
        }

        protected virtual void OnDisable()
        {
            if (target) {
                // Removed entries are no longer visited by the list, so the target is disabled
                // here.
                target.enabled = false;
                h_list.Remove(target);
            }
        }

        protected void Registe()
        {
            if (target) {
                h_list.Add(target);
            }
        }
    }
}

/*
 * Owns a "space" GameObject created under the space manager's world for one portrait, along with
 * the portrait actions running in it. RemoveAllChildren disposes the actions and returns each
 * child object to the pool. Dispose unregisters from the manager, clears the children and destroys
 * the root.
 */
#region

using System.Collections.Generic;
using game.mono.mono;
using pure;
using pure.ui;
using pure.utils.memory;
using UnityEngine;
using Debugger = pure.utils.debug.GlobalLogger;

#endregion

namespace game.ui
{
    public partial class PortraitSpace3D
    {
        public Transform world { get; private set; }

        public PortraitSpace3D(UIPortrait_Dll portrait, UISpaceManager_Dll spaceManager)
        {
            _portrait = portrait;
            _rectTransform = portrait.rectTransform;
            _manager = spaceManager;
            var go = new GameObject()
            {
                name = "space"
            };
            world = go.transform;

            // Parented keeping its world position, so the new object sits at the world origin
            // whatever the manager's transform.
            world.SetParent(_manager.world, true);
        }


        private void UpdateLayer(int ly)
        {
            world.SetLayRecruisive(ly);
        }

        public void RemoveAllChildren()
        {
            KillActions();
            if (!world) return;
            while (world.childCount > 0)
            {
                var ch = world.GetChild(0);

                GameObjectPool.Back(ch.gameObject);
                // The child is detached when it still sits under world after the pool call, so
                // childCount drops on every pass and the loop ends.
                if (ch && ch.parent == world)
                {
                    ch.SetParent(null, false);
                }
            }
        }

        private void KillActions()
        {
            // Each action is disposed, and then the array is dropped so a second call does
            // nothing.
            if (_actions != null)
            {
                for (int i = 0; i < _actions.Length; i++)
                {
                    _actions[i].Dispose();
                }

                _actions = null;
            }
        }

        public void Dispose()
        {
            // Unregisters first and clears the reference, so a repeated Dispose skips the manager.
            if (_manager)
            {
                _manager.Remove(this);
                _manager = null;
            }

            RemoveAllChildren();

            if (world)
                GameObjectUtils.DestroyImmediate(world.gameObject);
        }


        private UIPortrait_Dll _portrait;
        private RectTransform _rectTransform;
        private IPortraitAct[] _actions;
        private UISpaceManager_Dll _manager;
    }
}

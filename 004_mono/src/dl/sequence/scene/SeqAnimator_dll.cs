/*
 * Hosts a sequence controller on a GameObject and ties it to the Unity lifecycle. Awake hands it
 * the asset, OnEnable and OnDisable switch it on and off, and OnDestroy also detaches the asset.
 * Each frame, Update advances the controller with the object's Y rotation as orientation. It
 * raises OnChange with a SeqAnimEvent whenever the state, frame or direction changed. The
 * remaining members pass parameters, speed and slot reads straight to the controller.
 */
using System;
using game.ai.entity;
using pure.utils.animation;
using UnityEngine;

namespace dl.sequence.scene
{
    [System.Serializable]
    public delegate void SeqAnimatorChangeCallback(ref SeqAnimEvent args);

    /// <summary>
    /// Equals and == compare the same four fields: asset, state, direction and frame.
    /// </summary>
    public struct SeqAnimEvent
    {
        public SeqAsset_Dll asset;
        public SeqState state;
        public int dir;
        public int frame;

        public bool Equals(SeqAnimEvent other)
        {
            return Equals(asset, other.asset) && Equals(state, other.state) && dir == other.dir &&
                   frame == other.frame;
        }

        public override bool Equals(object obj)
        {
            return obj is SeqAnimEvent other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(asset, state, dir, frame);
        }

        public static bool operator ==(SeqAnimEvent a, SeqAnimEvent b)
        {
            return a.asset == b.asset && a.state == b.state && a.dir == b.dir && a.frame == b.frame;
        }

        public static bool operator !=(SeqAnimEvent a, SeqAnimEvent b)
        {
            return !(a == b);
        }
    }

    public abstract class SeqAnimator_Dll : MonoBehaviour, IAnimatorController
    {
        public SeqAnimatorChangeCallback OnChange;
        public SeqAsset_Dll asset;
        private SeqAnimatorController _controller = new SeqAnimatorController();
        public SeqAnimatorController.RenderInfo renderInfo => _controller.renderInfo;
        public int frame => _controller.frame;
        public int direction => _controller.direction;
        public SeqState state => _controller.state;

        protected void Awake()
        {
            // The controller receives the asset only here; assigning the public field later does
            // not reach it.
            _controller.asset = asset;
        }

        protected void OnEnable()
        {
            _controller.active = true;
        }

        public void SetValue(int hash, AnimatorControllerParameterType type, float v)
        {
            _controller.SetValue(hash, type, v);
        }

        public void CopyFrom(SeqAnimator_Dll src)
        {
            _controller.CopyFrom(src._controller);
        }

        public void SetMainFrame(int val)
        {
            _controller.SetMainFrame(val);
        }

        /// <summary>
        /// Reports the component's enabled state, not the controller's active flag.
        /// </summary>
        public bool active => isActiveAndEnabled;


        public float speed
        {
            get => _controller.speed;
            set => _controller.speed = value;
        }

        protected void Update()
        {
            // OnChange fires only when the controller's Update returns true. A fresh event is
            // built from the controller's current values and passed by ref.
            var check = _controller.Update(transform.eulerAngles.y);
            if (check && OnChange != null)
            {
                var arg = new SeqAnimEvent()
                {
                    asset = asset,
                    frame = _controller.frame,
                    dir = _controller.direction,
                    state = _controller.state
                };
                OnChange.Invoke(ref arg);
            }
        }

        public bool GetSlot(int hash, out AnimCollection.Slot slot)
        {
            return _controller.GetSlot(hash, out slot);
        }

        protected void OnDisable()
        {
            _controller.active = false;
        }

        protected void OnDestroy()
        {
            // Deactivating first reseeds slots while the asset is still set; nulling it afterwards
            // drops the current state.
            _controller.active = false;
            _controller.asset = null;
        }
    }
}

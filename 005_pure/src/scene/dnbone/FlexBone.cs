using System;
using System.Collections.Generic;
using UnityEngine;

namespace pure.scene.dnbone {
    /// <summary>
    /// One spring chain of a FlexSkeleton_Dll: every transform under root (but the skeleton's
    /// exclusions) is a particle that follows its parent with inertia, is pulled back to its rest
    /// pose by elasticity and stiffness, is pushed by gravity and force, keeps its length to the
    /// parent and is kept out of (or inside) the skeleton's colliders. The animated pose is read in
    /// Update, the chain is simulated in LateUpdate (FixedUpdate when animatePhysics) and written
    /// back to the transforms' rotations and positions.
    /// </summary>
    [Serializable]
    public class FlexBone {
        public Transform root;
        [Range(0, 1)] public float damping = 0.1f;
        [Range(0, 1)] public float elasticity = 0.1f;
        [Range(0, 1)] public float stiffness = 0.1f;
        public float radius;
        public Vector3 gravity = Vector3.zero;
        public Vector3 force = Vector3.zero;
        public bool animatePhysics;

        [NonSerialized] public FlexSkeleton_Dll skeleton;

        private sealed class Particle {
            public Transform transform;
            public int parent = -1;
            public Vector3 position;
            public Vector3 prevPosition;
            public Vector3 initLocalPosition;
            public Quaternion initLocalRotation;
        }

        private readonly List<Particle> _particles = new List<Particle>();
        private Vector3 _rootPrev;

        public void Start() {
            _particles.Clear();
            if (root) add_particles(root, -1);
            reset_particles();
        }

        public void OnEnable() {
            reset_particles();
        }

        public void OnDisable() {
            restore_pose();
        }

        /// <summary>The rest pose comes back each frame, so the animation sees the bones as authored.</summary>
        public void Update() {
            restore_pose();
        }

        public void FixedUpdate() {
            if (animatePhysics) simulate(Time.fixedDeltaTime);
        }

        public void LateUpdate() {
            if (!animatePhysics) simulate(Time.deltaTime);
            apply();
        }

        private void add_particles(Transform t, int parent) {
            if (skeleton != null && Array.IndexOf(skeleton.exclusions, t) >= 0) return;
            var p = new Particle {
                transform = t,
                parent = parent,
                initLocalPosition = t.localPosition,
                initLocalRotation = t.localRotation
            };
            _particles.Add(p);
            var index = _particles.Count - 1;
            for (int i = 0; i < t.childCount; i++) add_particles(t.GetChild(i), index);
        }

        private void reset_particles() {
            for (int i = 0; i < _particles.Count; i++) {
                var p = _particles[i];
                p.position = p.prevPosition = p.transform.position;
            }
            if (root) _rootPrev = root.position;
        }

        private void restore_pose() {
            for (int i = 0; i < _particles.Count; i++) {
                var p = _particles[i];
                p.transform.localPosition = p.initLocalPosition;
                p.transform.localRotation = p.initLocalRotation;
            }
        }

        private void simulate(float dt) {
            if (_particles.Count == 0 || dt <= 0) return;
            var scale = Mathf.Abs(root.lossyScale.x);
            // The root moves with its animation; the others move by inertia plus the outer forces.
            var rootMove = root.position - _rootPrev;
            _rootPrev = root.position;
            var accel = (gravity + force) * (scale * dt * dt);
            for (int i = 0; i < _particles.Count; i++) {
                var p = _particles[i];
                if (p.parent < 0) {
                    p.prevPosition = p.position;
                    p.position = p.transform.position;
                    continue;
                }
                var velocity = p.position - p.prevPosition;
                p.prevPosition = p.position + rootMove;
                p.position += velocity * (1 - damping) + accel + rootMove;
            }
            for (int i = 0; i < _particles.Count; i++) {
                var p = _particles[i];
                if (p.parent < 0) continue;
                var parent = _particles[p.parent];
                // the place this particle has in the rest pose, hung from where its parent is now
                var rest = parent.transform.TransformPoint(p.initLocalPosition);
                var restLength = (rest - parent.transform.position).magnitude;
                var target = parent.position + (rest - parent.transform.position);
                p.position += (target - p.position) * elasticity;
                // stiffness caps how far the particle may stray from the rest place
                var maxLength = restLength * (1 - stiffness) * 2;
                var off = p.position - target;
                if (off.magnitude > maxLength) p.position = target + off.normalized * maxLength;
                if (skeleton != null) {
                    var r = radius * scale;
                    var colliders = skeleton.colliders;
                    for (int c = 0; c < colliders.Length; c++) {
                        if (colliders[c] && colliders[c].enabled) colliders[c].Collide(ref p.position, r);
                    }
                }
                var dir = p.position - parent.position;
                var len = dir.magnitude;
                if (len > 0) p.position = parent.position + dir * (restLength / len);
            }
        }

        private void apply() {
            for (int i = 0; i < _particles.Count; i++) {
                var p = _particles[i];
                if (p.parent < 0) continue;
                var parent = _particles[p.parent];
                // a parent with one child turns to point at where the child went
                if (parent.transform.childCount == 1) {
                    var from = parent.transform.TransformDirection(p.initLocalPosition);
                    var to = p.position - parent.position;
                    parent.transform.rotation = Quaternion.FromToRotation(from, to) * parent.transform.rotation;
                }
                p.transform.position = p.position;
            }
        }
    }
}

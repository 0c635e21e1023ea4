/*
 * Base for renderers that drive one Unity GameObject from an entity's state. When entered as an
 * auxiliary it notifies watchers, attaches a renderability auxiliary and joins the main-thread
 * scene ticker. Each tick it syncs visibility, position, scale, rotation and renderer enable state
 * from the entity, writes bone data back, and then calls the subclass's OnTick. Component lookups
 * go through a per-type cache that OnModelChanged clears, and Exit runs OnExit once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.manager;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.core;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.memory;
using game.physic;
using pure.scene.asset;
using game.mono.data;

namespace game.ai.entity
{
    public abstract class RendererCore : IModelRenderer, ITicker
    {
        /// <summary>
        /// Lookups through this cache stay tied to the hierarchy as it was at the last
        /// OnModelChanged until that method is called again.
        /// </summary>
        ComponentCache _componentCache;
        
        [NonSerialized]
        public float faceCameraOffsetY = 0.1f;

        const float EPSILON = .0001f;
        public bool faceCamera
        {
            get { return _face; }
            set
            {
                _face = value;
                if (_face && _transform)
                {
                    // Turning faceCamera on applies the camera rotation at once. Turning it off
                    // leaves the current rotation in place until the entity's rotation next
                    // changes.
                    _transform.rotation = SceneCenter.cameraRotate*_rotate;
                }
            }
        }

        /// <summary>effect actions support angles when moving.(North - South Axis)</summary>
        public int supportAngle;

        public int angleOffset;

        public bool mirror;
        /// <summary>
        /// Full angle of the sector in which the model is mirrored; half of it is compared against
        /// the facing angle.
        /// </summary>
        public float mirrorSector;

        bool _visible = true;
        bool _face;
        float _alpha = 1;
        bool _active = true;
        GameObject _model;
        bool _exit;
        /// <summary>
        /// Set by any change to visibility, alpha, scale, model or active state; update_renderer
        /// then reapplies enabled to every Renderer.
        /// </summary>
        bool _renderDirty = true;
        bool _inview = false;
        Vector3 _position = Vector3.zero;
        Vector3 _scale = Vector3.one;
        Transform _transform;
        Quaternion _rotate;
        Quaternion _renderRotate;

        public IModelEntity entity { get; private set; }

        public GameObject model
        {
            get { return _model; }
            protected set
            {
                // Assigning a model activates it and copies its instance id to the entity as the
                // runtime id. The component cache is refreshed only by OnModelChanged.
                if (_model == value) return;

                _model = value;
                if (_model)
                {
                    GameObjectUtils.SetActive(_model, true);
                    update_runtime_id();
                }
                _renderDirty = true;
            }
        }

        void update_renderer()
        {
            if (_model == null) return;
            // A model counts as active only if it is visible, alpha is above zero and scale is
            // non-zero. For example, alpha 0 disables every Renderer even while visible is true.
            var act = _visible && _alpha > 0f && _scale.sqrMagnitude > 0f;
            if (act != _active)
            {
                _active = act;
                _renderDirty = true;
            }
            if (_renderDirty)
            {
                var rAry = this.GetComponentsInChildren<Renderer>();
                for (var i = 0; i < rAry.Count; i++)
                {
                    var render = rAry[i];
                    render.enabled = act;
                }
                _renderDirty = false;
            }
        }

        protected bool isDisposed { get; private set; }

        public bool visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                _renderDirty = true;
            }
        }

        public float alpha
        {
            get { return _alpha; }
            set
            {
                if (Math.Abs(_alpha - value) > EPSILON)
                {
                    _alpha = value;
                    _renderDirty = true;
                }
            }
        }

        public ColorMatrix colorTransform { get; set; }

        protected Transform transform
        {
            get { return _transform; }
            set
            {
                _transform = value;

                if (_transform)
                {
                    _position = _transform.position;
                    _rotate = _transform.rotation;
                    if (_rotate.eulerAngles == Vector3.zero)
                    {
                        _rotate = new Quaternion(0, 0, 0, 1);
                    }

                    _renderRotate = _rotate;

                    if (_face)
                    {
                        _transform.rotation = SceneCenter.cameraRotate*_rotate;
                    }
                }
            }
        }

        protected RendererCore()
        {
            _componentCache = new ComponentCache();
        }

        protected void OnModelChanged()
        {
            _componentCache.Clear();
            notify_watcher();
        }

        void notify_watcher()
        {
            if (entity == null) return;

            if (!model)
                return;

            using (var cp = new RecycleListVO<IEntityWatcher>())
            {
                model.GetComponentsInChildren(cp.list);
                foreach (var o in cp.list)
                {
                    o.OnEntityAwake(entity);
                }
            }
        }


        void IAuxiliary.SetEntity(IEntity val)
        {
            // When a model already exists, this also stores its instance id on the entity.
            entity = (IModelEntity) val;
            update_runtime_id();
        }

        void IAuxiliary.Enter()
        {
            notify_watcher();
            entity.Attach(new Aux_Renderbility());
            OnEnter();
            GameTicker.mainThreadSceneLife.Add(this);
        }

        protected virtual void OnEnter()
        {
        }

        void ITicker.Tick(double now)
        {
            // After Exit, a later tick only finishes disposal; do_exit is guarded so that OnExit
            // runs once.
            if (_exit)
            {
                do_exit();
                return;
            }

            // update_renderer reads the _visible and _scale values just set by the two steps
            // before it. OnTick runs last, with bones already refreshed.
            update_inview();
            update_transform();
            update_renderer();
            update_bone();
            OnTick();
        }

        void update_runtime_id()
        {
            if (!_model)
                return;

            if (entity == null)
                return;

            entity.runtimeId = _model.GetInstanceID();
        }

        void update_inview()
        {
            // The entity's visibility overrides the visible property, so a value set directly
            // lasts only until the entity's value differs from it.
            if (entity.visible != _visible || entity.inView != _inview)
            {
                _visible = entity.visible;
                _inview = entity.inView;
                _renderDirty = true;
            }
        }

        Vector3 _velocity;

        /// <summary>
        /// When supportAngle is set, the yaw is limited through VectorMath.LimitAngle with
        /// angleOffset. Errors are logged with the entity name instead of being thrown.
        /// </summary>
        void update_orient()
        {
            try
            {
                var quat = entity.rotate;
                if (supportAngle != 0)
                {
                    var angle = quat.eulerAngles;
                    angle.y = VectorMath.LimitAngle(angle.y, supportAngle, angleOffset);
                    quat = Quaternion.Euler(angle);
                }
                _rotate = quat;
                if (_rotate.eulerAngles == Vector3.zero)
                {
                    _rotate = Quaternion.identity;//执行动画时，防止对其有破坏.
                }
            }
            catch (Exception e)
            {
                GlobalLogger.Error(string.Format("{0}, {1}", entity.name, e));
            }
        }

        void update_transform()
        {
            update_orient();

            var position = entity.position;
            float sc = entity.scale;

            if (!_transform)
                return;

            if (_position != position)
            {
                Vector3 to;
                // Above 30 fps, the drawn position jumps straight to the entity position. At 30
                // fps or below it is smoothed with SmoothDamp using the ticker's smoothing time
                // and maximum speed, after first snapping if the gap exceeds 10 units.
                if (GameTicker.frameRate > 30)
                {
                    _position = position; //撕裂
                }
                else
                {
                    if ((position - _position).magnitude > 10)
                    {
                        _position = position;
                    }

                    var delay = GameTicker.moveSmooth;
                    var maxSpeed = GameTicker.moveMaxSpeed;

                    var distance = (_position - position).magnitude;
                    var delta = Vector3.SmoothDamp(_position, position, ref _velocity, delay, maxSpeed,
                        Time.deltaTime) - _position;
                    // For example, with the target 0.3 units away and a damped step of 0.5, the
                    // step is clamped to 0.3, so the position lands exactly on the target.
                    _position += Vector3.ClampMagnitude(delta, distance); //防止超开--拉扯
                }

                to = _position;
                if (faceCamera)
                {
                    to.y += faceCameraOffsetY;
                }
                _transform.position = to;
                // The drawn position, including the face-camera offset, is stored in the entity's
                // render collection.
                entity.renderCollection.renderPos = to;
            }

            var sca = Vector3.one*sc;

            // mirror action
            if (mirror)
            {
                // For example, mirrorSector 90 flips X when the forward vector rotated by the
                // orientation lies within 45 degrees of Vector3.left.
                var quat = Mathf.Repeat(entity.orientation, 360);
                if (Vector3.Angle((Vector3.left), (Vector3.forward).Rotate(quat)) < mirrorSector * .5f)//防止左右边的计算同一标准没有问题
                    sca.x *= -1;
            }

            if (sca != _scale)
            {
                _scale = sca;
                _transform.localScale = sca;
                _renderDirty = true;
            }

            if (_renderRotate != _rotate)
            {
                var quat = _rotate;
                if (faceCamera)
                {
                    quat = SceneCenter.cameraRotate*quat;
                }
                _transform.rotation = quat;
                _renderRotate = _rotate;
            }

            // Whenever a transform exists, this is written every tick, even if nothing changed,
            // using the smoothed position, current scale and last applied rotation.
            entity.boneCollection.main = new BoneCollection.Slot()
            {
                scale = _scale,
                rotate = _renderRotate,
                position = _position
            };
        }

        void update_bone()
        {
            // Bones come from the component cache, so bones added after the last OnModelChanged
            // are not seen.
            var bones = this.GetComponentsInChildren<FbxBone_Dll>();
            entity.boneCollection.Update(bones);
        }


        /// <summary>
        /// Returns the first cached bone whose object name matches exactly, or null.
        /// </summary>
        public FbxBone_Dll FindBone(string bone)
        {
            var arr = this.GetComponentsInChildren<FbxBone_Dll>();

            for (var i = 0; i < arr.Count; i++)
            {
                var o = arr[i].name;
                if (o == bone)
                    return arr[i];
            }

            return null;
        }

        /// <summary>
        /// Returns default when there is no model, or when called off the main thread for a type
        /// that is not cached yet.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!model)
            {
                return default(T);
            }

            return _componentCache.Get<T>(model);
        }

        public IList<T> GetComponentsInChildren<T>()
        {
            if (!model)
            {
                return EmptyArray<T>.Zero;
            }

            return _componentCache.GetList<T>(model);
        }

        protected abstract void OnTick();

        protected virtual void OnExit()
        {
            if (_model)
            {
                // The model goes back to GameObjectPool, and the transform reference is dropped.
                GameObjectPool.Back(_model);
                _transform = null;
            }

            GameTicker.mainThreadSceneLife.Remove(this);
        }

        public virtual IChildRenderer GetChildByName(string name)
        {
            return null;
        }

        public virtual bool rendering
        {
            // True only when the entity is in view and the last update left the renderers enabled.
            get { return _inview && _active; }
        }

        void do_exit()
        {
            if (!isDisposed)
            {
                OnExit();
                isDisposed = true;
            }
        }

        void IAuxiliary.Exit()
        {
            // _exit is marked before disposing, so any tick that still arrives does nothing
            // further.
            _exit = true;
            do_exit();
        }
    }
}

/*
 * A perspective camera controller that follows the newest assigned follower, or
 * SceneCenter.followTarget when none is assigned, through a follow action chosen by viewMode.
 * OnEnable takes the Camera component, strips data.ignoreLayers from its culling mask and
 * registers the controller as SceneCenter.camCtrl and mainCamera. MoveTo, UpdateFollow, Rotate and
 * ResetRotate each call update_action first; it builds the action for the current mode on first
 * use or after a mode change. The action then reads tuning from data and writes this component's
 * transform. UpdateFollow adds the shaker offset after following and removes it before the next
 * follow.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using game.physic;
using game.ui;
using pure.utils.mathTools;
using UnityEngine;

namespace game.cam
{
    public abstract partial class CameraSetting_Dll : MonoBehaviour, ICameraControl
    {
        /// <summary>
        /// Works as a stack of follow targets: AssignFollower appends a locker only if it is
        /// absent, and currentTarget reads the last element.
        /// </summary>
        List<IMovable> _follows = new List<IMovable>();
        /// <summary>
        /// OnEnable reads data.ignoreLayers and the follow actions read their tuning here, so data
        /// must be assigned before the component is enabled.
        /// </summary>
        public CamData_Dll data;


        /// <summary>
        /// 震动系统
        /// </summary>
        public CameraShaker shaker { get; }= new CameraShaker();
        /// <summary>
        /// The shake offset that was last added to the transform; UpdateFollow subtracts it first,
        /// so the follow action sees the unshaken position.
        /// </summary>
        Vector3 _shake;

        /// <summary>
        /// Assigned in OnEnable; every public move, follow and rotate call returns at once while it
        /// is unset.
        /// </summary>
        Camera _cam;

        /// <summary>
        /// Scanned in array order by get_zoom; the first entry whose type flags overlap the query
        /// wins.
        /// </summary>
        public MapZoom[] zooms = new MapZoom[1];
        public Sprite mapSprite;


        /// <summary>
        /// Example: assign A and then B, and the target is B; remove B and it is A; remove A and it
        /// falls back to SceneCenter.followTarget, which the callers below check for null.
        /// </summary>
        public IMovable currentTarget => this._follows.Count > 0 ? this._follows[this._follows.Count - 1] : SceneCenter.followTarget;

        Vector3 ICameraControl.position => this.transform.position;


        /// <summary>
        /// The Contains check in AssignFollower keeps each locker in the list at most once, so a
        /// single Remove takes it out entirely.
        /// </summary>
        void ICameraControl.RemoveFollower(IMovable locker)
        {
            _follows.Remove(locker);
        }

        void ICameraControl.AssignFollower(IMovable locker)
        {
            if (!_follows.Contains(locker)) _follows.Add(locker);
        }

        /// <summary>
        /// True while any follower is assigned, whatever SceneCenter.followTarget holds.
        /// </summary>
        bool ICameraControl.isLocked => _follows.Count > 0;

        /// <summary>
        /// Reads currentTarget.position directly, so a current target must exist when this is read.
        /// </summary>
        public Vector3 focusPosition => this.currentTarget.position;


        /// <summary>
        /// 摄像机射线碰撞面
        /// </summary>
        public Vector3 surface
        {
            // Casts a ray from the camera along its forward direction onto the plane y = 0.
            // Example: a camera at (0,10,0) tilted 45° down toward +z hits the plane about 14.14
            // units along the ray, at (0,0,10).
            get
            {
                //计算出射线的方向
                var dir = this.transform.forward;
                var origin = this.transform.position;
                var ray = new Ray(origin, dir.normalized);


                //得到平面接触点
                float distance;
                // The hit flag is ignored. A ray parallel to the plane yields distance 0, which
                // returns the camera position; a ray pointing away from the plane yields a
                // negative distance, a point behind the camera.
                new Plane(Vector3.up, 0).Raycast(ray, out distance);


                // The direction is normalized, so this is the point at that distance along the
                // ray.
                var touchPos = dir.normalized * distance + origin;

                return touchPos;
            }
        }

        protected void Awake()
        {
        }



        protected void OnEnable()
        {
            _cam = GetComponent<Camera>();
            // AND with the complement clears every layer bit set in ignoreLayers and keeps the
            // rest. Example: a mask of 0b1111 with ignoreLayers 0b0100 gives 0b1011. Running it
            // again on re-enable changes nothing.
            int mask = _cam.cullingMask;
            mask &= ~this.data.ignoreLayers;
            _cam.cullingMask = mask;


            // Each enable overwrites these globals, so the last camera enabled becomes the scene's
            // camera control.
            SceneCenter.camCtrl = this;
            SceneCenter.mainCamera = _cam;
        }

        #region interface

        public float elaticity { get; set; }
        public float rawOrthsize { get; set; }


        public Sprite GetMap()
        {
            return this.mapSprite;
        }

        /// <summary>
        /// Returns the zoom of the first entry that shares a flag with t. Example: entries [{type =
        /// A|B, zoom = 2}] and a query for B give 2. An empty array, or no overlap, gives 1.
        /// </summary>
        float get_zoom(MapSize t)
        {
            for (int i = 0; i < this.zooms.Length; i++)
            {
                MapZoom mz = this.zooms[i];
                if ((mz.type & t) != 0)
                {
                    return mz.zoom;
                }
            }

            //1代表普通地图
            return 1;
        }

        public float GetImageScale(MapSize type)
        {
            return this.get_zoom(type);
        }


        /// <summary>
        /// Serialized mode, TPS by default. Setting viewMode only stores the value; the action
        /// changes on the next call that runs update_action.
        /// </summary>
        [SerializeField]
        private CameraViewMode _vmode = CameraViewMode.TPS;
        CameraViewMode ICameraControl.viewMode
        {
            get { return this._vmode; }
            set { this._vmode = value; }
        }

        Transform ICameraControl.transform => base.transform;
        #endregion


        #region FOLLOWER

        /// <summary>
        /// The live follow action; it holds its own per-mode state, such as the FPS pitch and the
        /// TPS offset.
        /// </summary>
        private IFollowAction _action;
        /// <summary>
        /// The mode that _action was built for; update_action compares it with _vmode to spot a
        /// switch.
        /// </summary>
        private CameraViewMode _cmode;

        /// <summary>
        /// 根据viewMode来选择镜头位置
        /// </summary>
        void update_action()
        {
            // Rebuilds on first use (null action) or when the mode has changed. The old action is
            // exited before it is replaced, and the new one gets Enter(this) so it can reach the
            // transform and data. Any state the old action held is lost.
            if (this._cmode != this._vmode || this._action==null)
            {
                //退出上一个
                if (this._action != null)
                {
                    this._action.Exit();
                }

                this._cmode = this._vmode;

                switch (this._vmode)
                {
                    case CameraViewMode.BIRD:
                        this._action = new follow_bird();
                        break;
                    case CameraViewMode.TPS:
                        this._action = new follow_tps();
                        break;
                    case CameraViewMode.FPS:
                        this._action = new follow_fps();
                        break;
                    default:
                        // Throws for any CameraViewMode value other than BIRD, TPS and FPS.
                        throw new ArgumentOutOfRangeException();
                }


                //进入当前
                this._action.Enter(this);
            }
        }

        /// <summary>
        /// In TPS this places the camera without smoothing, in FPS it snaps to the eye position,
        /// and in BIRD it does nothing.
        /// </summary>
        public void MoveTo(IMovable t)
        {
            if (!this._cam) return;
            this.update_action();
            if (this._action != null)
            {
                this._action.MoveTo(t);
            }
        }

        /// <summary>
        /// Every follow action implements MoveTo(Vector3) as empty, so this call only creates or
        /// switches the action.
        /// </summary>
        public void MoveTo(Vector3 pos)
        {
            if (!this._cam) return;
            this.update_action();
            if (this._action == null) return;
            this._action.MoveTo(pos);
        }


        /// <summary>
        /// Runs once per update. Example: last frame's shake was (0.2,0,0). Subtracting it restores
        /// the followed position, the action moves the camera, and a fresh shake is added on top.
        /// </summary>
        public void UpdateFollow()
        {
            if (!this._cam) return;
            var target = this.currentTarget;
            if (target == null) return;
            this.update_action();
            if (this._action == null) return;

            // The shake offset goes on after following and comes off before the next follow.
            this.transform.position -= this._shake;
            this._action.Follow(target);
            // Zeroed because Get adds into the value it is given before averaging; this also means
            // nothing is subtracted next time when no shake entries remain.
            this._shake = Vector3.zero;
            float size = 0;
            // The size that Get returns is collected here but not applied to the perspective
            // camera.
            if (this.shaker.Get(ref this._shake, ref size)) this.transform.position += this._shake;
        }

        /// <summary>
        /// 旋转处理
        /// </summary>
        /// <param name="rot"></param>
        public void Rotate(CameraOrbit rot)
        {
            // Uses the same guards as UpdateFollow: no camera, no target or no action means no
            // rotation.
            if (!this._cam) return;
            var target = this.currentTarget;
            if (target == null) return;
            this.update_action();
            if (this._action == null) return;

            this._action.Rotate(target, rot);
        }


        /// <summary>
        /// Only TPS acts on this: it places the camera behind the entity's orientation. FPS and
        /// BIRD leave the camera as it is.
        /// </summary>
        public void ResetRotate()
        {
            if (!this._cam) return;
            var target = this.currentTarget;
            if (target == null) return;
            this.update_action();
            if (this._action == null) return;
            this._action.Reset(target);
        }



        /// <summary>
        /// 视角观察模式接口
        /// </summary>
        private interface IFollowAction
        {
            /// <summary>
            /// Called once, right after the action is built, with the owning setting; actions reach
            /// the transform and data through it.
            /// </summary>
            void Enter(CameraSetting_Dll setting);
            /// <summary>
            /// Called on the outgoing action before update_action replaces it.
            /// </summary>
            void Exit();


            void Rotate(IMovable t, CameraOrbit rot);
            void MoveTo(IMovable t);
            void MoveTo(Vector3 pos);
            void Follow(IMovable t);

            void Reset(IMovable t);
        }

        /// <summary>
        /// Every member is empty, so in BIRD mode these calls never move the camera.
        /// </summary>
        class follow_bird : IFollowAction
        {
            public void Enter(CameraSetting_Dll setting)
            {
            }

            public void Exit()
            {
            }

            public void Rotate(IMovable t, CameraOrbit rot)
            {
            }

            public void MoveTo(IMovable t)
            {
            }

            public void Follow(IMovable t)
            {
            }

            public void Reset(IMovable t)
            {
            }

            public void MoveTo(Vector3 pos)
            {
            }
        }

        /// <summary>
        /// 第一人称
        /// </summary>
        class follow_fps : IFollowAction
        {
            /// <summary>
            /// The owner from Enter; transform and data below both go through it.
            /// </summary>
            private CameraSetting_Dll _setting;
            private Transform transform
            {
                get { return this._setting.transform; }
            }
            /// <summary>
            /// The camera pitch lives only in this action, because the entity stores only yaw
            /// (orientation). It starts at 0 whenever a new FPS action is built.
            /// </summary>
            float _pitch;


            private CamData_Dll data => this._setting.data;

            public void Enter(CameraSetting_Dll setting)
            {
                _setting = setting;
            }

            public void Exit()
            {
            }

            /// <summary>
            /// Adds the orbit deltas to the entity's yaw and to the stored pitch, wraps values
            /// above 180 by subtracting 360, and clamps both to the data limits. Example:
            /// orientation 170 plus deltaYaw 30 gives 200, which wraps to -160 and stays inside the
            /// default yaw limit of -360 to 360. Targets that are not IModelEntity are ignored.
            /// </summary>
            public void Rotate(IMovable t, CameraOrbit rot)
            {
                IModelEntity model = t as IModelEntity;
                if (model == null) return;
                float yaw = model.orientation + rot.deltaYaw;
                float pitch = this._pitch + rot.deltaPitch;


                if (yaw > 180) yaw -= 360;
                if (pitch > 180) pitch -= 360;
                yaw = Mathf.Clamp(yaw, this.data.yawLimit.x, this.data.yawLimit.y);
                pitch = Mathf.Clamp(pitch, this.data.pitchLimit.x, this.data.pitchLimit.y);


                // Writing the yaw into the entity makes the entity turn with the camera; run reads
                // it back from there.
                model.orientation = yaw;
                this._pitch = pitch;
            }

            /// <summary>
            /// Places the camera at the eye point: rotation from the stored pitch and the entity's
            /// yaw, and position at the entity plus fpsOffset turned by that yaw. Targets that are
            /// not IModelEntity leave the camera where it is.
            /// </summary>
            void run(IMovable t)
            {
                IModelEntity model = t as IModelEntity;
                if (model == null) return;

                float yaw = model.orientation;

                Quaternion rotation = Quaternion.Euler(new Vector3(this._pitch, yaw, 0));

                transform.rotation = rotation;
                transform.position = model.position +
                                     VectorMath.Rotate(this.data.fpsOffset, yaw);
            }

            /// <summary>
            /// MoveTo and Follow both call run, so FPS has no smoothing.
            /// </summary>
            public void MoveTo(IMovable t)
            {
                run(t);
            }

            public void Follow(IMovable t)
            {
                run(t);
            }

            public void Reset(IMovable t)
            {
            }

            public void MoveTo(Vector3 pos)
            {
            }
        }

        /// <summary>
        /// 第三人称
        /// </summary>
        class follow_tps : IFollowAction
        {
            /// <summary>
            /// The action's owner; it is set in Enter before any other member is used.
            /// </summary>
            private CameraSetting_Dll _setting;

            //粗略计算的距离
            private Vector2 _backward;

            //摄像机方向向量
            private Vector3 _prehead;

            private Transform transform
            {
                get { return this._setting.transform; }
            }

            private CamData_Dll data => this._setting.data;

            /// <summary>
            /// Starts the offset at the data's default distance and height, then places the camera
            /// behind the current target. If that target is not an IModelEntity, Reset returns
            /// without moving anything.
            /// </summary>
            public void Enter(CameraSetting_Dll setting)
            {
                this._setting = setting;
                this._backward = new Vector2(this.data.distance, this.data.height);
                this.Reset(this._setting.currentTarget);
            }

            public void Exit()
            {
            }

            /// <summary>
            /// Orbits around the center point (target plus tpsOffset) and keeps the camera's
            /// current distance from it.
            /// </summary>
            public void Rotate(IMovable target, CameraOrbit rot)
            {
                Vector3 angle = this.transform.rotation.eulerAngles;
                // eulerAngles are in [0,360); shifting values above 180 down by 360 lets the clamp
                // ranges, such as pitch -120 to 120, compare correctly. Example: a pitch of 350
                // becomes -10.
                if (angle.x > 180) angle.x -= 360;
                if (angle.y > 180) angle.y -= 360;
                if (angle.z > 180) angle.z -= 360;

                float yaw = angle.y + rot.deltaYaw;
                float pitch = angle.x + rot.deltaPitch;


                yaw = Mathf.Clamp(yaw, this.data.yawLimit.x, this.data.yawLimit.y);
                pitch = Mathf.Clamp(pitch, this.data.pitchLimit.x, this.data.pitchLimit.y);


                Vector3 pos = target.position + this.data.tpsOffset;
                float distance = (this.transform.position - pos).magnitude;

                // Splits the current distance into height and horizontal parts by pitch. Example:
                // pitch 30° and distance 8 give y = 4 and x ≈ 6.93.
                this._backward.y = Mathf.Sin(pitch * Mathf.Deg2Rad) * distance;
                this._backward.x = Mathf.Cos(pitch * Mathf.Deg2Rad) * distance;

                // Past ±90° pitch (reachable with the default ±120 limits) the cosine turns
                // negative; flipping it keeps the camera on the back side of the target.
                if (this._backward.x < 0) //z可能为0
                {
                    this._backward.x = -this._backward.x;
                }


                // The center is stored here so the next move_to sees no movement and keeps this
                // orbit distance instead of blending back toward the defaults.
                this._prehead = pos;
                // The horizontal back vector is turned by yaw with VectorMath.Rotate, and the
                // height is then added.
                Vector3 vec3 = VectorMath.Rotate(Vector3.back * this._backward.x, yaw);
                vec3.y += this._backward.y;

                float maxDistance = this.data.tpsMaxDistance;
                if (vec3.magnitude > maxDistance)
                {
                    vec3 = vec3.normalized * maxDistance;
                }


                //摄像机位置
                Vector3 aimPos = pos + vec3;
                //障碍物检测器
                if (!fps_limit_position(target, ref aimPos, pos))
                {
                    return;
                }
                // Reached only when the obstacle check accepts aimPos, which it may have adjusted.
                // On rejection the camera stays put, but _backward and _prehead have already
                // changed.
                transform.position = aimPos;
                transform.LookAt(pos);
            }

            /// <summary>
            /// Places the camera at once, with no lerp from its old position.
            /// </summary>
            public void MoveTo(IMovable t)
            {
                this.move_to(t, false);
            }


            /// <summary>
            /// Smooths toward the target position by data.elaticity on each call.
            /// </summary>
            public void Follow(IMovable t)
            {
                this.move_to(t, true);
            }

            /// <summary>
            /// Puts the camera behind the entity's facing, using the current _backward lengths, and
            /// clamps to tpsMaxDistance. Targets that are not IModelEntity are ignored.
            /// </summary>
            public void Reset(IMovable target)
            {
                IModelEntity entity = target as IModelEntity;
                if (entity == null) return;


                //摄像机中心点
                Vector3 pos = target.position + this.data.tpsOffset;

                if (this._backward.x < 0) //z可能为0
                {
                    this._backward.x = -this._backward.x;
                }


                this._prehead = pos;
                // Yaw comes from entity.orientation here, whereas Rotate uses the camera's own
                // yaw.
                Vector3 dir = VectorMath.Rotate(Vector3.back * this._backward.x, entity.orientation);
                dir.y += this._backward.y;

                float maxDistance = this.data.tpsMaxDistance;
                if (dir.magnitude > maxDistance)
                {
                    dir = dir.normalized * maxDistance;
                }


                //摄像机位置
                Vector3 aimPos = pos + dir;
                //障碍物检测器
                if (!fps_limit_position(target, ref aimPos, pos))
                {
                    return;
                }
                transform.position = aimPos;
                transform.LookAt(pos);
            }

            public void MoveTo(Vector3 pos)
            {
            }

            /// <summary>
            /// 跟随镜头
            /// </summary>
            /// <param name="t"></param>
            /// <param name="tween"></param>
            private void move_to(IMovable t, bool tween)
            {
                //摄像机中心点
                Vector3 pos = t.position + this.data.tpsOffset;

                // Vector3 != uses Unity's approximate equality, so movements smaller than its
                // tolerance count as no movement.
                bool track_changed = this._prehead != pos;
                this._prehead = pos;


                //更新镜头与中心线之间的间距
                if (track_changed)
                {
                    // The offset is pulled back toward the defaults only while the target moves,
                    // so a distance set by Rotate holds as long as the target stands still.
                    Vector2 backward = new Vector2(this.data.distance, this.data.height);

                    // Example: _backward (4,2), defaults (7,3) and restoreElaticity 0.1 give (4.3,
                    // 2.1) after one moving frame.
                    Vector2 test = Vector2.Lerp(
                        this._backward,
                        backward,
                        this.data.restoreElaticity);
                    this._backward = test;
                }


                //得出偏移方向
                Vector3 head = this.transform.position;

                // Takes the direction from the target to the current camera position, through
                // VectorMath.ToVec2 and ToVec3, and scales it to the horizontal distance, so the
                // camera keeps its bearing and only its distance changes.
                Vector3 vec3 =
                    VectorMath.ToVec3(
                        VectorMath.ToVec2(head - t.position)
                    ).normalized * this._backward.x;
                vec3.y += this._backward.y;

                float maxDistance = this.data.tpsMaxDistance;
                // Caps the offset length at tpsMaxDistance; its direction is kept.
                if (vec3.magnitude > maxDistance)
                {
                    vec3 = vec3.normalized * maxDistance;
                }


                //摄像机位置
                Vector3 aimPos = pos + vec3;
                //障碍物检测器
                if (!fps_limit_position(t, ref aimPos, pos))
                {
                    return;
                }

                // Example: with elaticity 0.5 the camera covers half of the remaining gap on each
                // Follow; 1 snaps and 0 never moves. LookAt still aims at the exact center.
                if (tween)
                {
                    aimPos = Vector3.Lerp(
                        this.transform.position,
                        aimPos,
                        this.data.elaticity);
                }


                transform.position = aimPos;
                transform.LookAt(pos);
            }

           
            /// <summary>
            /// Checks the proposed camera position against obstacles. The result decides whether
            /// the caller moves the camera, and the physics scene may rewrite pos.
            /// </summary>
            static bool fps_limit_position(IMovable e, ref Vector3 pos, Vector3 look)
            {
                IModelEntity entity = e as IModelEntity;
                if (entity == null)
                {
                    // Without an entity or a navigation scene, the only limit is keeping the
                    // camera at or above y = 0.
                    if (pos.y < 0) pos.y = 0;
                    return true;
                }

                IPhysicScene physic = entity.navScene;
                if (physic == null)
                {
                    if (pos.y < 0) pos.y = 0;
                    return true;
                }
                // The scene's FindCameraPosition may adjust pos through the ref parameter, and its
                // return value is passed back to the caller.
                return physic.FindCameraPosition(ref pos, look);
            }
        }

        #endregion
    }
}

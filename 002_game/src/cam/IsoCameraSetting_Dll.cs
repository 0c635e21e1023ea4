/*
 * A fixed-angle camera in BIRD view that follows a target with smoothing and keeps its ground
 * footprint inside a scene rectangle derived from sceneSize and pixelPerUnit. Awake caches the
 * transform and sets up the camera once through ensure_camera: depth mode, culling mask, base
 * orthographic size, initial aim and registration for a SCENE type. UpdateFollow lerps the look
 * point toward the target, adds shake, sets the size and calls move_camera_to. move_camera_to
 * measures the visible ground rectangle with calculate_boundary and shifts the look point back
 * inside the scene. World2Map and Map2World convert between ground coordinates and map pixels
 * using the same viewing-angle factor.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using game.physic;
using game.ui;
using pure;
using pure.scene.enumerators;
using pure.utils.mathTools;
using UnityEngine;

namespace game.cam
{
    /// <summary>
    /// Unity makes sure a Camera exists on this object, so GetComponent in ensure_camera finds one.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public abstract class IsoCameraSetting_Dll : MonoBehaviour, ICameraControl
    {
        public DepthTextureMode depthMode;
        public IsoCamData_Dll data;

        public MapZoom[] zooms = new MapZoom[1];


        /// <summary>
        /// Pushed to the global shader float only in Awake.
        /// </summary>
        [Range(0, 1)] public float shadowIntensity = .5f;

        public Sprite mapSprite;
        /// <summary>
        /// Given in map pixels; dividing by pixelPerUnit gives world units. Example: 1024 / 40 =
        /// 25.6.
        /// </summary>
        public Vector2 sceneSize = new Vector2(1024, 1024);
        public int pixelPerUnit = 40;


        /// <summary>
        /// The last look point that move_camera_to accepted; it is stored before boundary clamping,
        /// so the smoothing works on the unclamped point.
        /// </summary>
        Vector3 _lookat;
        /// <summary>
        /// False until the first UpdateFollow, which jumps straight to the target instead of
        /// lerping.
        /// </summary>
        bool _started;
        Camera _camera;
        Transform _transform;
        /// <summary>
        /// The last orthographic size written; set_size uses it to skip writes that change nothing.
        /// </summary>
        float _currentSize;

        /// <summary>
        /// 摄像机跟随物
        /// </summary>
        List<game.physic.IMovable> _lockList=new List<IMovable>();

        public float elaticity { get; set; }
        public float rawOrthsize { get; set; }

        public Vector2 followOffset { get; set; }


        /// <summary>
        /// The ground rectangle visible after clamping, with x as world x and y as world z.
        /// </summary>
        public Rect renderArea { get; private set; }

        void ICameraControl.Rotate(CameraOrbit rot)
        {
        }

        void ICameraControl.ResetRotate()
        {
        }


        #region ctrls

        public Vector3 position => this.transform.position;

        public Vector3 focusPosition { get; private set; }


        /// <summary>
        /// The view is always reported as BIRD, and assignments are ignored.
        /// </summary>
        public CameraViewMode viewMode
        {
            get => CameraViewMode.BIRD;
            set {  }
        }

        #endregion

        protected void Awake()
        {
            _transform = transform;
            this.ensure_camera();
            // Without a data asset elaticity is 1, which UpdateFollow turns into a ratio of 0.01.
            this.elaticity = data ? data.elaticity : 1;
            Shader.SetGlobalFloat("pure_ShadowIntensity", this.shadowIntensity);
            Shader.SetGlobalColor("pure_WeatherColor", Color.white);

            
        }




        /// <summary>
        /// Runs its setup only once, guarded by _camera. rawOrthsize records the starting size as
        /// the base for set_size.
        /// </summary>
        private void ensure_camera()
        {
            if (_camera) return;
        
            _camera = base.GetComponent<Camera>();
            _camera.depthTextureMode = this.depthMode;

            int mask = _camera.cullingMask;
            if (this.data) mask &= ~this.data.ignoreLayers;
            _camera.cullingMask = mask;


            //摄像机初始大小
            this.rawOrthsize = _camera.orthographicSize;
            // The first move uses rotate = true, which aims the camera once with LookAt; after
            // that the orientation stays fixed.
            _currentSize = _camera.orthographicSize;

            // Without a data asset there is no height or distance to place the camera by, nor a
            // type to publish.
            if (!this.data) return;

            //刷新
            this.move_camera_to(Vector3.zero, true);


            // Only the SCENE camera publishes itself to SceneCenter; OnDestroy clears those fields
            // only if this instance still holds them.
            if (this.data.type == CameraType.SCENE)
            {
                SceneCenter.mainCamera = _camera;
                SceneCenter.camCtrl = this;


                // The object is renamed only in play mode.
                if (Application.isPlaying)
                {
                    this.gameObject.name = "__iso_cam_main__";
                }
            }
        }

        /// <summary>
        /// Requests more than 1 unit away from rawOrthsize are ignored, and so are near-equal ones.
        /// Example: with a base of 5, a shake size of 5.3 is applied and 6.5 is ignored. Because
        /// the shaker returns an average absolute size, entries whose size is far from the base,
        /// such as 0, leave the size untouched.
        /// </summary>
        void set_size(float val)
        {
            if (Mathf.Abs(rawOrthsize - val) > 1) return;
            if (!(Mathf.Abs(_currentSize - val) > .00001f)) return;

            _camera.orthographicSize = val;
            _currentSize = val;
        }

        /// <summary>
        /// Needs both data and the camera. A model whose attackCollection sets stopCameraLock
        /// freezes the camera for that frame.
        /// </summary>
        public void UpdateFollow()
        {
            if (!data || !_camera) return;
            var target = this.currentTarget;
            if (target == null) return;
            IModelEntity model = target as IModelEntity;
            if (model != null)
            {
                if (model.attackCollection.stopCameraLock)
                    return;
            }
            this.focusPosition = target.position; //精灵与摄像机的差值始终一致,以摄像机的聚焦点为参考,即摄像机与聚焦点相对位置不变
            if (model != null)
            {
                // For models the camera focuses on the render position rather than the logical
                // position.
                this.focusPosition = model.renderCollection.renderPos;
            }
            Vector3 aimPos = focusPosition + this.data.offset;

            //计算出目标位置

            Vector3 lookat;
            if (!_started)
            {
                lookat = aimPos;
                this._started = true;
            }
            else
            {
                // Example: elaticity 10 closes 10% of the gap per call and elaticity 100 snaps.
                // Because the step is per call, the speed depends on the call rate.
                float ratio = 0.01f*elaticity;
                lookat = Vector3.Lerp(this._lookat, aimPos, ratio);
            }

            var offset = Vector3.zero;
            float size = 0;
            //获得震动偏移
            if (this.shaker.Get(ref offset, ref size))
            {
                // The shake offset goes into the look point passed to move_camera_to, which stores
                // it as _lookat, so it also becomes the start of the next frame's lerp.
                lookat += offset;
                this.set_size(size);
            }
            else
            {
                // With no shake the base size is requested again, through the same set_size
                // guards.
                this.set_size(this.rawOrthsize);
            }

            this.move_camera_to(lookat);
        }


        /// <summary>
        /// Places the camera back by data.distance and up to look.y + data.height. distorsion is
        /// minus forward.y: for a camera tilted down it is the sine of the tilt, so about 0.707 at
        /// 45°.
        /// </summary>
        void move_camera_to(Vector3 look, bool rotate=false)
        {
            float height =look.y + data.height;
            float distorsion = -this._transform.forward.y;


            //计算地图边界
            var sceneRange = this.update_scene_size(distorsion);


            var range = new Rect();
            // calculate_boundary moves the transform to a trial spot. If the projection is not
            // usable, the method returns here: _lookat and renderArea stay unchanged and the
            // transform stays at that trial spot.
            if (!this.calculate_boundary(look, out range))
            {
                return;
            }
            this._lookat = look;

            //检查边界
            if (range.x < sceneRange.x)
            {
                //算出位移
                look.x -= range.x;
                // A negative left edge shifts the look point right by that amount. Example:
                // range.x = -2 gives look.x += 2. This matches the scene's left edge only because
                // sceneRange starts at 0.
                range.x = 0;
            }

            if (range.xMax > sceneRange.xMax)
            {
                //算出位移
                look.x -= range.xMax - sceneRange.xMax;
                // When the view runs past the right edge, the look point moves left by the
                // overshoot.
                range.x = sceneRange.xMax - range.width;
            }


            if (range.y < sceneRange.y)
            {
                //算出位移
                look.z -= range.y;
                range.y = 0;
            }

            if (range.yMax > sceneRange.yMax)
            {
                //算出位移
                look.z -= range.yMax - sceneRange.yMax;
                // The rectangle's y axis is world z, so depth overshoot moves look.z.
                range.y = sceneRange.yMax - range.height;
            }


            //头顶观察的最佳距离,以俯瞰方向无缝隙
            Vector3 pos = look;
            // The same placement that calculate_boundary tried, but from the clamped look point.
            pos += Vector3.back*data.distance;
            pos.y = height;

            this._transform.position = pos;

            if (rotate)
            {
                this._camera.transform.LookAt(look);
                
                // Rebuilds the rotation from forward and up after LookAt and publishes it as
                // SceneCenter.cameraRotate.
                Quaternion rotation = Quaternion.LookRotation(this._transform.forward, this._transform.up);
                SceneCenter.cameraRotate = rotation;
            }
            // Records the footprint after clamping.
            this.renderArea = range;
        }




        /// <summary>
        /// 计算区域的矩形
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="r"></param>
        bool calculate_boundary(Vector3 pos, out Rect r)
        {
            // Sets r to zero so the out value is defined on the early false returns.
            r = Rect.zero;

            pos += Vector3.back * data.distance;
            pos.y += data.height;

            // The camera has to sit at the trial spot so that ViewportToWorldPoint reports that
            // spot's corners.
            this._transform.position = pos;

            Matrix4x4 m = _camera.projectionMatrix;

            // A NaN projection matrix makes the corner points meaningless, so the check gives up.
            if (VectorMath.IsNaN(ref m))
            {
                return false;
            }

            //计算出四个角点
            frustum[0] = this._camera.ViewportToWorldPoint(new Vector3(0, 0));
            // Takes the viewport corners at depth 0, the points on the camera plane, in the order
            // bottom-left, bottom-right, top-right, top-left.
            frustum[1] = this._camera.ViewportToWorldPoint(new Vector3(1, 0));
            frustum[2] = this._camera.ViewportToWorldPoint(new Vector3(1, 1));
            frustum[3] = this._camera.ViewportToWorldPoint(new Vector3(0, 1));

            // If all four corners land exactly at the origin, they are taken as no usable result.
            if (frustum[0] == Vector3.zero
                && frustum[1] == Vector3.zero
                && frustum[2] == Vector3.zero
                && frustum[3] == Vector3.zero
                )
            {
                return false;
            }


            // Projects each corner along the view direction onto y = 0, which gives the ground
            // footprint of this projection.
            var plane = new Plane(Vector3.up, 0);
            Vector3 dir = this._transform.forward;
            for (int i = 0; i < 4; i++)
            {
                Ray ray = new Ray(frustum[i], dir);
                float f;
                plane.Raycast(ray, out f);
                frustum[i] = ray.GetPoint(f);

                //最终只要x与z坐标
                frustum[i] = new Vector3(frustum[i].x, frustum[i].z, 0);
            }

            // Passes the four (x, z) points to RectMath2F.CaculateBoundary to get r.
            r = RectMath2F.CaculateBoundary(frustum);


            return true;
        }

        /// <summary>
        /// 场景尺寸
        /// </summary>
        Rect update_scene_size(float distorsion)
        {
            // The scene depth is divided by the viewing factor. Example: 1024×1024 pixels at 40
            // per unit with distorsion 0.5 gives a 25.6 × 51.2 rectangle starting at the origin.
            return new Rect(
                0,
                0,
                this.sceneSize.x / this.pixelPerUnit,
                this.sceneSize.y / this.pixelPerUnit / distorsion);
        }

        /// <summary>
        /// Example: with height 3 and distance 7 the factor is 3 / √58 ≈ 0.394. World (10,0,10)
        /// becomes map (400, ≈157.6) at 40 pixels per unit.
        /// </summary>
        public Vector2 World2Map(Vector3 pos)
        {
            Vector3 dis = new Vector3(0, data.height, data.distance).normalized;
            Vector2 p = new Vector2
            {
                x = pos.x,
                y = pos.z * dis.y
            };
            p *= pixelPerUnit;
            return p;
        }

        /// <summary>
        /// The inverse of World2Map: it divides map y by the same factor and returns y = 0, so a
        /// round trip drops the world height.
        /// </summary>
        public Vector3 Map2World(Vector2 pos)
        {
            Vector3 dis = new Vector3(0, data.height, data.distance).normalized;
            Vector3 p = new Vector3
            {
                x = pos.x,
                y = 0,
                z = pos.y/dis.y
            };
            p /= pixelPerUnit;
            return p;
        }


        public Sprite GetMap()
        {
            return this.mapSprite;
        }

        float get_zoom(MapSize t)
        {
            for (int i = 0; i < this.zooms.Length; i++)
            {
                MapZoom mz = this.zooms[i];
                if ((mz.type & t)!=0)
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

        public float GetCoordiatorScale(MapSize type)
        {
            // Map sprite width in pixels over sceneSize.x, times the zoom. Example: 512 / 1024 =
            // 0.5, and zoom 2 gives 1. Without a sprite the base factor is 1.
            float factor = this.mapSprite ? this.mapSprite.rect.width / this.sceneSize.x : 1f;
            factor *= this.get_zoom(type);
            return factor;
        }


        public Vector3 surface
        {
            get
            {
                //计算出射线的方向
                var dir = this.transform.forward;
                var origin = this.transform.position;
                var ray = new Ray(origin, dir.normalized);


                //得到平面接触点
                float distance;
                new Plane(Vector3.up, 0).Raycast(ray, out distance);


                var touchPos = dir.normalized * distance + origin;

                return touchPos;
            }
        }

        /// <summary>
        /// A null target is ignored.
        /// </summary>
        public void MoveTo(IMovable tgt)
        {
            if (tgt == null) return;
            MoveTo(tgt.position);
        }

        /// <summary>
        /// Jumps with no lerp. move_camera_to stores the result as _lookat, so the next
        /// UpdateFollow blends from here.
        /// </summary>
        public void MoveTo(Vector3 pos)
        {
            this.focusPosition = pos;
            Vector3 aimPos = pos + this.data.offset;
            this.move_camera_to(aimPos);
        }
        public Rect CalcSceneSize()
        {
            // dist.y equals minus forward.y when the camera looks from (0, height, -distance)
            // toward its look point, so this gives the same rectangle as move_camera_to in that
            // case.
            Vector3 dist = new Vector3(0, data.height, data.distance).normalized;
            Vector3 distorsion = Vector3.one;
            distorsion.z = dist.y;

            return this.update_scene_size(distorsion.z);
        }

        /// <summary>
        /// 震动系统
        /// </summary>
        public CameraShaker shaker { get; }= new CameraShaker();

        /// <summary>
        /// Stack semantics: the last assigned locker wins, and SceneCenter.followTarget is the
        /// fallback.
        /// </summary>
        public IMovable currentTarget => this._lockList.Count>0 ? this._lockList[this._lockList.Count - 1] : SceneCenter.followTarget;
        public void AssignFollower(game.physic.IMovable locker)
        {
            if (!_lockList.Contains(locker)) _lockList.Add(locker);
        }

        public void RemoveFollower(game.physic.IMovable locker)
        {
            _lockList.Remove(locker);
        }

        public bool isLocked => _lockList.Count>0;


        protected void OnDestroy()
        {
            // Clears the SceneCenter fields only if this instance still holds them, so destroying
            // another camera leaves the active one registered.
            if (this == SceneCenter.camCtrl)
            {
                SceneCenter.camCtrl = null;
                SceneCenter.mainCamera = null;
            }
        }

        /// <summary>
        /// A shared scratch buffer for every instance; it holds the four corners only during a
        /// single calculate_boundary call.
        /// </summary>
        static readonly Vector3[] frustum=new Vector3[4];

        Transform ICameraControl.transform => base.transform;
    }
}

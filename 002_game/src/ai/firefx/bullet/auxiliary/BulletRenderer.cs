/*
 * Shows a bullet with a pooled prefab and keeps that object in step with the bullet. The first
 * Tick creates a build iterator that Tick advances by hand. The build takes the prefab from the
 * pool cache or loads it, spawns it under the bullet's space and applies the cached transform and
 * visibility. Until the build ends, Tick does nothing else. After that it syncs the transform,
 * starts the effect once the bullet is playing, and follows the bullet's time scale and
 * visibility. Exit returns the object to the pool.
 */
using System;
using System.Collections;
using game.ai.firefx.interfaces;
using pure.assetdb;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.ticker;
using pure.utils.fileTools;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.firefx.bullet.auxiliary
{
    public class BulletRenderer : IAuxInternalTick, IAuxiliary, ITicker
    {
        public int idx;
        public GameObject gameObject { get; private set; }
        /// <summary>
        /// These cached values mirror what was last written to the transform, so updates write only
        /// on change and build can apply them to a freshly spawned object.
        /// </summary>
        private Vector3 _scale = Vector3.one;
        private bool _visible = true;
        private readonly string _asset;
        private IBullet _bullet;
        private Transform _transform;
        private FxBulletPrefab_Dll _fx;
        private Vector3 _position;
        private Quaternion _rotate;
        private bool _played;
        public bool mirror;
        public float mirrorSector;
        public bool faceCamera;
        public int supportAngle;
        public float angleOffset;

        public BulletRenderer(string asset)
        {
            _asset = asset;
        }

        /// <summary>
        /// Only IBullet entities are accepted. The bullet's name is the asset path until build
        /// replaces it with the prefab's name.
        /// </summary>
        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            _bullet = entity as IBullet;
            if (_bullet == null)
            {
                throw new Exception($"{entity} is not IBullet");
            }

            _bullet.name = _asset;
        }

        void IAuxiliary.Enter()
        {
        }

        private IEnumerator _building;
        private bool _built;

        /// <summary>
        /// The pool cache is looked up by the file name from the asset path. A fresh load is polled
        /// once per Tick, by yielding null until isDone.
        /// </summary>
        private IEnumerator build()
        {
            var p = FileTools.GetFileName(_asset);
            GameObject prefab;
            
            if (!GameObjectPool.TryGetPrefab(p, LifeMode.SceneLife, out prefab))
            {
                var loader = AssetUtils.Load<GameObject>(_asset);
                while (!loader.isDone)
                {
                    yield return null;
                }

                prefab = loader.asset;
                // A missing prefab logs an error and ends the build with no object. _transform
                // then stays null, so each later Tick returns early.
                if (!prefab)
                {
                    pure.utils.debug.GlobalLogger.Error($"bullet[{_bullet.controller.sourceKey}] render {_asset} lost");
                    yield break;
                }
            }

            var go = GameObjectPool.Get(prefab, LifeMode.SceneLife);
            _bullet.name = prefab.name;
            _transform = go.transform;
            _fx = go.GetComponentInChildren<FxBulletPrefab_Dll>();
            // The object is parented without keeping its world pose; the cached position and
            // rotation are then written in world space.
            _transform.SetParent(_bullet.space, false);
            if (_bullet.sycnLayer)
            {
                _transform.SetLayRecruisive(_bullet.spaceLayer);
            }

            gameObject = go;
            _transform.position = _position;
            _transform.rotation = _rotate;
            _transform.localScale = _scale;
            GameObjectUtils.SetActive(gameObject, _visible);
        }

        /// <summary>
        /// Runs at most once, after the build and once the bullet reports playing. It pushes the
        /// transform and the time scale before Play, so the effect starts in place and at the right
        /// speed.
        /// </summary>
        private void try_play()
        {
            if (!_bullet.playing) return;
            if (!gameObject) return;
            if (_played) return;
            _played = true;
            update_transform();
            GameObjectUtils.SetActive(gameObject, _visible);
            if (_fx)
            {
                update_timescale();
                _fx.Play();
            }
        }

        /// <summary>
        /// A nonzero supportAngle limits the yaw through LimitAngle with angleOffset. A rotation
        /// whose Euler angles are all zero is replaced by identity.
        /// </summary>
        private Quaternion update_orient(Quaternion rot)
        {
            if (supportAngle != 0)
            {
                var v = rot.eulerAngles;
                v.y = VectorMath.LimitAngle(v.y, supportAngle, angleOffset);
                rot = Quaternion.Euler(v);
            }

            if (rot.eulerAngles == Vector3.zero)
            {
                rot = Quaternion.identity;
            }

            return rot;
        }

        private void update_transform()
        {
            if (!_transform) return;
            // Unity's Vector3 equality is approximate, so very small moves are not written.
            if (_position != _bullet.position)
            {
                _position = _bullet.position;
                _transform.position = _position;
            }

            var rot = update_orient(_bullet.rotate);
            if (_rotate != rot)
            {
                _rotate = rot;
                var final = _rotate;
                // The camera rotation is applied only when the bullet's rotation changes, so a
                // camera turn alone does not re-orient the object.
                if (faceCamera)
                {
                    final = game.manager.SceneCenter.cameraRotate * final;
                }

                _transform.rotation = final;
            }

            var final_scale = Vector3.one * _bullet.scale;
            // When the bullet's yaw direction lies within half of mirrorSector of Vector3.left,
            // the z scale is flipped. Example: a mirrorSector of 90 covers directions within 45
            // degrees of left.
            if (mirror)
            {
                var angle = Mathf.Repeat(_bullet.rotate.eulerAngles.y, 360f);
                if (Vector3.Angle(Vector3.left, VectorMath.Rotate(Vector3.forward, angle)) < mirrorSector * 0.5f)
                {
                    final_scale.z *= -1;
                    // With the local scale set to one, worldToLocalMatrix converts the flipped
                    // scale through the parents alone. The cached _scale is then put back so the
                    // change check below decides what gets written.
                    _transform.localScale = Vector3.one;
                    final_scale = _transform.worldToLocalMatrix.MultiplyVector(final_scale);
                    _transform.localScale = _scale;
                }
            }

            if (_scale != final_scale)
            {
                _scale = final_scale;
                _transform.localScale = final_scale;
            }
        }

        private void update_timescale()
        {
            if (!_fx) return;
            var local_scale = _bullet.timeScale.GetScale(_bullet.timeScaleType);
            // The 0.0001 tolerance keeps SetTimeScale from being called every tick for float
            // noise.
            if (Math.Abs(local_scale - _fx.timeScale) > 0.0001f)
            {
                _fx.SetTimeScale(local_scale);
            }
        }

        private void update_visible()
        {
            if (_visible == _bullet.visible) return;
            _visible = _bullet.visible;
            if (gameObject)
            {
                GameObjectUtils.SetActive(gameObject, _visible);
            }
        }

        /// <summary>
        /// Advances the build by one step per call and returns true while steps remain.
        /// </summary>
        private bool processing()
        {
            if (_building != null)
            {
                if (!_building.MoveNext())
                {
                    _building = null;
                }
            }

            return _building != null;
        }

        void ITicker.Tick(double now)
        {
            // Once exited, every Tick runs do_exit again and never starts or resumes the build.
            if (_exited)
            {
                do_exit();
                return;
            }

            // _built makes sure the build starts only once; a failed load is not retried.
            if (!_built)
            {
                _built = true;
                _building = build();
            }

            if (processing()) return;
            if (!_transform) return;
            update_transform();
            try_play();
            update_timescale();
            update_visible();
        }

        /// <summary>
        /// The effect's time scale goes back to 1 before Stop, so the pooled effect returns at
        /// normal speed. The object then goes back to the pool and all references are dropped.
        /// </summary>
        private void do_exit()
        {
            if (_fx)
            {
                _fx.SetTimeScale(1);
                _fx.Stop();
            }

            if (gameObject) GameObjectPool.Back(gameObject);
            gameObject = null;
            _transform = null;
            _fx = null;
        }

        private bool _exited;

        /// <summary>
        /// Cleans up at once and sets _exited, so any later Tick repeats the cleanup instead of
        /// building.
        /// </summary>
        void IAuxiliary.Exit()
        {
            _exited = true;
            do_exit();
        }
    }
}

/*
 * Wraps a native navigation scene built from a Navigator_Dll's byte buffer. Over it, the class
 * offers path finding, ray and sweep queries, surface and triangle lookups, terrain and jump-path
 * settings, and a per-frame agent avoidance step. For dynamic scenes, each query moves world-space
 * inputs into the scene's local space with a cached matrix pair that Update refreshes, and moves
 * returned points back. Every native call runs inside a Locker that counts in-flight calls in
 * _cntlock. Disposal clears _ptr first, then waits for that count to reach zero before freeing the
 * native scene, while methods check _ptr and return a fallback once the scene is gone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using game.ai.entity;
using game.ai.firefx.interfaces;
using pure.physic;
using pure.refactor.serialize;
using pure.utils;
using pure.utils.debug;

using UnityEngine;

namespace game.physic
{
    using ScenePtr      = IntPtr;

    public sealed partial class NavScene : IPhysicScene, IDisposable
    {
        /// <summary> c++ 内存数据 </summary>
        private ScenePtr _ptr;
        /// <summary>
        /// Number of native calls currently inside a Locker. It is raised and lowered with
        /// Interlocked so that do_dispose can wait for it to drain.
        /// </summary>
        private int _cntlock;
        /// <summary>
        /// Staging arrays for update_agents, static and therefore shared by every NavScene. They
        /// start at 100 slots, are replaced by a larger array when a frame needs more, and are
        /// never shrunk.
        /// </summary>
        private static cpp_agent[] agent_stream = new cpp_agent[100];
        private static cpp_bullet[] bullet_stream = new cpp_bullet[100];
        /// <summary>
        /// 缓冲区大小，用于快速解析nav图
        /// </summary>
        private const int BUFFER_SIZE = 4096;

        /// <summary>
        /// Bounds reported by the native side when the scene is created. Layer-0 navigators use
        /// this to size the default AOI.
        /// </summary>
        public Rect rect{ get; private set; }

        public Navigator_Dll navigator { get; }

        public Transform transform { get; }

        public NavType navType { get; }

        public short layer { get; }

        /// <summary>
        /// For static scenes both matrices stay identity. For dynamic ones they are captured in the
        /// constructor and refreshed by Update.
        /// </summary>
        public Matrix4x4 worldToLocal { get { return _world_to_local; } }

        public Matrix4x4 localToWorld { get { return _local_to_world; } }

        public bool dynamic { get; }

        /// <summary>
        /// True whenever no native scene is held, which is the same test that disposed uses.
        /// </summary>
        public bool error { get { return _ptr == ScenePtr.Zero; } }

        private Matrix4x4 _world_to_local = Matrix4x4.identity;

        private Matrix4x4 _local_to_world = Matrix4x4.identity;

        public NavScene(Navigator_Dll nav)
        {
            navigator = nav;
            transform = nav.transform;
            layer     = nav.layer;
            navType   = nav.type;
            dynamic   = navType == NavType.Dynamic;

            if (dynamic)
            {
                _world_to_local = transform.worldToLocalMatrix;
                _local_to_world = transform.localToWorldMatrix;
            }

            // init needs navigator to be set first, because it reads navigator.storeData.
            init();
        }

        private unsafe void init()
        {
            Rect _r = default(Rect);

            var _buff = navigator.storeData;

            // The buffer is pinned so the native side can read it in place. A null scene pointer
            // makes the constructor throw, so rect is only assigned after a successful creation.
            fixed (byte* ptr = _buff)
            {
                this._ptr = NavDll.nav_init_scene(ptr, _buff.Length, ref _r);

                if (this._ptr == ScenePtr.Zero)
                {
                    throw new Exception("Nav init error");
                }

                this.rect = _r;
            }
        }

        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization. It frees
        /// the native scene through the same do_dispose path.
        /// </summary>
        ~NavScene()
        {
            this.do_dispose();
        }

        /// <summary>
        /// For dynamic scenes, ctx.source and ctx.destiny are rewritten into local space before
        /// find_path. A scene without a native pointer yields ScenePointError and a null path.
        /// </summary>
        public PathFoundResult FindPath(PathFindContext ctx, UnsafeByteWriter excludes, out NavCppPath[] path)
        {
            if (_ptr == ScenePtr.Zero)
            {
                path = null;
                return PathFoundResult.ScenePointError;
            }
            
            // Locker throws if the scene was disposed between the pointer check above and this
            // point. In that window callers see an exception instead of the fallback result.
            using(new Locker(this))
            {
                if (dynamic)
                {
                    ctx.source = _world_to_local.MultiplyPoint(ctx.source);
                    ctx.destiny = _world_to_local.MultiplyPoint(ctx.destiny);
                }

                return find_path(_ptr, ctx, excludes, out path);
            }
        }

        /// <summary>
        /// Must be called whenever a dynamic scene's transform moves. Queries made in between use
        /// the matrices captured at the last call.
        /// </summary>
        public void Update()
        {
            if (dynamic)
            {
                _local_to_world = this.transform.localToWorldMatrix;
                _world_to_local = this.transform.worldToLocalMatrix;
            }
        }

        public bool Raycast(Ray ray, out Vector3 hit, out int triangle)
        {
            if (_ptr == ScenePtr.Zero)
            {
                triangle = -1;
                hit = default(Vector3);
                return false;
            }
            
            using (new Locker(this))
            {
                bool result;

                // The origin is converted as a point and the direction as a vector, so translation
                // shifts only the origin.
                if (dynamic)
                {
                    var orig = _world_to_local.MultiplyPoint(ray.origin);
                    var dir = _world_to_local.MultiplyVector(ray.direction);

                    ray = new Ray(orig, dir);
                }

                result = raycast(_ptr, ray, out hit, out triangle);

                // A miss leaves hit at the zero vector and triangle at -1, and they are not
                // converted.
                if (result && dynamic)
                {
                    hit = _local_to_world.MultiplyPoint(hit);
                }

                return result;
            }
        }

        public bool GetLocationInfo(ref NavLocationInfo info)
        {
            if (_ptr == ScenePtr.Zero)
            {
                return false;
            }
                
            using(new Locker(this))
            {
                // cinfo and info convert implicitly in both directions. Any native result other
                // than 1 keeps the caller's fields except passable, which is cleared.
                cpp_location_info cinfo = info;
                var                        ret = NavDll.nav_get_location_info(_ptr, ref cinfo);
                if (ret == 1)
                {
                    info = cinfo;
                    return true;
                }

                info.passable = false;

                return false;
            }
        }

        /// <summary>
        /// With no native scene it reports success, leaves pos at src and sets the layer offset to
        /// 0. Otherwise src and dst go to local space and try_blockray sweeps the given radius from
        /// src toward dst. For dynamic scenes pos is converted back whether or not the sweep
        /// succeeded.
        /// </summary>
        public bool Rayblock(Vector3 src, Vector3 dst, float radius, out Vector3 pos, out int lyoff)
        {
            if (_ptr == ScenePtr.Zero)
            {
                pos = src;
                lyoff = 0;
                return true;
            }
            
            // try sweep on nav layer
            using (new Locker(this))
            {
                if (dynamic)
                {
                    src = _world_to_local.MultiplyPoint(src);
                    dst = _world_to_local.MultiplyPoint(dst);
                }

                var result = try_blockray(_ptr, src, dst, radius, out pos, out lyoff);

                if (dynamic)
                {
                    pos = _local_to_world.MultiplyPoint(pos);
                }

                return result;
            }
        }

        /// <summary>
        /// Only world_dir is moved into local space. local_pos is passed through as given, and dst
        /// is returned as the native side wrote it.
        /// </summary>
        public bool TryPush(Vector3 local_pos, Vector3 world_dir, float radius, float length, out Vector3 dst)
        {
            dst = Vector3.zero;
            
            if (_ptr == ScenePtr.Zero)
            {
                return false;
            }

            using (new Locker(this))
            {
                if (dynamic)
                {
                    world_dir = this._world_to_local.MultiplyVector(world_dir);
                }

                var result = try_pushcast(_ptr, local_pos, world_dir, radius, length, out dst);

                return result;
            }
        }

        public bool TryScreenPassable(Vector3 src, Vector3 dir, float length, out Vector3 dst)
        {
            dst = Vector3.zero;
            
            if (_ptr == ScenePtr.Zero)
            {
                return false;
            }
            
            using (new Locker(this))
            {
                if (dynamic)
                {
                    src = _world_to_local.MultiplyPoint(src);
                    dir = _world_to_local.MultiplyVector(dir);
                }

                // When length is zero or negative this returns false without a native call. dst
                // then holds the local-space source point, because it is converted back only on
                // success.
                bool result = try_screen_passable(_ptr, src, dir, length, out dst);

                if (result && dynamic)
                {
                    dst = _local_to_world.MultiplyPoint(dst);
                }

                return result;
            }
        }

        public Vector3 GetSurface(Vector3 pos)
        {
            if (_ptr == ScenePtr.Zero)
            {
                return pos;
            }
            
            using (new Locker(this))
            {
                var _pos = pos;

                if (dynamic)
                {
                    _pos = _world_to_local.MultiplyPoint(_pos);
                }

                // On a failed lookup the input position is returned.
                bool found = try_get_surface(_ptr, ref _pos);
                if (found && dynamic)
                {
                    _pos = _local_to_world.MultiplyPoint(_pos);
                }

                return found ? _pos : pos;
            }
        }

        public bool GetTriangle(Vector3 pos, out int triangle)
        {
            if (_ptr == ScenePtr.Zero)
            {
                triangle = -1;
                return false;
            }
            
            using (new Locker(this))
            {
                var _pos = pos;

                if (dynamic)
                {
                    _pos = _world_to_local.MultiplyPoint(_pos);
                }

                cpp_vector3 real = _pos;

                // The native call writes the triangle index into real.t; a return of -1 means no
                // triangle lies under the point.
                if (NavDll.nav_get_triangle_under_pos(_ptr, ref real) != -1)
                {
                    triangle = real.t;

                    return true;
                }

                triangle = -1;

                return false;
            }
        }

        /// <summary>
        /// These native setters report success as 1. The direction crosses as an int and the
        /// terrain mode as a short.
        /// </summary>
        public bool SetJumpPathPolicy(int path, NavDirection dir)
        {
            if (_ptr == ScenePtr.Zero)
                return false;
            
            using (new Locker(this))
                return NavDll.nav_set_jump_path_policy(_ptr, path, (int) dir) == 1;
        }

        public bool SetTerrainMode(int triangle, TerrainMode mode)
        {
            if (_ptr == ScenePtr.Zero)
                return false;
            
            using (new Locker(this))
                return NavDll.nav_set_terrain_mode(_ptr, triangle, (short)mode) == 1;
        }

        /// <summary>
        /// Passes triangles[0] by reference so the native side reads size consecutive ints from the
        /// array. The array must hold at least one element and at least size elements.
        /// </summary>
        public bool SetTerrainMode(int[] triangles, int size, TerrainMode mode)
        {
            if (_ptr == ScenePtr.Zero)
                return false;
            
            using (new Locker(this))
                return NavDll.nav_set_terrain_mode_list(_ptr, ref triangles[0], size, (short)mode) == 1;
        }

        public bool GetPassable(Vector3 pos)
        {
            if (_ptr == ScenePtr.Zero)
                return false;
            
            using (new Locker(this))
            {
                if (dynamic)
                {
                    pos = _world_to_local.MultiplyPoint(pos);
                }

                cpp_vector3 _pos = pos;

                return NavDll.nav_get_passable(_ptr, _pos) == 1;
            }
        }

        /// <summary>
        /// Only the query point is converted for dynamic scenes; path is filled in by
        /// find_jump_path.
        /// </summary>
        public bool TryFindJumpPath(Vector3 pos, ref NavCppJumPath path)
        {
            if (_ptr == ScenePtr.Zero)
            {
                path = null;
                return false;
            }
            
            using (new Locker(this))
            {
                if (dynamic)
                {
                    pos = _world_to_local.MultiplyPoint(pos);
                }

                var result = find_jump_path(_ptr, pos, ref path);

                return result;
            }
        }

        public bool GetJumpPathById(int pathId, NavJumpDir dir, out NavCppJumPath path)
        {
            if (_ptr == ScenePtr.Zero)
            {
                path = null;
                return false;
            }
            
            using (new Locker(this))
            {
                var result = get_jump_path_by_id(_ptr, pathId, dir, out path);

                return result;
            }
        }

        /// <summary>
        /// Forwards a radius of 0 to the three-argument overload.
        /// </summary>
        public bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri)
        {
            return TryGetNearestPassablePosition(ref pos, ref tri, 0f);
        }

        public bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri, float radius)
        {
            if (_ptr == ScenePtr.Zero)
                return false;
            
            using (new Locker(this))
            {
                Vector3 _pos = pos;

                if (dynamic)
                {
                    _pos = _world_to_local.MultiplyPoint(_pos);
                }

                // On success, tri receives the native triangle and pos the nearest passable point,
                // converted back to world space for dynamic scenes.
                bool result = get_neareast_passable_position(_ptr, radius, ref _pos, ref tri);

                if (result && dynamic)
                {
                    _pos = _local_to_world.MultiplyPoint(_pos);
                }

                pos = _pos;

                return result;
            }
        }

        /// <summary>
        /// Value of now at the last accepted UpdateAgents call, in whatever units the caller
        /// passes.
        /// </summary>
        private double _updatetime;

        public void UpdateAgents(double now, IList<IModelEntity> entities, IList<IBullet> bullets, IList<CollideWall> walls)
        {
            if (_ptr == ScenePtr.Zero)
                return;
            
            using (new Locker(this))
            {
                // Example: _updatetime 10.0 and now 10.05 give delta 0.05 and a native update. A
                // jump larger than 1,000,000 in either direction, such as a first call while
                // _updatetime is still 0, only resets the clock and skips this frame.
                var delta = (float) (now - _updatetime);

                if (Mathf.Abs(delta) > 1000000f)
                {
                    _updatetime = now;
                    delta       = 0f;
                }

                // A zero or negative delta, for example from a repeated or earlier now, skips the
                // step and keeps _updatetime unchanged.
                if (delta <= 0f)
                {
                    return;
                }

                _updatetime = now;

                update_agents(this, delta, entities, bullets, walls, dynamic, ref _world_to_local);
            }
        }

        /// <summary>
        /// Packs entities and walls into agent_stream and bullets into bullet_stream, then runs one
        /// native avoidance step over both. Afterwards, results are copied back to entities and
        /// bullets; walls only feed the step and receive nothing.
        /// </summary>
        private static unsafe void update_agents(NavScene scene, float delta, IList<IModelEntity> entityList,
                                                 IList<IBullet> bulletList, IList<CollideWall> walls, bool translate,
                                                 ref Matrix4x4 world_to_local)
        {
            var input = new cpp_rvo { delta = delta };

            var nsize = entityList.Count + walls.Count;
            var msize = bulletList.Count;

            // With no entities and no walls nothing runs, even when bullets are waiting.
            if (nsize == 0)
                return;

            if (agent_stream.Length < nsize) agent_stream = new cpp_agent[nsize];
            if (bullet_stream.Length < msize) bullet_stream = new cpp_bullet[msize];

            for (int i = 0; i < entityList.Count; i++)
            {
                PhysicTransfer.to_agents(entityList[i], ref agent_stream[i], translate, ref world_to_local);
            }

            var entityCount = entityList.Count;

            // Walls follow the entities in the same array. With 3 entities and 2 walls, nsize is 5
            // and the walls occupy slots 3 and 4, which the write-back loop never reads.
            for (var n = entityCount; n < nsize; n++)
            {
                PhysicTransfer.to_wall(walls[n - entityCount], ref agent_stream[n]);
            }

            for (int i = 0; i < msize; i++)
            {
                PhysicTransfer.to_bullet(bulletList[i], ref bullet_stream[i]);
            }

            int ret;
            // 角色 子弹 一起寻路
            fixed (cpp_agent* pti = agent_stream)
            fixed (cpp_bullet* ptb = bullet_stream)
            {
                // Both arrays are pinned only for this call, and only the first nsize and msize
                // slots are passed. Slots beyond those may still hold data from earlier frames.
                ret = NavDll.nav_update_agent(scene._ptr, input, pti, nsize, ptb, msize);
            }

            // A result of -1 means the step failed, and no entity or bullet is touched this frame.
            if (ret == -1) return;

            // 回写坐标
            for (int i = 0; i < entityList.Count; i++)
            {
                PhysicTransfer.back_agents(scene, ref agent_stream[i], entityList[i]);
            }

            // 回写子弹
            for (int i = 0; i < msize; i++)
            {
                PhysicTransfer.back_bullet(ref bullet_stream[i], bulletList[i]);
            }
        }

        /// <summary>
        /// Reads a jump path laid out as int type, int dir, short srcLayer, short dstLayer and an
        /// int point count, followed by that many PathPoint records in order. A non-positive length
        /// yields null.
        /// </summary>
        private static unsafe NavCppJumPath parse_jump(byte* buffer, int len)
        {
            if (len <= 0)
                return null;

            UnsafeByteReader reader = new UnsafeByteReader(buffer, 0, len);

            var path = new NavCppJumPath {type = reader.ReadInt(), dir = reader.ReadInt(), srcLayer = reader.ReadShort(), dstLayer = reader.ReadShort()};

            path.paths = new PathPoint[reader.ReadInt()];
            
            var rel = path;

            for (int i = 0; i < rel.paths.Length; ++i)
            {
                var tmp = new PathPoint();

                tmp.Read(ref reader);

                rel.paths[i] = tmp;
            }

            return rel;
        }

        private static bool raycast(ScenePtr ptr, Ray ray, out Vector3 hit, out int triangle)
        {
            // ray
            cpp_vector3 orig = ray.origin;
            // The direction is normalized before it crosses to native code. On a hit, the native
            // call overwrites orig with the hit point and stores the triangle in its t field.
            cpp_vector3 dir = ray.direction.normalized;

            var ret = NavDll.nav_raycast(ptr, ref orig, dir);

            if (ret == 1)
            {
                hit = orig;
                triangle = orig.t;
                return true;
            }

            hit = default(Vector3);
            triangle = -1;

            return false;
        }
        
        /// <summary>
        /// A non-positive length returns false at once with dst equal to src. Otherwise the native
        /// sweep moves _src, returns -1 on failure, and dst receives the moved point either way.
        /// </summary>
        private static bool try_pushcast(ScenePtr ptr, Vector3 src, Vector3 dir, float radius, float length, out Vector3 dst)
        {
            if(length <= 0f)
            {
                dst = src;
                return false;
            }

            cpp_vector3 _src = src;
            cpp_vector3 _dir = dir.normalized;

            var tri = NavDll.nav_pushcast(ptr, ref _src, _dir, radius, length);

            dst = _src;
            
            return tri != -1;
        }

        /// <summary>
        /// lyoffset is read from the t field of the swept point. Success means the native call
        /// returned a positive length.
        /// </summary>
        private static bool try_blockray(ScenePtr ptr, Vector3 src, Vector3 dst, float radius, out Vector3 pos, out int lyoffset)
        {
            cpp_vector3 _src = src;
            cpp_vector3 _dst = dst;

            var len = NavDll.nav_blockray(ptr, ref _src, _dst, radius);
            
            pos = _src;
            lyoffset = _src.t;
            return len > 0;
        }

        private static bool try_screen_passable(ScenePtr ptr, Vector3 src, Vector3 dir, float length, out Vector3 dst)
        {
            if(length <= 0f)
            {
                dst = src;
                return false;
            }

            cpp_vector3 _src = src;
            cpp_vector3 _dir = dir.normalized;

            var len = NavDll.nav_screen_passable(ptr, ref _src, _dir, length);

            dst = _src;
            
            return len != -1;
        }

        /// <summary>
        /// The coordinates are copied back only when the native result is not -1; the t field is
        /// dropped.
        /// </summary>
        private static bool try_get_surface(ScenePtr ptr, ref Vector3 pos)
        {
            cpp_vector3 real = pos;

            if (NavDll.nav_get_height(ptr, ref real) != -1)
            {
                pos.x = real.x;
                pos.y = real.y;
                pos.z = real.z;
                return true;
            }

            return false;
        }

        private static bool get_neareast_passable_position(ScenePtr ptr, float radius, ref Vector3 position,
                                                           ref int                               triangle)
        {
            cpp_vector3 _pos = position;

            if (NavDll.nav_get_nearest_passable_position(ptr, radius, ref _pos) == 1)
            {
                position.x = _pos.x;
                position.y = _pos.y;
                position.z = _pos.z;
                triangle   = _pos.t;
                return true;
            }

            return true;
        }

        /// <summary>
        /// Converts a yaw in degrees by turning it into a forward vector, transforming that vector
        /// and reading the yaw back. With a matrix that turns 90 degrees about Y, 90 (pointing
        /// along +X) becomes 180. The result lies in [0, 360), as eulerAngles returns it.
        /// </summary>
        private static float transfer_orient(float val, ref Matrix4x4 matrix)
        {
            var rotation = Quaternion.AngleAxis(val, Vector3.up);
            var ret      = rotation * Vector3.forward;
            ret = matrix.MultiplyVector(ret);
            rotation = Quaternion.LookRotation(ret, Vector3.up);
            return rotation.eulerAngles.y;
        }

        /// <summary>
        /// Counts a call as in flight for the length of a using block. Because it is a struct, each
        /// lock costs no heap allocation.
        /// </summary>
        struct Locker : IDisposable
        {
            private NavScene _scene;
            /// <summary>
            /// The count is raised before the pointer is checked and lowered again before a throw,
            /// because Dispose never runs then.
            /// </summary>
            public Locker(NavScene sc)
            {
                _scene = sc;
                
                Interlocked.Increment(ref _scene._cntlock);

                if (sc._ptr == ScenePtr.Zero)
                {
                    Interlocked.Decrement(ref _scene._cntlock);
                    throw new Exception("Nav Scene CPP is nil");
                }
            }

            /// <summary>
            /// Clearing _scene means a second Dispose on the same copy does not lower the count
            /// again.
            /// </summary>
            public void Dispose()
            {
                if (_scene != null)
                {
                    Interlocked.Decrement(ref _scene._cntlock);
                }
                _scene = null;
            }
        }

        public float WorldToLocalOrient(float val)
        {
            return dynamic ? transfer_orient(val, ref _world_to_local) : val;
        }

        public float LocalToWorldOrient(float val)
        {
            return dynamic ? transfer_orient(val, ref _local_to_world) : val;
        }

        /// <summary>
        /// Success here is a native result of 0, not 1 as elsewhere, and both positions are passed
        /// without local-space conversion.
        /// </summary>
        public bool FindCameraPosition(ref Vector3 pos, Vector3 lookat)
        {
            if (_ptr == ScenePtr.Zero)
                return false;

            using (new Locker(this))
            {
                cpp_vector3 _pos = pos;
                cpp_vector3 _lookat = lookat;
                var ret = NavDll.nav_find_camera_position(_ptr, ref _pos, _lookat);
                if (ret == 0)
                {
                    pos = _pos;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// _ptr is cleared before the wait so that new calls take their fallback path at once,
        /// while calls already holding a Locker can finish. The wait sleeps 10 ms per round and
        /// logs the count, for at most 10,000,000 rounds, before freeing the native scene. A second
        /// call finds _ptr already zero and frees nothing.
        /// </summary>
        private void do_dispose()
        {
            var ptr = this._ptr;
            this._ptr = ScenePtr.Zero;

            int size = 0;
            while(_cntlock > 0 && size++ < 10000000)
            {
                Thread.Sleep(10);
                GlobalLogger.Log("wait all cntlock:" + _cntlock);
            }

            if(ptr != ScenePtr.Zero)
            {
                NavDll.nav_remove_scene(ptr);
            }
        }

        public bool disposed => this._ptr == ScenePtr.Zero;

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}

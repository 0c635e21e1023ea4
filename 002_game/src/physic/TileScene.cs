/*
 * Wraps a native tile-based navigation scene, reached through an IntPtr and NavDll calls, as a
 * physics scene and area-of-interest grid. Each native query enters a Locker that counts active
 * calls and checks that the pointer is still set. The query then converts world coordinates into
 * grid space when the scene is dynamic, calls native code, and converts results back. Disposal
 * clears the pointer first, so later queries return their empty result, then waits for the count
 * to reach zero before removing the native scene. UpdateAgents packs entities, walls and bullets
 * into shared static arrays, runs one native step and copies results back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.physic;
using game.ai.firefx.interfaces;
using game.ai.entity;
using game.ai;

namespace game.physic
{
    public partial class TileScene : IPhysicScene, IDisposable, IAoi
    {
        public short layer { get; }
        public bool dynamic { get; }

        /// <summary>
        /// These are shared staging arrays for the native agent update. They start at 100 entries,
        /// are replaced by larger ones when a frame needs more, and never shrink. Being static,
        /// they are shared by every TileScene instance.
        /// </summary>
        private static cpp_agent[] agent_stream = new cpp_agent[100];
        private static cpp_bullet[] bullet_stream = new cpp_bullet[100];
        
        public Transform transform { get; }
        public Matrix4x4 worldToLocal { get { return _world_to_local; } }
        public Matrix4x4 localToWorld { get { return _local_to_world; } }
        public Rect rect { get; private set; }//所有的Cells
        private Matrix4x4 _world_to_local = Matrix4x4.identity;//世界坐标到Nav格子坐标的矩阵
        private Matrix4x4 _local_to_world = Matrix4x4.identity;//格子坐标到世界坐标的矩阵
        /// <summary>
        /// A zero native pointer means the scene was not created or has been disposed; the native
        /// queries test this first.
        /// </summary>
        public bool error { get { return _ptr == IntPtr.Zero; } }
        public int col { get; private set; }
        public int row { get; private set; }
        public float tilesize
        {
            get;
            private set;
        }
        public float dcost
        {
            get;
            private set;
        }
        /// <summary>
        /// Fills tile_info from the native scene, or returns it with default values when the
        /// pointer is zero.
        /// </summary>
        private tile_info get_info()
        {
            var info = new tile_info();
            if (_ptr != IntPtr.Zero)
                NavDll.tile_map_info(_ptr, ref info);
            return info;
        }

        private IntPtr _ptr;
        private NavTile_Dll _tile;

        private double _updatetime;
        /// <summary>
        /// Counts calls currently inside a Locker. It is changed only through Interlocked by Locker
        /// and is read by do_dispose.
        /// </summary>
        private int _cntlock = 0;
        /// <summary>
        /// A disposable guard used in using blocks. Construction increments the scene's counter;
        /// Dispose decrements it and clears its reference, so a second Dispose on the same copy
        /// does nothing.
        /// </summary>
        struct Locker : IDisposable
        {
            private TileScene _scene;
            public Locker(TileScene sc)
            {
                _scene = sc;
                System.Threading.Interlocked.Increment(ref _scene._cntlock);
            }

            void IDisposable.Dispose()
            {
                if(_scene != null)
                    System.Threading.Interlocked.Decrement(ref _scene._cntlock);
                _scene = null;
            }
        }
        /// <summary>
        /// Takes the transform and layer from the native tile component, then calls init.
        /// </summary>
        public TileScene(NavTile_Dll nav)
        {
            _tile = nav;
            transform = _tile.transform;
            dynamic = false;
            if (dynamic)
            {
                _world_to_local = transform.worldToLocalMatrix;
                _local_to_world = transform.localToWorldMatrix;
            }
            layer = nav.layer;
            init();
        }

        const int BUFFER_SIZE = 4096;

        /// <summary>
        /// Returns the buffer when it starts with the expected header. Otherwise it unzips the
        /// buffer and returns the result only if that starts with the same header; any other input
        /// yields null.
        /// </summary>
        static byte[] get_buffer(byte[] src)
        {
            var reader = new pure.refactor.serialize.ByteReader(src);
            uint magic = reader.ReadUint();
            //非压缩格式
            if (magic == 0xfabccbaf)
            {
                return src; 
            }
            //解压缩
            src = pure.refactor.serialize.ByteArrayTools.UnZip(src);
            reader = new pure.refactor.serialize.ByteReader(src);
            magic = reader.ReadUint();
            if (magic == 0xfabccbaf)
            {
                return src;
            }
            //格式不正确
            return null;
        }

        public PathFoundResult FindPath(PathFindContext ctx,
            pure.refactor.serialize.UnsafeByteWriter excludes, out NavCppPath[] path)
        {
            using (var lk = new Locker(this))
            {
                // The pointer is tested after the Locker is taken, so do_dispose, which clears the
                // pointer and then waits on the counter, cannot remove the scene during this call.
                if (_ptr == IntPtr.Zero)
                {
                    path = null;
                    return PathFoundResult.NO_SUCH_DATA;
                }
                if (dynamic)
                {
                    // Both endpoints are converted into grid space before the native search.
                    ctx.source = _world_to_local.MultiplyPoint(ctx.source);
                    ctx.destiny = _world_to_local.MultiplyPoint(ctx.destiny);
                }

                return find_path(_ptr, ctx, excludes, out path);
            }
        }

        // 供dynamic的时候来调用
        public void Update()
        {
            // When dynamic, both matrices are refreshed from the transform on each call; otherwise
            // they stay as they are.
            if (dynamic)
            {
                _local_to_world = transform.localToWorldMatrix;
                _world_to_local = transform.worldToLocalMatrix;
            }
        }

        public bool Raycast(Ray ray, out Vector3 hit, out int triangle)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                {
                    triangle = -1;
                    hit = new Vector3();
                    return false;
                }
                bool ret;
                if (dynamic)
                {
                    Vector3 origin = _world_to_local.MultiplyPoint(ray.origin);
                    // The direction uses MultiplyVector so that translation does not affect it.
                    Vector3 direction = _world_to_local.MultiplyVector(ray.direction);
                    ray = new Ray(origin, direction);
                }
                ret = raycast(_ptr, ray, out hit, out triangle);
                if (ret && dynamic)
                {
                    // The hit point is mapped back to world space only when the native raycast hit
                    // something.
                    hit = _local_to_world.MultiplyPoint(hit);
                }
                return ret;
            }
        }

        public bool GetLocationInfo(ref NavLocationInfo info)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                {
                    return false;
                }

                // The info is converted to the native layout and copied back only on success. On
                // failure the caller's info keeps its fields but is marked not passable.
                var cpp = (cpp_location_info)info;
                int ret = NavDll.tile_get_location_info(_ptr, ref cpp);
                if (ret == 1)
                {
                    info = cpp;
                    return true;
                }

                info.passable = false;
                return false;
            }
        }

        public Vector3 GetSurface(Vector3 position)
        {
            // The surface height is always 0: the input comes back with y cleared.
            position.y = 0;
            return position;
        }

        public bool Rayblock(Vector3 src, Vector3 dst, float radius, out Vector3 pos, out int lyoff)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                {
                    //这里需要明确返回一个阻断，默认的对相虚点不允许阻断
                    pos = src;
                    lyoff = 0;
                    return true;
                }
                if (dynamic)
                {
                    src = _world_to_local.MultiplyPoint(src);
                    dst = _world_to_local.MultiplyPoint(dst);
                }
                bool blocked = try_blockray(_ptr, src, dst, radius, out pos, out lyoff);
                if (dynamic)
                {
                    // The result point is mapped back in every dynamic case, blocked or not,
                    // because the native call always writes it.
                    pos = _local_to_world.MultiplyPoint(pos);
                }
                return blocked;
            }
        }
        /// <summary>
        /// Only the direction is converted; local_pos goes to native code unchanged, so callers
        /// pass it already in grid space.
        /// </summary>
        public bool TryPush(Vector3 local_pos, Vector3 world_dir, float radius, float length, out Vector3 dst)
        {
            dst = Vector3.zero;
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                    return false;
                if (dynamic)
                {
                    world_dir = _world_to_local.MultiplyVector(world_dir);
                }
                return try_pushcast(_ptr, local_pos, world_dir, radius, length, out dst);
            }
        }

        public bool TryScreenPassable(Vector3 src, Vector3 dir, float length, out Vector3 dst)
        {
            dst = Vector3.zero;
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                    return false;
                if (dynamic)
                {
                    src = _world_to_local.MultiplyPoint(src);
                    dir = _world_to_local.MultiplyVector(dir);
                }
                bool ret = try_screen_passable(_ptr, src, dir, length, out dst);
                if (ret && dynamic)
                {
                    dst = _local_to_world.MultiplyPoint(dst);
                }
                return ret;
            }
        }

        public bool GetTriangle(Vector3 pos, out int triangle)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                {
                    triangle = -1;
                    return false;
                }
                if (dynamic)
                {
                    pos = _world_to_local.MultiplyPoint(pos);
                }
                // The native call writes the triangle index into the t field of the vector it was
                // given.
                var cpp = (cpp_vector3)pos;
                if (NavDll.tile_get_tile_under_pos(_ptr, ref cpp) != -1)
                {
                    triangle = cpp.t;
                    return true;
                }
                triangle = -1;
                return false;
            }
        }

        public bool SetTerrainMode(int triangle, TerrainMode mode)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero) return false;
                // Only a native result of 1 counts as success.
                return NavDll.tile_set_terrain_mode(_ptr, triangle, (short)mode) == 1;
            }
        }

        public bool SetTerrainMode(int[] triangles, int size, TerrainMode mode)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero) return false;
                // The first element is passed by reference so native code reads size entries from
                // the array; triangles must hold at least one element, or indexing throws.
                return NavDll.tile_set_terrain_mode_list(_ptr, ref triangles[0], size, (short)mode) == 1;
            }
        }
        public bool GetPassable(Vector3 pos)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero) return false;
                if (dynamic)
                {
                    pos = _world_to_local.MultiplyPoint(pos);
                }
                var cpp = (cpp_vector3)pos;
                return NavDll.tile_get_passable(_ptr, cpp) == 1;
            }
        }

        /// <summary>
        /// Jump paths are not handled by this scene: these three methods return false without any
        /// native call.
        /// </summary>
        public bool TryFindJumpPath(Vector3 pos, ref NavCppJumPath path)
        {
            return false;
        }
        public bool GetJumpPathById(int pathId, NavJumpDir dir, out NavCppJumPath path)
        {
            path = new NavCppJumPath();
            return false;
        }

        public bool SetJumpPathPolicy(int path, NavDirection dir)
        {
            return false;
        }
        public bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri)
        {
            // A radius of 0 is passed on to the native search.
            return TryGetNearestPassablePosition(ref pos, ref tri, 0);
        }

        public bool TryGetNearestPassablePosition(ref Vector3 pos, ref int tri, float radius)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                    return false;
                var position = pos;
                if (dynamic)
                {
                    position = _world_to_local.MultiplyPoint(position);
                }
                bool ok = get_neareast_passable_position(_ptr, radius, ref position, ref tri);

                if (ok && dynamic)
                {
                    position = _local_to_world.MultiplyPoint(position);
                }
                pos = position;
                return ok;
            }
        }

        public void UpdateAgents(double now, IList<IModelEntity> entities, IList<IBullet> bullets, IList<CollideWall> walls)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero) return;
                // This is the time step since the last update. A jump larger than one million
                // resets the clock with no step; for example, now 2,000,000 with _updatetime 0
                // gives delta 2e6, so only the clock is set.
                float delta = (float)(now - _updatetime);
                if (Mathf.Abs(delta) > 1E6)
                {
                    _updatetime = now;
                    delta = 0;
                }
                // Zero or negative steps, such as a repeated or earlier timestamp, do nothing.
                if (delta <= 0)
                    return;
                _updatetime = now;

                update_agents(this, delta, entities, bullets, walls, dynamic, ref _world_to_local);
            }
        }

        /// <summary>
        /// Rotates a yaw in degrees by the matrix: it builds the forward vector of that yaw,
        /// transforms it and reads the yaw back. The result lies in 0..360, so -90 through the
        /// identity comes back as 270.
        /// </summary>
        static float transfer_orient(float val, ref Matrix4x4 matrix)
        {
            var q0 = Quaternion.AngleAxis(val, Vector3.up);
            var forward = q0 * Vector3.forward;
            forward = matrix.MultiplyVector(forward);
            var q1 = Quaternion.LookRotation(forward, Vector3.up);
            return q1.eulerAngles.y;
        }

        public float WorldToLocalOrient(float val)
        {
            return dynamic ? transfer_orient(val, ref _world_to_local) : val;
        }
        public float LocalToWorldOrient(float val)
        {
            return dynamic ? transfer_orient(val, ref _local_to_world) : val;
        }

        public bool FindCameraPosition(ref Vector3 pos, Vector3 lookat)
        {
            throw new NotImplementedException("tile scene not support FindCameraPosition");
        }

        /// <summary>
        /// The pointer is cleared before waiting, so callers that enter a Locker afterwards see a
        /// disposed scene and return early. The loop sleeps 10 ms per turn while any call is still
        /// counted.
        /// </summary>
        private void do_dispose()
        {
            var ptr = _ptr;
            _ptr = IntPtr.Zero;
            int wait = 0;
            //这个一定要等，否则会出core，为啥会出core我没有研究过……
            while (_cntlock > 0 && wait++ < 10000000)
            {
                System.Threading.Thread.Sleep(10);
                GlobalLogger.Log("wait all cntlock:" + _cntlock);
            }

            // The native removal uses the local copy, so a second dispose finds a zero pointer and
            // removes nothing.
            if (ptr != IntPtr.Zero)
                NavDll.tile_remove_scene(ptr);
            // This scene is also detached from SceneCenter.aoi when it is the one registered
            // there.
            if (game.manager.SceneCenter.aoi == this)
                game.manager.SceneCenter.aoi = null;
        }

        public bool disposed
        {
            get { return _ptr == IntPtr.Zero; }
        }
        /// <summary>
        /// The finalizer runs the same teardown; Dispose suppresses it so the teardown does not run
        /// twice.
        /// </summary>
        ~TileScene()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Agents are laid out with entities first and walls after them. Only the entity part is
        /// copied back, so walls act as input only. When there are no agents, no native step runs,
        /// even if bullets exist.
        /// </summary>
        private static unsafe void update_agents(TileScene scene, float delta,
            IList<IModelEntity> entityList, IList<IBullet> bulletList, IList<CollideWall> walls,
            bool translate, ref Matrix4x4 world_to_local)
        {
            cpp_rvo rvo = new cpp_rvo
            {
                delta = delta
            };
            // For example, 3 entities and 2 walls give agentCount 5, with the walls at indices 3
            // and 4.
            int agentCount = entityList.Count + walls.Count;
            int bulletCount = bulletList.Count;
            if (agentCount == 0)
                return;

            if (agent_stream.Length < agentCount)
                agent_stream = new cpp_agent[agentCount];
            if (bullet_stream.Length < bulletCount)
                bullet_stream = new cpp_bullet[bulletCount];

            for (int i = 0; i < entityList.Count; ++i)
            {
                PhysicTransfer.to_agents(entityList[i], ref agent_stream[i], translate, ref world_to_local);
            }
            int off = entityList.Count;
            for (int i = off; i < agentCount; ++i)
            {
                PhysicTransfer.to_wall(walls[i - off], ref agent_stream[i]);
            }

            for (int i = 0; i < bulletCount; ++i)
            {
                PhysicTransfer.to_bullet(bulletList[i], ref bullet_stream[i]);
            }

            // fixed pins the static arrays so the garbage collector cannot move them while native
            // code reads and writes through the pointers.
            fixed (cpp_agent* pa = agent_stream)
            {
                fixed (cpp_bullet* pb = bullet_stream)
                {
                    int f = NavDll.tile_update_agent(scene._ptr, rvo, pa, agentCount, pb, bulletCount);
                    // A result of -1 skips copying back, so entities and bullets keep their
                    // previous state.
                    if (f == -1)
                        return;
                }
            }

            for (int i = 0; i < entityList.Count; ++i)
            {
                PhysicTransfer.back_agents(scene, ref agent_stream[i], entityList[i]);
            }

            for (int i = 0; i < bulletCount; ++i)
            {
                PhysicTransfer.back_bullet(ref bullet_stream[i], bulletList[i]);
            }
        }

        /// <summary>
        /// Records the grid cell an entity is registered in; row and col of -1 mean it is not
        /// registered.
        /// </summary>
        class tile_block : IAoiBlock
        {
            readonly TileScene _scene;
            public tile_block(TileScene sc)
            {
                _scene = sc;
                _scene = sc;
            }
            public int row = -1;
            public int col = -1;
            public void Remove(IMovable entity)
            {
                using (var lk = new Locker(_scene))
                {
                    if (_scene._ptr == IntPtr.Zero)
                        return;
                    var eny = entity as pure.stateMachine.interfaces.IEntity;
                    if (eny == null)
                        return;

                    // The cell is cleared before the native removal, so a repeated Remove does
                    // nothing.
                    var orow = row;
                    var ocol = col;
                    col = -1;
                    row = -1;
                    if (orow < 0 || ocol < 0)
                        return;

                    NavDll.tile_remove_entity(_scene._ptr, orow, ocol, eny.id);
                }
            }
        }
        void IAoi.Insert(IMovable entity)
        {
            using (var lk = new Locker(this))
            {

                if (_ptr == IntPtr.Zero)
                {
                    return;
                }

                var eny = entity as pure.stateMachine.interfaces.IEntity;
                if (eny == null)
                    return;

                long ix = eny.id;
                var blk = entity.aoiblock as tile_block;
                if (blk == null)
                {
                    blk = new tile_block(this);
                    entity.aoiblock = blk;
                }

                // Cell indices come from z and x divided by the tile size and truncated; with
                // tilesize 2, position (5, 0, 3) gives row 1 and col 2.
                int r = (int)(entity.position.z / tilesize);
                int c = (int)(entity.position.x / tilesize);
                // An entity still in the same cell needs no native update.
                if (r == blk.row && c == blk.col)
                    return;
                // The old registration is dropped before the new insert.
                blk.Remove(entity);

                int n = NavDll.tile_insert_entity(_ptr, r, c, ix);
                // On failure the block stays unregistered, and the failure is logged with the id
                // in hex.
                if (n == -1)
                {
                    blk.col = -1;
                    blk.row = -1;
                    GlobalLogger.Error(String.Format("insert fail :[{0:X}:{1}] -> {2}: {3}, at: {4}",
                        ix, eny.name, r, c, entity.position));
                }
                else
                {
                    blk.row = r;
                    blk.col = c;
                }
            }
        }
        public int GetRoleCount(int r, int c)
        {
            using (var lk = new Locker(this))
            {
                if (_ptr == IntPtr.Zero)
                    return 0;
                var info = get_info();
                // Cells are indexed row by row; with 10 columns, row 2 col 3 is cell 23.
                int off = r * info.col + c;
                return NavDll.tile_rolecount(_ptr, off);
            }
        }

        static bool raycast(IntPtr ptr, Ray ray, out Vector3 hit, out int triangle)
        {
            var origin = (cpp_vector3)ray.origin;
            // The direction is normalized before the native call; on a hit, the native call
            // overwrites origin with the hit point and its triangle.
            var direction = (cpp_vector3)ray.direction.normalized;
            if (NavDll.tile_raycast(ptr, ref origin, direction) != -1)
            {
                hit = origin;
                triangle = origin.t;
                return true;
            }
            hit = new Vector3();
            triangle = -1;
            return false;
        }

        static bool get_neareast_passable_position(IntPtr ptr, float radius, ref Vector3 position, ref int triangle)
        {
            cpp_vector3 pt = position;
            if (NavDll.tile_get_nearest_passable_position(ptr, radius, ref pt) == 1)
            {
                // On success, the position and triangle are overwritten from the native result.
                position.x = pt.x;
                position.y = pt.y;
                position.z = pt.z;
                triangle = pt.t;
                return true;
            }
            //就算没找到可行走的位置，缓存过去的传进去的一定是世界坐标
            return true;
        }

        static bool try_pushcast(IntPtr ptr, Vector3 src, Vector3 dir, float radius, float length, out Vector3 dst)
        {
            // A non-positive length returns false with dst equal to src, without a native call.
            if (length <= 0)
            {
                dst = src;
                return false;
            }
            // The push direction is snapped by VectorMath.IntDegree with argument 8 before it is
            // normalized.
            dir = VectorMath.IntDegree(dir, 8);

            //处理点
            cpp_vector3 cppSrc = src;
            cpp_vector3 cppDir = dir.normalized;

            int ret = NavDll.tile_pushcast(ptr, ref cppSrc, cppDir, radius, length);
            dst = cppSrc;
            return ret != -1;
        }

        static bool try_screen_passable(IntPtr ptr, Vector3 src, Vector3 dir, float length, out Vector3 dst)
        {
            // As in try_pushcast, a non-positive length skips the native call and returns src.
            if (length <= 0)
            {
                dst = src;
                return false;
            }
            //处理点
            cpp_vector3 cppSrc = src;
            cpp_vector3 cppDir = dir.normalized;

            int ret = NavDll.tile_screen_passable(ptr, ref cppSrc, cppDir, length);
            dst = cppSrc;
            return ret != -1;
        }

        static bool try_blockray(IntPtr ptr, Vector3 src, Vector3 dst, float radius, out Vector3 pos, out int lyoffset)
        {
            cpp_vector3 s = src, d = dst;
            int res = NavDll.tile_blockray(ptr, ref s, d, radius);
            pos = s;
            lyoffset = s.t;
            // Any positive native result counts as blocked, and the t field of the returned point
            // becomes lyoffset.
            return res > 0;
        }
    }
}

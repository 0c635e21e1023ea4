using System;
using pure.physic;
using pure.refactor.serialize;
using UnityEngine;

namespace game.physic
{
    using ScenePtr = IntPtr;

    public sealed partial class NavScene
    {
        /// <summary>
        /// Path buffer shared by the queries of one thread; it starts at BUFFER_SIZE and grows to
        /// the size the library asks for.
        /// </summary>
        [ThreadStatic] private static byte[] s_buffer;

        internal static byte[] path_buffer(int size)
        {
            if (s_buffer == null || s_buffer.Length < size)
                s_buffer = new byte[Math.Max(size, BUFFER_SIZE)];
            return s_buffer;
        }

        /// <summary>
        /// Runs a path query through query(buffer, ref size) until the buffer is large enough:
        /// the library answers Failure with size set to the bytes it needs when the buffer is
        /// short. On Success the buffer is parsed into paths, else path is null.
        /// </summary>
        internal static unsafe PathFoundResult query_paths(Query query, out NavCppPath[] path)
        {
            var buffer = path_buffer(BUFFER_SIZE);
            int size, ret;
            while (true)
            {
                size = buffer.Length;
                fixed (byte* p = buffer)
                {
                    ret = query(p, ref size);
                }
                if ((ret & (int)PathFoundResult.Success) == 0 && size > buffer.Length)
                {
                    buffer = path_buffer(size);
                    continue;
                }
                break;
            }

            var result = (PathFoundResult)ret;
            path = null;
            if ((result & PathFoundResult.Success) == 0)
                return result;
            fixed (byte* p = buffer)
            {
                path = parse_paths(p, size);
            }
            return result;
        }

        internal unsafe delegate int Query(byte* buffer, ref int size);

        /// <summary>
        /// Layout: int count; per path: int jumpId, int type, short srcLayer, short dstLayer,
        /// int points, then the points as PathPoint.Read reads them.
        /// </summary>
        internal static unsafe NavCppPath[] parse_paths(byte* buffer, int len)
        {
            var reader = new UnsafeByteReader(buffer, 0, len);
            var paths = new NavCppPath[reader.ReadInt()];
            for (int i = 0; i < paths.Length; i++)
            {
                var path = new NavCppPath
                {
                    jumpId = reader.ReadInt(),
                    type = reader.ReadInt(),
                    srcLayer = reader.ReadShort(),
                    dstLayer = reader.ReadShort(),
                };
                path.paths = new PathPoint[reader.ReadInt()];
                for (int k = 0; k < path.paths.Length; k++)
                {
                    var point = new PathPoint();
                    point.Read(ref reader);
                    path.paths[k] = point;
                }
                paths[i] = path;
            }
            return paths;
        }

        /// <summary>
        /// The excluded triangles are the ints written into excludes (none for a default writer).
        /// </summary>
        private static unsafe PathFoundResult find_path(ScenePtr ptr, PathFindContext ctx, UnsafeByteWriter excludes,
                                                        out NavCppPath[] path)
        {
            cpp_vector3 from = ctx.source;
            cpp_vector3 to = ctx.destiny;
            var radius = ctx.radius;
            var ex_list = (IntPtr)excludes.buffer;
            var ex_size = excludes.Length / sizeof(int);
            return query_paths((byte* buffer, ref int size) =>
                NavDll.nav_find_path_buffer(ptr, from, to, radius, buffer, ref size, (int*)ex_list, ex_size), out path);
        }

        /// <summary>
        /// Looks for a jump path starting near pos. The path held in path (if any) is passed as
        /// the previous one, so the library can skip it; on success path is replaced by the new
        /// one, with the id the library found.
        /// </summary>
        private static unsafe bool find_jump_path(ScenePtr ptr, Vector3 pos, ref NavCppJumPath path)
        {
            int prevPath = path != null ? path.pathId : -1;
            int prevDir = path != null ? path.dir : -1;
            var buffer = path_buffer(BUFFER_SIZE);
            fixed (byte* p = buffer)
            {
                var len = NavDll.nav_find_jump_path_buffer(ptr, pos, ref prevPath, ref prevDir, p);
                var found = parse_jump(p, len);
                if (found == null)
                    return false;
                found.pathId = prevPath;
                path = found;
                return true;
            }
        }

        private static unsafe bool get_jump_path_by_id(ScenePtr ptr, int pathId, NavJumpDir dir, out NavCppJumPath path)
        {
            var buffer = path_buffer(BUFFER_SIZE);
            fixed (byte* p = buffer)
            {
                var len = NavDll.nav_get_jump_path_buffer(ptr, pathId, (short)dir, p);
                path = parse_jump(p, len);
                if (path == null)
                    return false;
                path.pathId = pathId;
                return true;
            }
        }
    }
}

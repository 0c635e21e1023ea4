/*
 * Builds a native tile scene from the tile's stored bytes and answers path queries against it.
 * init must succeed before find_path is useful, since it sets the native handle that find_path
 * receives along with the map rect, grid size, tile size and cost. find_path turns the managed
 * context and exclude list into native arguments for query_paths.
 */
using System;
using pure.physic;
using pure.refactor.serialize;
using pure.utils.debug;
using UnityEngine;

namespace game.physic
{
    public partial class TileScene
    {
        /// <summary>
        /// Creates the native tile scene from the tile's data (raw or zipped, see get_buffer) and
        /// reads the map's size back. On failure the handle stays zero, so error is true.
        /// </summary>
        private unsafe void init()
        {
            byte[] data = null;
            var src = _tile.storeData;
            try
            {
                // Data under 4 bytes is skipped and any get_buffer exception is logged, so both
                // end at the no-data error.
                if (src != null && src.Length >= 4) data = get_buffer(src);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
            if (data == null)
            {
                GlobalLogger.Error($"{_tile.name}: no tile data");
                return;
            }

            Rect r = default(Rect);
            fixed (byte* p = data)
            {
                // The array stays pinned only for this call.
                _ptr = NavDll.tile_init_scene(p, data.Length, ref r);
            }
            if (_ptr == IntPtr.Zero)
            {
                GlobalLogger.Error($"{_tile.name}: tile init error");
                return;
            }
            // The grid fields are only set once the handle is non-zero.
            rect = r;
            var info = get_info();
            col = info.col;
            row = info.row;
            tilesize = info.size;
            dcost = info.dcost;
        }

        private static unsafe PathFoundResult find_path(IntPtr ptr, PathFindContext ctx, UnsafeByteWriter excludes,
                                                        out NavCppPath[] path)
        {
            cpp_pathfind_context c = ctx;
            var ex_list = (IntPtr)excludes.buffer;
            // The buffer holds ints, so a 12-byte buffer gives 3 excluded entries.
            var ex_size = excludes.Length / sizeof(int);
            return NavScene.query_paths((byte* buffer, ref int size) =>
                NavDll.tile_find_path_buffer(ptr, c, buffer, ref size, (int*)ex_list, ex_size), out path);
        }
    }
}

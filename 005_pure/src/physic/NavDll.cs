/*
 * Declares the C entry points of the native library and routes its log output into GlobalLogger.
 * The imports fall into a navmesh family prefixed nav_, a tile family prefixed tile_, and two
 * plant force updaters. nav_init_scene and tile_init_scene build a native scene from a byte block
 * and return a handle, and the scene calls of each family take such a handle as their first
 * argument. Start or SetLogLevel pass a managed callback to nav_set_logger; after that, native
 * messages arrive at print_string or at a delegate the caller supplied.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using AOT;
using pure.utils.debug;

namespace pure.physic
{
    static public class NavDll
    {
        /// <summary>
        /// Library name given to every DllImport below; the runtime maps it to the platform's file
        /// name, such as nav.dll or libnav.so.
        /// </summary>
        public const string DLL = "nav";
        /// <summary>
        /// Signature of the callback that nav_set_logger receives; the int is the level code that
        /// print_string switches on.
        /// </summary>
        public delegate void LogDelegate(string msg, int type);

        /// <summary>
        /// Reached only through Start and SetLogLevel, which also store the delegate in s_logger.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern int nav_set_logger(LogDelegate d, int logLevel);

        /// <summary>
        /// Wrapped by AnimHash, which passes -1 as the size on every call.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern int nav_anim_hash(string str, int size);

        /// <summary>
        /// data must point to pinned scene bytes of the given length. The returned handle is what
        /// the nav_ scene queries below take. rect is passed by reference, so the native side can
        /// write into the caller's variable.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public System.IntPtr nav_init_scene(byte* data, int length, ref Rect rect);

        /// <summary>
        /// Writes the path into buffer. size goes by reference, so the native code can read it and
        /// report a value back. ex_list points to ex_size ints. Both pointers must stay fixed for
        /// the whole call.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int nav_find_path_buffer(System.IntPtr ptr, cpp_vector3 from, cpp_vector3 to, float radius, byte* buffer, ref int size, int* ex_list, int ex_size);

        /// <summary>
        /// prevPath and prevDir go by reference, so the native side can update them in the caller's
        /// variables between calls.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int nav_find_jump_path_buffer(System.IntPtr ptr, cpp_vector3 position, ref int prevPath, ref int prevDir, byte* buffer);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int nav_get_jump_path_buffer(System.IntPtr ptr, int path_id, short dir, byte* buffer);

        /// <summary>
        /// Queries that take a position by ref can write the resulting position back into the
        /// caller's variable, so callers read it again after the call.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_raycast(System.IntPtr ptr, ref cpp_vector3 o, cpp_vector3 d);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_get_height(System.IntPtr ptr, ref cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_pushcast(System.IntPtr ptr, ref cpp_vector3 pos, cpp_vector3 dir, float radius, float length);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_blockray(System.IntPtr ptr, ref cpp_vector3 src, cpp_vector3 dst, float radius);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_screen_passable(System.IntPtr ptr, ref cpp_vector3 pos, cpp_vector3 dir, float length);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_get_triangle_under_pos(System.IntPtr ptr, ref cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_get_passable(System.IntPtr ptr, cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_get_nearest_passable_position(System.IntPtr ptr, float radius, ref cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_set_jump_path_policy(System.IntPtr ptr, int path, int policy);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_set_terrain_mode(System.IntPtr ptr, int triangle, short mode);

        /// <summary>
        /// List form of nav_set_terrain_mode. Passing ref to an array's first element hands the
        /// native side the address of size consecutive ints.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_set_terrain_mode_list(System.IntPtr ptr, ref int triangle, int size, short mode);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_remove_scene(System.IntPtr ptr);

        /// <summary>
        /// a points to ca agent structs and b points to cb bullet structs, and the caller must keep
        /// both pinned during the call. rvo is passed by value.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int nav_update_agent(System.IntPtr ptr, cpp_rvo rvo, cpp_agent* a, int ca, cpp_bullet* b, int cb);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_get_location_info(System.IntPtr ptr, ref cpp_location_info info);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int nav_find_camera_position(System.IntPtr ptr, ref cpp_vector3 pos, cpp_vector3 lookat);

        /// <summary>
        /// plant and colliders are pinned arrays of num_plant and num_colliders items, and forces
        /// is a third pinned Vector4 array.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int plant_updateforce_gpuinstancing(PlantInstance* plant, int num_plant, Vector4* colliders, int num_colliders, Vector4* forces, float force_mul, float lerp);

        /// <summary>
        /// Same entry point as the pointer form but with ref parameters, so it can be called from
        /// safe code by passing the first element of each array.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int plant_updateforce(ref PlantInstance plant, int num_plant, ref Vector4 colliders, int num_colliders, ref Vector4 forces, float force_mul, float lerp);

        /// <summary>
        /// Tile counterpart of nav_init_scene; the handle it returns goes to the tile_ calls below.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public System.IntPtr tile_init_scene(byte* data, int length, ref Rect rect);

        /// <summary>
        /// Unlike nav_find_path_buffer, the query parameters arrive packed in a single
        /// cpp_pathfind_context value.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int tile_find_path_buffer(System.IntPtr ptr, cpp_pathfind_context ctx, byte* buffer, ref int size, int* ex_list, int ex_size);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_raycast(System.IntPtr ptr, ref cpp_vector3 o, cpp_vector3 d);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_pushcast(System.IntPtr ptr, ref cpp_vector3 pos, cpp_vector3 dir, float radius, float length);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_blockray(System.IntPtr ptr, ref cpp_vector3 src, cpp_vector3 dst, float radius);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_screen_passable(System.IntPtr ptr, ref cpp_vector3 pos, cpp_vector3 dir, float length);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_get_tile_under_pos(System.IntPtr ptr, ref cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_get_passable(System.IntPtr ptr, cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_get_nearest_passable_position(System.IntPtr ptr, float radius, ref cpp_vector3 pos);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_set_terrain_mode(System.IntPtr ptr, int triangle, short mode);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_set_terrain_mode_list(System.IntPtr ptr, ref int triangle, int size, short mode);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_remove_scene(System.IntPtr ptr);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int tile_update_agent(System.IntPtr ptr, cpp_rvo rvo, cpp_agent* a, int ca, cpp_bullet* b, int cb);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_get_location_info(System.IntPtr ptr, ref cpp_location_info info);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_range_rolecount(System.IntPtr ptr, cpp_rect rect);

        /// <summary>
        /// Fills list, a pinned array of longs, for the area given by rect. size goes by reference,
        /// so the native side can read it and change it.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int tile_range_rolelist(System.IntPtr ptr, cpp_rect rect, long* list, ref int size);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_rolecount(System.IntPtr ptr, int tileId);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern public int tile_rolelist(System.IntPtr ptr, int tileId, long* list, ref int size);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_map_info(System.IntPtr ptr, ref tile_info info);

        /// <summary>
        /// Entities are addressed by row and column plus a long id, the same element type that the
        /// role list calls fill.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_insert_entity(System.IntPtr ptr, int row, int col, long entity);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern public int tile_remove_entity(System.IntPtr ptr, int row, int col, long entity);

        /// <summary>
        /// Unity's AOT builds need this attribute on a static method that native code calls back;
        /// without it, the native side cannot invoke print_string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LogDelegate))]
        static void print_string(string s, int type)
        {
            // 0, 1 and 2 go to Log, Warn and Error. Any other type is dropped without output.
            switch (type)
            {
                case 0: GlobalLogger.Log(s); break;
                case 1: GlobalLogger.Warn(s); break;
                case 2: GlobalLogger.Error(s); break;
            }
        }

        /// <summary>
        /// The hash is computed natively from the marshalled string.
        /// </summary>
        static public int AnimHash(string str)
        {
            return nav_anim_hash(str, -1);
        }

        // The native side keeps only the function pointer, so the delegate it was given lives here.
        static LogDelegate s_logger;

        /// <summary>
        /// Every Start overload ends in the four-argument form. A missing logger defaults to
        /// print_string and a missing level defaults to 0.
        /// </summary>
        static public void Start()
        {
            NavDll.Start(print_string, 0);
        }

        static public void Start(int logLevel)
        {
            NavDll.Start(print_string, logLevel);
        }

        static public void Start(LogDelegate logger)
        {
            NavDll.Start(logger, 0);
        }

        static public void Start(LogDelegate logger, int logLevel)
        {
            // Assigned before the native call. A later Start or SetLogLevel overwrites it, which
            // drops the reference to the previous delegate.
            s_logger = logger;
            nav_set_logger(s_logger, logLevel);
        }

        static public void SetLogLevel(int logLevel)
        {
            // Resets the logger to print_string, so a custom delegate given to Start is replaced
            // whenever the level changes.
            s_logger = print_string;
            nav_set_logger(s_logger, logLevel);
        }
    }

}

/*
 * File-writing helpers that create the parent directory first, plus reflection helpers that read
 * non-public static fields of NativeManager and AssetUtils. The onLuaCleanUp hook is invoked by
 * the Lua start step after the Lua runtime restarts.
 */
using pure.assetdb;
using pure.native;
using pure.utils.json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace game.entry.compatible
{
    static class CompatibleTools
    {
        internal static Action onLuaCleanUp;

        /// <summary>
        /// Throws when the path has no directory part, for example a bare "record.json", so files
        /// are never written relative to the working directory.
        /// </summary>
        static void make_directory(string file)
        {
            var dir = Path.GetDirectoryName(file);
            if (string.IsNullOrEmpty(dir))
                throw new Exception(string.Format("{0} has no directory", file));
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        internal static void WriteJson(string file, JsonNode jo)
        {
            make_directory(file);
            // Serializes with an indent argument of 4.
            File.WriteAllText(file, jo.ToString(4));
        }

        internal static void WriteBuffer(string file, byte[] buf)
        {
            make_directory(file);
            File.WriteAllBytes(file, buf);
        }

        /// <summary>
        /// Throws if the private static field cannot be found. Otherwise it empties the shared
        /// handler dictionary in place, so every holder of that dictionary sees it cleared.
        /// </summary>
        internal static void ClearNativehandler()
        {
            #region 不会主动退出的handler需要清除内部缓存，防止重载后无效
            var field = typeof(NativeManager).GetField("handlers", BindingFlags.Static | BindingFlags.NonPublic);
            if (null == field)
                throw new Exception($"NativeManager.handlers");

            var handlers = (Dictionary<string, NativeHandler>)field.GetValue(null);
            handlers.Clear();
            #endregion
        }


        /// <summary>
        /// Returns true when the field does not exist, and the field's value otherwise.
        /// </summary>
        internal static bool HotLoadAssets()
        {
            var field = typeof(AssetUtils).GetField("hotloadAsset", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (null == field)
                return true;
            return (bool)field.GetValue(null);
        }
    }
}

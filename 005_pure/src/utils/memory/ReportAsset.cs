/*
 * Takes a memory snapshot for Lua or C# callers. A coroutine visits each checkable type of the
 * selected assemblies and follows static fields and properties by reflection into the object
 * graph. For every Unity object it meets, it records each reference path. Per-type results are
 * merged into one dictionary keyed by object, then written as an indented text report to a .mem
 * file. The static running flag drives the run: SnapMemory sets it and Stop clears it. The
 * coroutine checks it between steps and, once it is false, ends without writing the file or
 * calling onComplete.
 */
using UnityEngine;
using System;
using System.Linq;
using XLua;
using System.Collections;
using pure.lua;
using pure.utils.fileTools;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityObject = UnityEngine.Object;
using pure.utils.task;

namespace pure.utils.memory
{
    [LuaCallCSharp]
    [LuaNameSpace]

    public static class ReportAsset
    {

        /// <summary>
        /// Case-sensitive substring filter on the assembly full name. Assemblies whose lowercased
        /// name contains "edit" are dropped later in check_assembly_async.
        /// </summary>
        private static IEnumerable<Assembly> assemblies
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a =>
                {
                    return a.FullName.Contains("Assembly") ||
                           a.FullName.Contains("game") ||
                           a.FullName.Contains("pure");
                });
            }
        }

        /// <summary>
        /// True from SnapMemory until the coroutine finishes. Stop clears it early, and every loop
        /// below checks it.
        /// </summary>
        public static bool running { get; private set; }

        [LuaNameSpace]
        public static void Stop()
        {
            running = false;
        }

        /// <summary>
        /// 对内存快照
        /// </summary>
        /// <param name="tb"> </param>
        /// <param name="tb.onUpdate">回调，用于显示进度 onUpdate(name, rate)</param>
        /// <param name="tb.onComplete">完成生成内存快照的回调 onComplete()</param>
        [LuaNameSpace]
        public static void SnapMemory(LuaTable tb)
        {
            running = true;
            SnapUpdate onUpdate = null;
            SnapComplete onComplete = null;
            LuaFunction func;
            // Missing keys leave the callbacks null, and later calls skip null callbacks.
            if (tb.TryGet("onUpdate", out func))
            {
                onUpdate = func.Cast<SnapUpdate>();
            }
            if (tb.TryGet("onComplete", out func))
            {
                onComplete = func.Cast<SnapComplete>();
            }
            CoroutineTask.StartCoroutine(snap_mem(onUpdate, onComplete));
        }

        [CSharpCallLua]
        public delegate void SnapUpdate(string o, float p);

        [CSharpCallLua]
        public delegate void SnapComplete();
        /// <summary>
        /// 对内存快照
        /// </summary>
        /// <param name="onUpdate">回调，用于显示进度 onUpdate(name, rate)</param>
        /// <param name="onComplete">完成生成内存快照的回调 onComplete()</param>
        [BlackList]
        public static void SnapMemory(SnapUpdate onUpdate, SnapComplete onComplete)
        {
            running = true;
            CoroutineTask.StartCoroutine(snap_mem(onUpdate, onComplete));
        }

        private static IEnumerator snap_mem(SnapUpdate on_update, SnapComplete on_complete)
        {
            IEnumerable<Assembly> define_assemblyList = assemblies;
            // Maps each Unity object found in any assembly to all its merged reference paths.
            Dictionary<object, UsaStack> all = new Dictionary<object, UsaStack>();

            foreach (var a in define_assemblyList)
            {
                // Each MoveNext handles at most one checkable type, and this loop yields a frame
                // after each, so the scan takes about one frame per type.
                IEnumerator enumerator = check_assembly_async(a, all, on_update);
                while (enumerator.MoveNext())
                {
                    // A Stop between frames ends the run here, with no file and no onComplete.
                    if (!running) yield break;
                    yield return null;
                }
            }
            if (!running) yield break;
            if (on_update != null)
            {
                on_update("write file", 0.5F);
            }
            DateTime dtNow = DateTime.Now;
            // The name uses a two-digit year, month, day, hour and minute, and the writer
            // overwrites, so two snapshots in the same minute leave only the later file.
            string timestr = dtNow.ToString("yy-MM-dd_HH-mm");
            string fileName = string.Format("{0}.mem", timestr);
            string dirpath = FileTools.persistentRuntimePath + "memory_snap/";
            if (!Directory.Exists(dirpath)) Directory.CreateDirectory(dirpath);
            string filePath = dirpath + fileName;
            using (StreamWriter writer = new StreamWriter(filePath, false))
            {
                // Each UsaStack renders as one "usage:" block, and the blocks are concatenated.
                foreach (var u in all)
                {
                    writer.Write(u.Value.ToString());
                }
            }
            if (on_complete != null)
            {
                on_complete();
            }
            // running is cleared only on a completed run; the early exits rely on it already being
            // false.
            running = false;

            Debug.Log("snap mem complete:" + filePath);
        }

        private static IEnumerator check_assembly_async(Assembly assembly, Dictionary<object, UsaStack> all, SnapUpdate on_update)
        {
            // Assembly names containing "edit" in any case are skipped entirely.
            if (assembly.FullName.ToLower().Contains("edit")) yield break;
            Type[] types = assembly.GetTypes();
            StringBuilder sb = new StringBuilder();
            // Reused for every type. check_type fills it, add_to merges it into all, and it is
            // then cleared.
            Dictionary<object, UsaStack> runtime = new Dictionary<object, UsaStack>();
            for (int i = 0; i < types.Length; i++)
            {
                if (!running) yield break;
                var t = types[i];
                if (checkable(t))
                {
                    if (on_update != null)
                    {
                        // The rate is the index over all types, including skipped ones; for
                        // example, type 50 of 200 reports 0.25.
                        on_update(t.FullName, (float)i / (float)types.Length);
                    }
                    check_type(t, runtime);
                    add_to(runtime, all);
                    runtime.Clear();
                    sb.Length = 0;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// A key that is already present gets the new paths appended. A new key takes over the
        /// UsaStack instance itself, so clearing rt afterwards does not affect all.
        /// </summary>
        private static void add_to(Dictionary<object, UsaStack> rt, Dictionary<object, UsaStack> all)
        {
            foreach (var item in rt)
            {
                if (all.TryGetValue(item.Key, out var s))
                {
                    s.Add(item.Value);
                }
                else
                {
                    all.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Excludes GlobalLogger, ReportAsset itself, string, enums and value types. It also
        /// excludes types whose namespace contains "edit", "protobuf", "cpp", "thread" or "wrap",
        /// and types whose full name contains "thread" or "wrap", all case-insensitive.
        /// </summary>
        private static bool checkable(this Type t)
        {
            if (t == typeof(pure.utils.debug.GlobalLogger)) return false;
            if (t == typeof(ReportAsset)) return false;
            if (t == typeof(string)) return false;
            if (t.IsEnum) return false;
            // Primitives and structs are rejected, so fields declared with a struct type are never
            // followed.
            if (t.IsValueType) return false;
            string nameSpace = t.Namespace;
            if (!string.IsNullOrEmpty(nameSpace))
            {
                string lower = nameSpace.ToLower();
                if (lower.Contains("edit")) return false;
                if (lower.Contains("protobuf")) return false;
                if (lower.Contains("cpp")) return false;
                if (lower.Contains("thread")) return false;
                if (lower.Contains("wrap")) return false;
            }
            // The full-name test also covers types whose Namespace is null and matches words in
            // the type's own or nesting names.
            nameSpace = t.FullName;
            if (!string.IsNullOrEmpty(nameSpace))
            {
                string lower = nameSpace.ToLower();
                if (lower.Contains("thread")) return false;
                if (lower.Contains("wrap")) return false;
            }
            return true;
        }

        private static StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Starts a search from every static field and then every static property of t. Each root
        /// path begins with "[C]TypeName" followed by the member's label.
        /// </summary>
        private static void check_type(Type t, IDictionary<object, UsaStack> usageStack)
        {
            if (!t.checkable()) return;
            // Also clears the caller's dictionary, so it holds only this type's results.
            usageStack.Clear();
            // Visited objects are tracked per type, so an object reachable from two types is
            // walked once for each, and add_to merges the paths.
            HashSet<object> closed = new HashSet<object>();
            string type_name = string.Format("[C]{0}", t.Name);
            try
            {
                FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var f in fields)
                {
                    if (!f.FieldType.checkable()) continue;

                    List<string> path = new List<string>() { type_name, to_string(f) };

                    // A null instance argument reads the static value.
                    search_fields(f.GetValue(null), path, usageStack, closed);
                }
            }
            catch (Exception)
            {
            }
            // Properties run in their own try, because any exception in the field loop silently
            // ends the remaining fields of this type.
            try
            {
                PropertyInfo[] pros = t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var p in pros)
                {
                    if (!p.PropertyType.checkable()) continue;

                    List<string> path = new List<string>() { type_name, to_string(p) };

                    search_fields(p.GetValue(null, null), path, usageStack, closed);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Labels: "[F]name (FieldType)" and "[P]name (PropertyType)" for members, "[O]name[Type]"
        /// for Unity objects, and "[O]ToString()[Type]" for other objects.
        /// </summary>
        private static string to_string(object obj)
        {
            if (obj == null) return "null";
            if (obj is FieldInfo f) return string.Format("[F]{0} ({1})", f.Name, f.FieldType.Name);
            if (obj is PropertyInfo p) return string.Format("[P]{0} ({1})", p.Name, p.PropertyType.Name);
            string tr = obj.GetType().Name;
            if (obj is UnityObject o)
            {
                // Reading name on a destroyed Unity object can throw, so a placeholder name is
                // used instead.
                try
                {
                    return string.Format("[O]{0}[{1}]", o.name, tr);
                }
                catch
                {
                    return string.Format("[O]{0}[{1}]", "UNITY_NO_NAME", tr);
                }
            }
            return string.Format("[O]{0}[{1}]", obj, obj.GetType().Name);
        }

        /// <summary>
        /// 使用时间复杂O（n^2）做快照，能比较快找到unity object在哪些变量引用了，别的非unity object对象不建议用
        /// </summary>
        private static void search_fields(object obj, List<string> paths, IDictionary<object, UsaStack> usageStack, ICollection<object> closed)
        {
            if (obj == null) return;

            Type type = obj.GetType();

            if (!type.checkable()) return;

            // The path is recorded before the visited check, so a Unity object reached by several
            // routes collects every route, but its own members are walked only the first time.
            if (obj is UnityObject uobj)
            {
                if (!usageStack.TryGetValue(obj, out UsaStack stack))
                {
                    stack = new UsaStack() { obj = obj };
                    usageStack.Add(obj, stack);
                }
                stack.AddPath(paths);
            }
            if (closed.Contains(obj)) return;
            closed.Add(obj);

            try
            {
                // A collection's elements are searched under the collection's own path, with no
                // label added. Its fields and properties are not walked. Strings never reach this
                // point, because checkable rejects them.
                if (obj is System.Collections.IEnumerable e)
                {
                    foreach (var item in e)
                    {
                        // Stops at the first non-null element of a non-checkable type, so a
                        // List<int> ends at its first element. Null elements continue and return
                        // at once.
                        if (item != null && !item.GetType().checkable()) break;

                        /// loop next element
                        search_fields(item, paths, usageStack, closed);
                    }
                    return;
                }

                // Adds this object's label to the path, and each member below appends its own
                // label to a fresh copy.
                List<string> tmp = new List<string>(paths) { to_string(obj) };
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var f in fields)
                {
                    if (!f.FieldType.checkable()) continue;

                    // Reads the field of this instance; null values add nothing and are skipped.
                    var value = f.GetValue(obj);
                    if (value == null) continue;

                    /// save all path;
                    List<string> new_paths = new List<string>(tmp) { to_string(f) };
                    search_fields(value, new_paths, usageStack, closed);
                }

                PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var p in properties)
                {
                    if (!p.PropertyType.checkable()) continue;
                    var value = p.GetValue(obj, null);
                    if (value == null) continue;

                    var new_paths = new List<string>(tmp) { to_string(p) };
                    search_fields(value, new_paths, usageStack, closed);
                    /// save all path;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Holds one found object and every path that reached it, each stored as a separate array.
        /// </summary>
        private class UsaStack
        {
            internal object obj;

            internal void AddPath(IEnumerable<string> paths)
            {
                // ToArray takes a snapshot, so later changes to the list do not alter the stored
                // path.
                _pathList.Add(paths.ToArray());
            }

            internal void Add(UsaStack src)
            {
                _pathList.AddRange(src._pathList);
            }

            public override string ToString()
            {
                // Uses the class-level shared builder, which is safe because the string is built
                // and returned before any other use.
                builder.Length = 0;
                builder.AppendFormat("usage: {0}\r\n", to_string(obj));
                for (int pl = 0; pl < _pathList.Count; pl++)
                {
                    string tab = "\t";
                    var p = _pathList[pl];
                    for (int pp = 0; pp < p.Length; pp++)
                    {
                        builder.AppendFormat("{0}{1}\r\n", tab, p[pp]);
                        // Indentation grows by one tab per path element and restarts for each
                        // path, so the report reads "usage: X", then "\t[C]Type", then
                        // "\t\t[F]field", and so on.
                        tab += "\t";
                    }
                }
                return builder.ToString();
            }
            private List<string[]> _pathList = new List<string[]>();

        }

    }
}

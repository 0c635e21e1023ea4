/*
 * Registry that maps integer type codes to constructors and optional data readers for tree nodes.
 * CreateInstance builds a node for a code and, when a reader is registered, fills it from the byte
 * stream. Unknown codes yield null.
 */
using System.Collections.Generic;
using pure.behavior;
using pure.refactor.serialize;

namespace pure.database.structure.tree
{
    public static class TreeFactory
    {
        public delegate TreeCore NewInstance();

        public delegate void ReadCall(IByteReader ba, IList<string> sp, TreeCore tree);

        private static readonly Dictionary<int, NewInstance> creator = new(); //行为树节点生产工厂
        private static readonly Dictionary<int, ReadCall> readers = new(); //数据读取回调

        public static void Reset()
        {
            creator.Clear();
            readers.Clear();
        }

        public static void Register(int name, NewInstance ni, ReadCall reader)
        {
            // Registering a code twice throws from Dictionary.Add, so call Reset before
            // re-registering. A reader is stored only when one is given.
            creator.Add(name, ni);
            if (reader != null)
                readers.Add(name, reader);
        }

        public static TreeCore CreateInstance(int type)
        {
            return !creator.TryGetValue(type, out var ni) ? null : ni();
        }

        public static TreeCore CreateInstance(int type, IByteReader ba, IList<string> sp)
        {
            TreeCore instance;

            if (creator.TryGetValue(type, out var ni))
            {
                instance = ni();
                // Without a registered reader, the node keeps its constructor defaults and no
                // bytes are read from ba here.
                if (readers.TryGetValue(type, out var reader))
                    reader(ba, sp, instance);
            }
            else
            {
                instance = null;
            }

            return instance;
        }

        public static bool isInited => creator.Count > 0;

        public static void StartWatch(IBTRunner runtime)
        {
        }

        public static void StopWatch(IBTRunner runtime)
        {
        }

        public static string GetName(int code)
        {
            // Names are just the decimal code, so 12 gives "12".
            return code.ToString();
        }
    }
}

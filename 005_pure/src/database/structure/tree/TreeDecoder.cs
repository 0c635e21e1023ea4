/*
 * Decodes a packed byte buffer into one tree per source file. The buffer holds a string-pool block
 * followed by a canvas block. Each canvas gives its tree's key and root type, and the rest of its
 * bytes are node records read depth-first: a type code, data read by the factory, then nested
 * child records. TreeFactory builds every root and node, so its registrations must be in place
 * before decoding.
 */
using System;
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;

namespace pure.database.structure.tree
{
    public class TreeDecoder
    {
        public void Decode(byte[] bytes, out Dictionary<string, TreeCore> file2Tree)
        {
            using (var ib = new RecycleListVO<string>())
            {
                file2Tree = new Dictionary<string, TreeCore>();
                var myBa = new ByteReader(bytes);
                var stringPool = ib.list;

                // Any exception is logged and swallowed, so a corrupt buffer yields a dictionary
                // holding only the trees parsed before the failure.
                try
                {
                    var baStrings = myBa.ReadChild();
                    var baCanvases = myBa.ReadChild();

                    // The string pool is filled completely before any canvas is parsed, because
                    // canvas keys are read as references into it.
                    while (baStrings.byteAvailable > 0)
                    {
                        stringPool.Add(baStrings.ReadString());
                    }

                    while (baCanvases.byteAvailable > 0)
                    {
                        var baCanvas = baCanvases.ReadChild();
                        parse_canvas(ref baCanvas, stringPool, file2Tree);
                    }
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
        }

        private static void parse_canvas(ref IByteReader ba, IList<string> stringPool, IDictionary<string, TreeCore> map)
        {
            // The key is cut down to its file name. map.Add throws on a repeated name, and the
            // outer catch then logs it and ends decoding.
            var key = ba.ReadString(stringPool);
            key = key.GetFileName();
            var treeRootType = ba.ReadInt();
            var tree = TreeFactory.CreateInstance(treeRootType);
            if (tree == null)
                throw new Exception($"Tree root {treeRootType} is not supported");
            tree.treeSourceKey = key;

            // Ids start at 1 in each tree and are handed out in pre-order, so a root with children
            // A (which has child C) and B gives A=1, C=2 and B=3.
            var index = 1;
            using (var ib = new RecycleListVO<TreeCore>())
            {
                var childs = ib.list;

                while (ba.byteAvailable > 0)
                {
                    var treeNode = ba.ReadChild();
                    var child = read_node(ref treeNode, stringPool, ref index);
                    if (child != null)
                        childs.Add(child);
                }

                tree.SetChildren(childs);
            }

            map.Add(key, tree);
        }

        private static TreeCore read_node(ref IByteReader ba, IList<string> stringPool, ref int index)
        {
            var nodeType = ba.ReadInt();
            var node = TreeFactory.CreateInstance(nodeType, ba, stringPool);
            // An unknown node type is logged and skipped together with its unread child records,
            // and it consumes no id.
            if (node == null)
            {
                GlobalLogger.Error($"Tree cell {nodeType}  no found");
                return null;
            }

            node.hierarchyId = index++;

            using (var ib = new RecycleListVO<TreeCore>())
            {
                var childs = ib.list;

                while (ba.ByteAvailable())
                {
                    var child = ba.ReadChild();
                    var childNode = read_node(ref child, stringPool, ref index);
                    if (childNode != null)
                        childs.Add(childNode);
                }

                node.SetChildren(childs);
            }

            return node;
        }
    }
}

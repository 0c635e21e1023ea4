/*
 * Builds a TreeCore tree from binary data made of two child blocks. The header block is read as
 * strings until it runs out, collecting them into a list. The body reader goes to
 * ByteArrayTools.ReadString with that list, then gives the root's type id and one child block per
 * top-level node. Each node block starts with a command id, is handed to
 * TreeFactory.CreateInstance with the string list, and its remaining child blocks become its
 * children, read recursively.
 */
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.memory;

namespace pure.database.structure.tree
{
    public class Bin2Tree
    {
        /// <summary>
        /// 从二进制数据中获取Tree对象
        /// </summary>
        /// <param name="src">数据来源 用于记录</param>
        /// <typeparam name="T">Cell类型</typeparam>
        /// <param name="data">需要解析的二进制数据</param>
        /// <returns>T 取决于配置文件中Tree的类型</returns>
        public static T Read<T>(byte[] data, string src) where T : TreeCore
        {
            // Casts the root; a root of another type raises InvalidCastException.
            return (T) Read(data, src);
        }

        public static TreeCore Read(byte[] data, string source)
        {
            var wReader = new ByteReader(data);
            // 头部区域
            var wHeaderReader    = wReader.ReadChild(); 
            using (RecycleListVO<TreeCore> rootVO = default)
            using (RecycleListVO<string> strVO = default)
            {
                var wStrList = strVO.list;
                // 根节点列表
                var wRootList    = rootVO.list;
                // READ strings 读所有string
                while (wHeaderReader.ByteAvailable())
                {
                    wStrList.Add(wHeaderReader.ReadString());
                }
                // 引用区域 
                var wBodyReader  = wReader.ReadChild();
                ByteArrayTools.ReadString(wBodyReader, wStrList);
                // root lib 根节点
                var wRootTree    = TreeFactory.CreateInstance(wBodyReader.ReadInt());
                // Numbering starts at 1; the root itself gets no hierarchyId here.
                var wIndex       = 1;
                while (wBodyReader.byteAvailable > 0)
                {
                    var wNode = Read(wBodyReader.ReadChild(), wStrList, ref wIndex, source);
                    if (wNode != null)
                        wRootList.Add(wNode);
                }

                // Children are handed over while the pooled list is still in scope; TreeArray
                // copies them into its own array.
                wRootTree.SetChildren(wRootList);
                return wRootTree;
            }
            
            
        } 
        
        /// <summary>
        /// Reads one node and, recursively, its children. index is shared by ref across the whole
        /// read, and a node takes its number before its children do: top-level A with child B,
        /// followed by C, gives A 1, B 2, C 3.
        /// </summary>
        private static TreeCore Read(IByteReader ba, IList<string> stringPool, ref int index, string src)
        {
            int cmd  = ba.ReadInt();
            var cell = TreeFactory.CreateInstance(cmd, ba, stringPool);
            // An unknown command is logged and null is returned before its children are read, so
            // that whole subtree is left out and takes no number.
            if (cell == null)
            {
                GlobalLogger.Error(string.Format("Tree [{0}] cell [{1}] cmd:{2}  no found", index, src, TreeFactory.GetName(cmd)));
                return null;
            }

            cell.hierarchyId = index++;

            using (RecycleListVO<TreeCore> rvo = default)
            {
                var list = rvo.list;

                while (ba.ByteAvailable())
                {
                    var child = ba.ReadChild();
                    try
                    {
                        var wChild = Read(child, stringPool, ref index, src);
                        if (wChild != null)
                            list.Add(wChild);
                    }
                    catch
                    {
                        // Logs the source, the parent's command name and the current number, then
                        // rethrows, so each enclosing level adds its own line.
                        UnityEngine.Debug.Log($"tree {src} parse children error {TreeFactory.GetName(cmd)} {index}");
                        throw;
                    }
                }
                cell.SetChildren(list);
            }

            return cell;
        }
    }
}

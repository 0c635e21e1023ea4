/*
 * Decodes state-machine definitions from a binary layout: a first child block of strings forming a
 * shared name table, followed by controller blocks that each CpxController reads with that table.
 * DecodeGroup expects a list of controller blocks and keys the results by controller id;
 * DecodeSingle reads one controller block.
 */
using System;
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.memory;

namespace pure.stateMachine.machine
{
    public class CpxDecoder
    {
        public Dictionary<string, CpxController> DecodeGroup(byte[] bytes)
        {
            using (RecycleListVO<string> lr = default(RecycleListVO<string>))
            {
                var names = lr.list;
                var retVal = new Dictionary<string, CpxController>();
                IByteReader reader = new ByteReader(bytes);
                var nm = reader.ReadChild();
                // Strings are read until the child block runs out and kept in stored order for
                // ReadByte.
                while (nm.ByteAvailable())
                    names.Add(nm.ReadString());
                var blocks = reader.ReadChild();
                while (blocks.ByteAvailable())
                {
                    var block = blocks.ReadChild();
                    var cpx = new CpxController();
                    try
                    {
                        cpx.ReadByte(block, names);
                    }
                    catch (Exception e)
                    {
                        // The id in the message is whatever ReadByte had filled in before failing.
                        throw new Exception(string.Format("{0} parse error", cpx.id), e);
                    }
                    // Duplicate ids are rejected rather than overwritten.
                    if (retVal.ContainsKey(cpx.id))
                        throw new Exception(string.Format("{0} is conflict", cpx.id));
                    retVal.Add(cpx.id, cpx);
                }
                return retVal;
            }
        }

        public static CpxController DecodeSingle(byte[] bytes)
        {
            using (RecycleListVO<string> lr = default(RecycleListVO<string>))
            {
                var names = lr.list;
                IByteReader reader = new ByteReader(bytes);
                var nm = reader.ReadChild();
                while (nm.ByteAvailable())
                    names.Add(nm.ReadString());
                // Unlike DecodeGroup, the block follows the name table with no enclosing list, and
                // parse errors are not wrapped.
                var block = reader.ReadChild();
                var cpx = new CpxController();
                cpx.ReadByte(block, names);
                return cpx;
            }
        }
    }
}

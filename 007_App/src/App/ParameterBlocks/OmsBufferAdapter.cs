using System;
using System.Collections.Generic;
using System.IO;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal static class OmsBufferAdapter
    {
        /// <summary>
        /// The read request of ParameterGroup: u16 head (the service), u16 run count, then 8 bytes
        /// per run of one number with consecutive indices (as ParameterGroup forms them): u16
        /// number, u16 first index, u16 count, u16 requested type (0 = any).
        /// </summary>
        internal static byte[] GetParameterReadServiceBlock(ushort head, IEnumerable<IParameter> parameters)
        {
            List<ushort[]> runs = new List<ushort[]>();
            ushort[] run = null;
            foreach (IParameter p in parameters)
            {
                if (run != null && run[0] == p.ParameterNumber && run[1] + run[2] == p.ParameterIndex)
                {
                    run[2]++;
                    continue;
                }
                run = new ushort[] { p.ParameterNumber, p.ParameterIndex, 1, (ushort)p.AcxType };
                runs.Add(run);
            }
            MemoryStream block = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(block);
            writer.Write(head);
            writer.Write((ushort)runs.Count);
            foreach (ushort[] r in runs)
            {
                Array.ForEach(r, writer.Write);
            }
            return block.ToArray();
        }
    }
}

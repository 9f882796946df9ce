using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            List<List<IParameter>> runs = ParameterGroup.GroupContiguousRuns(parameters).Where(r => r.Count != 0).ToList();
            MemoryStream block = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(block);
            writer.Write(head);
            writer.Write((ushort)runs.Count);
            foreach (List<IParameter> r in runs)
            {
                writer.Write(r[0].ParameterNumber);
                writer.Write(r[0].ParameterIndex);
                writer.Write((ushort)r.Count);
                writer.Write((ushort)r[0].AcxType);
            }
            return block.ToArray();
        }
    }
}

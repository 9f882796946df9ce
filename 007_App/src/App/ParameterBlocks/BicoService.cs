/*
 * Sends BICO commands over the session handed to the constructor, resolving each opcode from the
 * string table on every call. SetBico joins three word lists into one argument list and reports
 * only whether the command succeeded. GetBico sends the sink words as they are and returns the
 * drive's response words, or null when the command fails.
 */
using ParameterValues;
using Siemens.ES.OmsPlus;
using System.Collections.Generic;

#pragma warning disable IDE1006 // 命名样式
#pragma warning disable CS0169
#pragma warning disable CS0414

namespace App.ParameterBlocks
{
    /// <summary>
    /// BICO 服务类
    /// </summary>
    internal class BicoService : IBicoService
    {
        /// <summary>
        /// CCI 客户端接口实现
        /// </summary>
        private SessionConnection client;

        /// <summary>
        /// BICO 服务的构造函数
        /// </summary>
        internal BicoService(SessionConnection ci)
        {
            client = ci;
        }

        /// <summary>
        /// 驱动器控制字1：Drivesync操作存储在r967.0中，r967.1～r967.5为保留字）
        /// </summary>
        /// <param name="sinkBinary">sink数据</param>
        /// <param name="sourceBinary">source数据</param>
        /// <param name="spareValueBinary">备用数据</param>
        /// <returns></returns>
        public bool SetBico(List<uint> sinkBinary, List<uint> sourceBinary, List<uint> spareValueBinary)
        {
            // The opcode is looked up again on every call; it is not cached in a field.
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString71());
            List<uint> args = new List<uint>();
            // Order matters: sink words first, then source, then spare values, appended back to
            // back with nothing between the groups.
            args.AddRange(sinkBinary);
            args.AddRange(sourceBinary);
            args.AddRange(spareValueBinary);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 源码连接
        /// 注意：8023目前S120 IT驱动不支持这个命令
        /// </summary>
        /// <returns></returns>
        public List<uint> GetBico(List<uint> sinkBinary)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString72());
            // This is the caller's own list object, not a copy, so the same instance is what
            // ExecuteCommand receives.
            List<uint> args = sinkBinary;
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            if (res.Succeeded)
            {
                return new List<uint>(res.ResponseArguments);
            }
            // Null marks a failed command, which is different from a successful command that
            // returns no words; that case gives an empty list.
            return null;
        }
    }
}

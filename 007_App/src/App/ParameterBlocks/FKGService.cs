/*
 * Manages function-package programs on the drive through one shared session. SetConfig asks the
 * drive for a target path, transfers a config stream there, then registers that path with a second
 * command; the first response word becomes the handle. GetState, Start, Stop, Reset and
 * UploadConfig all take that handle, so a program has to be set up or found through GetHandles
 * before they are used. Each step blocks on its command or transfer, and failures come back as
 * sentinel values (uint.MaxValue, null, FG_UNDEFINED, an empty list) rather than exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ParameterValues;
using Siemens.ES.OmsPlus;
using System;

#pragma warning disable IDE1006 // 命名样式
#pragma warning disable CS0169
#pragma warning disable CS0414

namespace App.ParameterBlocks
{
    internal class FkgService : IFKGService
    {
        /// <summary>
        /// CCI 客户端接口
        /// </summary>
        private SessionConnection client;

        /// <summary>
        /// 驱动器基础服务
        /// </summary>
        private BasicDriveService basicService;

        /// <summary>
        /// 功能包函数构造函数
        /// </summary>
        /// <param name="ci"> CCI 客户端接口</param>
        internal FkgService(SessionConnection ci)
        {
            client = ci;
            // The basic service shares this same session object rather than opening its own.
            basicService = new BasicDriveService(client);
        }

        /// <summary>
        /// 发送资源文件
        /// </summary>
        /// <param name="configFileLocalPath"></param>
        /// <returns></returns>
        public (uint fkgHandle, CCICmdResult result) SetConfigWithLocalFile(string configFileLocalPath)
        {
            // Loads the local file into a memory stream and hands it to SetConfig, so both entry
            // points follow the same transfer path.
            var localConfig = TraceFileStream.OpenFile(configFileLocalPath);
            return SetConfig(localConfig);
        }

        /// <summary>
        /// 发送资源文件
        /// </summary>
        /// <param name="configFileMem"></param>
        /// <returns></returns>
        public (uint fkgHandle, CCICmdResult result) SetConfig(System.IO.MemoryStream configFileMem)/*下载资源文件*/
        {
            // Stays at uint.MaxValue unless every step succeeds, so callers can test the handle to
            // detect failure.
            uint fkgHandle = uint.MaxValue;
            // If the path read or the transfer fails, this initial result is returned unchanged,
            // together with the uint.MaxValue handle.
            CCICmdResult result = new CCICmdResult(eCCIErrorType.None);
            string fileup_path = ReadConfigFileName();
            if (!string.IsNullOrEmpty(fileup_path))
            {
                string path = fileup_path + StringTable.GetString73();
                // Sends the stream to the drive path and blocks on .Result until the transfer
                // finishes.
                var ret = client.UploadStreamAsync(configFileMem, path, CancellationToken.None, progress: null).Result;
                if (ret.Succeeded)
                {
                    // The file has to be on the drive before this command, because the command
                    // refers to it only by path.
                    result = SendConfigFileData(path);
                    if (result.Succeeded)
                    {
                        // The handle is the first response word; an empty response would make
                        // First() throw.
                        fkgHandle = result.ResponseArguments.First();
                    }
                }
            }
            return (fkgHandle, result);
        }

        /// <summary>
        /// 发送资源文件
        /// </summary>
        /// <returns></returns>
        public bool UploadConfigToLocal(uint fkgHandle, string locaFilePath)
        {
            var configStream = UploadConfig(fkgHandle);
            // Both checks are needed: UploadConfig returns null when the transfer fails, and a
            // stream can also come back empty.
            var succ = configStream != null && !configStream.IsEmpty();
            if (succ)
            {
                configStream.SaveToLocal(locaFilePath);
            }
            return succ;
        }

        /// <summary>
        /// 发送资源文件
        /// </summary>
        /// <returns></returns>
        public IOmsMemStream UploadConfig(uint fkgHandle)
        {
            bool res = false;
            string path = ReadConfigName(fkgHandle);
            // The stream is created before the path is checked, but it is returned only when the
            // transfer from the drive succeeds.
            var configStream = new TraceFileStream(path);
            if (!string.IsNullOrEmpty(path))
            {
                // Reads the drive file at the path into configStream, blocking on .Result.
                res = client.UploadStreamAlternateAsync(configStream, path, CancellationToken.None, progress: null).Result.Succeeded;
            }
            if (res)
            {
                return configStream;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取远程ICommonOptionFiles.IFKG_SET_RESOURCE路径
        /// </summary>
        /// <returns></returns>
        internal string ReadConfigFileName()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString74());
            List<uint> args = new List<uint>();
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            if (res.Succeeded)
            {
                return AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            // On failure this returns the same fallback string as the other read methods here;
            // SetConfig treats only null or empty as "no path".
            return StringTable.GetString17();
        }

        /// <summary>
        /// 获取远程ICommonOptionFiles.IFKG_GET_RESOURCE路径
        /// </summary>
        /// <returns>路径</returns>
        internal string ReadConfigName(uint fkgHandle)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString75());
            List<uint> args = new List<uint>();
            args.Add(fkgHandle);
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            if (res.Succeeded)
            {
                return AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            return StringTable.GetString17();
        }
        /// <summary>
        /// 获取配置文件（资源文件）的下载结果
        /// </summary>
        /// <returns></returns>
        internal CCICmdResult SendConfigFileData(string path)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString76());
            List<uint> args = new List<uint>();
            // The path is sent as packed ASCII words, and the raw result is returned so SetConfig
            // can take the handle from it.
            args.AddRange(AsciiPacking.ToWords(path));
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            return res;
        }
        /// <summary>
        /// 获取某个句柄的状态
        /// </summary>
        /// <param name="fkgHandle">句柄</param>
        /// <returns>状态</returns>
        public eFKGStatus GetState(uint fkgHandle)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString77());
            List<uint> args = new List<uint>();
            args.Add(fkgHandle);
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            if (res.Succeeded)
            {
                var list = new List<uint>(res.ResponseArguments);
                var s = eFKGStatus.FG_OFF;
                // The first response word is cast to int and kept only if eFKGStatus defines that
                // value. For example, a word that is not a member gives FG_OFF, while a failed
                // command gives FG_UNDEFINED. An empty response would make ElementAt throw.
                if (System.Enum.IsDefined(typeof(eFKGStatus), (int)list.ElementAt(0)))
                {
                    s = (eFKGStatus)list.ElementAt(0);
                }
                return s;
            }
            return eFKGStatus.FG_UNDEFINED;
        }

        /// <summary>
        ///  启动资源程序
        /// </summary>
        /// <param name="fkgHandle"></param>
        /// <returns></returns>
        public bool Start(uint fkgHandle)
        {
            // Start, Stop and Reset are built the same way, with the handle as the only argument,
            // and differ only in the opcode they resolve.
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString78());
            List<uint> args = new List<uint>();
            args.Add(fkgHandle);
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        ///  停止资源程序
        /// </summary>
        /// <param name="fkgHandle"></param>
        /// <returns></returns>
        public bool Stop(uint fkgHandle)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString79());
            List<uint> args = new List<uint>();
            args.Add(fkgHandle);
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        ///  重设资源程序
        /// </summary>
        /// <param name="fkgHandle"></param>
        /// <returns></returns>
        public bool Reset(uint fkgHandle)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString80());
            List<uint> args = new List<uint>();
            args.Add(fkgHandle);
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        ///  获取资源程序句柄
        /// </summary>
        /// <returns></returns>
        public List<uint> GetHandles()
        {
            List<uint> ret = new List<uint>();
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString81());
            List<uint> args = new List<uint>();
            var res = client.ExecuteCommand(cmd, args, CancellationToken.None);
            if (res.Succeeded)
            {
                ret = new List<uint>(res.ResponseArguments);
                // The first response word is dropped and the rest are returned as handles; for
                // example, a response of [2, 5, 7] gives [5, 7]. A successful response with no
                // words would make RemoveAt throw.
                ret.RemoveAt(0);
                return ret;
            }
            // A failed command gives an empty list, not null, unlike GetBico.
            return ret;
        }

    }
}

/*
 * Drives trace recordings on a connected device through numbered commands: each operation resolves
 * an opcode from a StringTable name, packs its arguments as 32-bit words, runs it through the
 * session's ExecuteCommand and unpacks the response words. A typical run uploads a configuration
 * file to a remote folder, sends its path to obtain a trace handle, starts the trace, polls the
 * record count and state until it finishes, then asks for the remote data file name and downloads
 * that file into a TraceFileStream. All calls block, including those that wait on asynchronous
 * uploads through Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ParameterValues;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// oms+ trace interface implementation
    /// </summary>
    internal class TraceService : ITraceService
    {
        private readonly SessionConnection _manager;
        /// <summary>
        /// Built on the same session; used for trace data downloads and for reading the record
        /// counter, while configuration transfers go through the session directly.
        /// </summary>
        private readonly BasicDriveService _ccifsSdk;

        internal TraceService(SessionConnection manager)
        {
            _manager = manager;
            _ccifsSdk = new BasicDriveService(_manager);
        }

        /// <summary>
        /// Configures the local file with the specified configuration file local path.
        /// </summary>
        /// <param name="configFileLocalPath">The configuration file local path.</param>
        /// <returns></returns>
        public (uint traceHandle, CCICmdResult result) SetConfigWithLocalFile(string configFileLocalPath)
        {
            // The whole local file is read into memory first; a missing file throws
            // FileNotFoundException before anything is sent.
            return SetConfig(TraceFileStream.OpenFile(configFileLocalPath));
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="configFileMem">The configuration file memory.</param>
        /// <returns></returns>
        public (uint traceHandle, CCICmdResult result) SetConfig(MemoryStream configFileMem)
        {
            // uint.MaxValue is returned as the handle whenever any step fails, together with the
            // last result obtained; if the directory lookup or the upload fails, that result is
            // still the initial None result.
            uint traceHandle = uint.MaxValue;
            var result = new CCICmdResult(eCCIErrorType.None);
            var directory = GetDirectory();
            if (!string.IsNullOrEmpty(directory))
            {
                var remoteFilePath = directory + StringTable.GetString82();
                var fileuploadresult = _manager.UploadStreamAsync(configFileMem, remoteFilePath, CancellationToken.None, null);
                // Result blocks until the upload completes; the configuration command is sent only
                // once the file is on the device, because the command refers to it by its remote
                // path.
                if (fileuploadresult.Result.Succeeded)
                {
                    result = SendConfigFile(remoteFilePath);
                    if (result.Succeeded)
                    {
                        // The device returns the new trace handle as the first response word.
                        traceHandle = result.ResponseArguments.First();
                    }
                }
            }

            return (traceHandle, result);
        }

        internal CCICmdResult SendConfigFile(string remoteConfFilePath)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString83());
            var theBytes = new List<uint>();
            // The path is packed into uint words with AsciiPacking and sent as the command's only
            // arguments.
            theBytes.AddRange(AsciiPacking.ToWords(remoteConfFilePath));
            return _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
        }

        /// <summary>
        /// Uploads the configuration to local.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <param name="locaFilePath">The loca file path.</param>
        /// <returns></returns>
        public bool UploadConfigToLocal(uint traceHandle, string locaFilePath)
        {
            var memoryStream = UploadConfig(traceHandle);
            var isSucceeded = memoryStream != null && !memoryStream.IsEmpty();
            if (isSucceeded)
            {
                memoryStream.SaveToLocal(locaFilePath);
            }

            return isSucceeded;
        }

        /// <summary>
        /// Uploads the configuration.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        public IOmsMemStream UploadConfig(uint traceHandle)
        {
            bool isSucceeded = false;
            var remoteConfFilePath = GetConfigName(traceHandle);
            // Named after the remote path; it is filled by the upload and returned only if that
            // succeeded, otherwise the caller gets null.
            var fileNameAndContent = new TraceFileStream(remoteConfFilePath);
            if (!string.IsNullOrEmpty(remoteConfFilePath))
            {
                isSucceeded = _manager.UploadStreamAlternateAsync(fileNameAndContent, remoteConfFilePath, CancellationToken.None, null)
                    .Result.Succeeded;
            }

            return isSucceeded ? fileNameAndContent : null;
        }

        /// <summary>
        /// Gets the name of the confi file.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        internal string GetConfigName(uint traceHandle)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString84());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            // On failure the StringTable fallback string is returned instead of a name, and
            // UploadConfig checks it with IsNullOrEmpty before transferring anything.
            return result.Succeeded
                ? AsciiPacking.FromWords(new List<uint>(result.ResponseArguments))
                : StringTable.GetString17();
        }

        /// <summary>
        /// Gets the handles.
        /// </summary>
        /// <returns></returns>
        public List<uint> GetHandles(eTraceType traceType)
        {
            List<uint> handles = new List<uint>();
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString85());
            // The trace type's enum value is sent as the only argument word.
            var theBytes = new List<uint> {(uint) traceType};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            if (result.Succeeded)
            {
                handles = new List<uint>(result.ResponseArguments);
                handles.RemoveAt(0); // the first argument is error code
                return handles;
            }

            // A failed command also yields an empty list, so an empty result can mean either no
            // handles or a failed command.
            return handles;
        }

        /// <summary>
        /// Gets the name of the trace temporary remote folder.
        /// </summary>
        /// <returns></returns>
        internal string GetDirectory()
        {
            // Takes no arguments; the returned words are unpacked into the remote folder path that
            // SetConfig prefixes to the configuration file name.
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString86());
            var theBytes = new List<uint>();
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            return result.Succeeded
                ? AsciiPacking.FromWords(new List<uint>(result.ResponseArguments))
                : StringTable.GetString17();
        }

        /// <summary>
        /// Gets the hanldes of trace data.
        /// </summary>
        /// <returns></returns>
        public List<uint> GetDataIDS(uint traceRecordHandle)
        {
            List<uint> handles = new List<uint>();
            // Asks for the data IDs of one trace record handle; as with GetHandles, a failed
            // command yields an empty list.
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString87());
            var theBytes = new List<uint> {traceRecordHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            if (result.Succeeded)
            {
                handles = new List<uint>(result.ResponseArguments);
                handles.RemoveAt(0); // the first argument is error code
                return handles;
            }

            return handles;
        }

        /// <summary>
        /// Resets the specified trace handle.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        public bool Reset(uint traceHandle)
        {
            // Reset, Start and Stop each send only the trace handle and report the command's
            // Succeeded flag; no response words are read.
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString88());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);

            return result.Succeeded;
        }

        /// <summary>
        /// Starts the specified trace handle.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        public bool Start(uint traceHandle)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString89());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);

            return result.Succeeded;
        }

        /// <summary>
        /// Stops the specified trace handle.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        public bool Stop(uint traceHandle)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString90());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);

            return result.Succeeded;
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <returns></returns>
        public (eTraceStatus status, int recordCounter) GetState(uint traceHandle)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString91());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            if (result.Succeeded)
            {
                List<uint> resultArgs = new List<uint>(result.ResponseArguments);
                var status = eTraceStatus.TRACE_OFF_CONF_UNDEFINED;
                // A status word that does not match a defined eTraceStatus value is reported as
                // TRACE_OFF_CONF_UNDEFINED instead of an undefined enum value.
                if (Enum.IsDefined(typeof(eTraceStatus), (int) resultArgs.ElementAt(0)))
                {
                    status = (eTraceStatus)resultArgs.ElementAt(0);
                }

                // The second response word is the record counter, cast to int.
                return (status, (int) resultArgs.ElementAt(1));
            }

            // A counter of -1 marks a failed command, apart from a real count of 0.
            return (eTraceStatus.TRACE_OFF_CONF_UNDEFINED, -1);
        }

        /// <summary>
        /// This method is for the 2nd generation, 第一代示波器才特别调用这个接口。
        /// </summary>
        /// <param name="traceHandle"></param>
        /// <returns></returns>
        [Obsolete("This method is for 2nd generation only. Call GetDataV2 instead.", true)]
        internal string GetDataV1(uint traceHandle)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString92());
            var theBytes = new List<uint> {traceHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            return result.Succeeded
                ? AsciiPacking.FromWords(new List<uint>(result.ResponseArguments))
                : StringTable.GetString17();
        }

        /// <summary>
        /// Uploads the trace data to local.
        /// </summary>
        /// <param name="locaFilePath">The loca file path.</param>
        /// <param name="traceHandle">The trace handle.</param>
        /// <param name="fileHandle">FileHandle = the result from GetIDSs V1 = 1always</param>
        /// <returns></returns>
        public bool UploadTraceDataToLocal(string locaFilePath, uint traceHandle, uint fileHandle = 1)
        {
            var memoryStream = UploadTraceData(traceHandle, fileHandle);
            // Nothing is written for a failed download or one that produced no bytes; the method
            // then returns false.
            var isSucceeded = memoryStream != null && !memoryStream.IsEmpty();
            if (isSucceeded)
            {
                memoryStream.SaveToLocal(locaFilePath);
            }

            return isSucceeded;
        }

        /// <summary>
        /// Uploads the trace data.
        /// </summary>
        /// <param name="traceHandle">The trace handle.</param>
        /// <param name="fileHandle">FileHandle = the result from GetIDSs V1 = 1always</param>
        /// <returns></returns>
        public IOmsMemStream UploadTraceData(uint traceHandle, uint fileHandle = 1)
        {
            bool isSucceeded = false;
            var remoteFilePath = GetDataFileName(traceHandle, fileHandle);
            var fileNameAndContent = new TraceFileStream(remoteFilePath);
            if (!string.IsNullOrEmpty(remoteFilePath))
            {
                // The download goes through BasicDriveService rather than the session's alternate
                // upload used for configuration files; Result blocks until it completes.
                isSucceeded = _ccifsSdk.UploadFile(fileNameAndContent, remoteFilePath, null).Result.Succeeded;
            }

            return isSucceeded ? fileNameAndContent : null;
        }

        /// <summary>
        /// 获取远端文件名
        /// <param name="traceDataV1Handle">The trace data v1     = 0xXXXXYYYY(Also「 TraceEventHandle」F/W-Call GetTraceData</param>
        /// <param name="fileHandle">1 for data</param>
        /// </summary>
        /// <returns></returns>
        internal string GetDataFileName(uint traceDataV1Handle, uint fileHandle = 1)
        {
            var handle = OpCodeResolver.ResolveOpCode(StringTable.GetString93());
            // The trace handle and the file handle are sent as two words, in that order.
            var theBytes = new List<uint> {traceDataV1Handle, fileHandle};
            var result = _manager.ExecuteCommand(handle, theBytes, CancellationToken.None);
            return result.Succeeded
                ? AsciiPacking.FromWords(new List<uint>(result.ResponseArguments))
                : StringTable.GetString17();
        }

        /// <summary>
        /// Get fastest cycle time 获取T1CYC
        /// </summary>
        /// <returns></returns>
        public float GetFastestCycleTime()
        {
            var cccCid = OpCodeResolver.ResolveOpCode(StringTable.GetString94());
            var argBytes = new List<uint>
            {
                1, // must be 1
                1 //SDD1 備考: SDD1により、Picoscope Playbackでは、GetFCTのArgument1は固定してください(1固定)
            };
            var result = _manager.ExecuteCommand(cccCid, argBytes, CancellationToken.None);
            if (result.Succeeded)
            {
                var result1 = new List<uint>(result.ResponseArguments);
                // The second response word holds the cycle time and is converted to float by
                // WordToSingle; -1 is returned when the command fails.
                var result2 = result1.ElementAt(1);
                return AsciiPacking.WordToSingle(result2);
            }

            return -1;
        }

        /// <summary>
        /// 超时或读取记录数量失败时返回 false，跟踪完成时返回 true。
        /// </summary>
        /// <param name="timeout">最大运行时间</param>
        /// <param name="traceHandle"></param>
        public bool WaitUntilTraceFinished(uint traceHandle, int timeout = 1000)
        {
            int prev = -1;
            int current = -1;
            // timeout is compared with TotalSeconds, so it is in seconds; the default of 1000
            // allows roughly 16 minutes.
            var start = DateTime.Now;
            do
            {
                var spent = DateTime.Now - start;
                if (spent.TotalSeconds > timeout)
                {
                    return false;
                }

                // The first pass reads immediately; each later pass waits one second before
                // reading.
                if (prev != -1)
                {
                    Thread.Sleep(1000);
                }

                current = GetTraceCount();
                if (current < 0)
                {
                    return false;
                }

                // prev keeps the first count read and is never updated, so every later count is
                // compared with that baseline.
                if (prev == -1)
                {
                    // Example: counts 5, 5, 6 give prev 5; the first two passes loop because 5 <=
                    // 5, and on the third GetState is queried and the method returns true once it
                    // reports TRACE_FINISHED, so the count must grow before the state is even
                    // asked.
                    prev = current;
                }
            } while (current <= prev ||
                     GetState(traceHandle).status != eTraceStatus.TRACE_FINISHED); // 使用状态判断理论上更严谨。

            return true;
        }

        /// <summary>
        /// 获取示波器记录数量。
        /// </summary>
        /// <returns></returns>
        public int GetTraceCount()
        {
            // Reads a single device parameter holding the record counter and returns it as an int;
            // -1 marks a failed read, which WaitUntilTraceFinished treats as failure.
            var read = _ccifsSdk.ReadParameter(1, 7878, 18, eAcxDataType.NONE, 255);
            if (read.Succeeded)
            {
                return (int) read.ParameterValue;
            }

            return -1;
        }
    }
}

using System.Collections.Generic;
using System.IO;

namespace Siemens.ES.OmsPlus
{
    /// <summary>
    /// Most members take a handle returned by a SetConfig call or listed by GetHandles.
    /// </summary>
    public interface ITraceService
    {
        (uint traceHandle, CCICmdResult result) SetConfigWithLocalFile(string configFileLocalPath);

        (uint traceHandle, CCICmdResult result) SetConfig(MemoryStream configFileMem);

        bool UploadConfigToLocal(uint traceHandle, string locaFilePath);

        IOmsMemStream UploadConfig(uint traceHandle);

        List<uint> GetHandles(eTraceType traceType);

        List<uint> GetDataIDS(uint traceRecordHandle);

        bool Reset(uint traceHandle);

        bool Start(uint traceHandle);

        bool Stop(uint traceHandle);

        (eTraceStatus status, int recordCounter) GetState(uint traceHandle);

        /// <summary>
        /// fileHandle 1 is passed when the caller gives none, here and in UploadTraceData.
        /// </summary>
        bool UploadTraceDataToLocal(string locaFilePath, uint traceHandle, uint fileHandle = 1);

        IOmsMemStream UploadTraceData(uint traceHandle, uint fileHandle = 1);

        float GetFastestCycleTime();

        bool WaitUntilTraceFinished(uint traceHandle, int timeout = 1000);

        int GetTraceCount();
    }
}

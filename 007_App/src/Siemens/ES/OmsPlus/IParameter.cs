using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using App.ParameterBlocks;

namespace Siemens.ES.OmsPlus
{
    /// <summary>The address of one parameter value: number, index, type and bit (255 = all bits).</summary>
    public abstract class IParameter
    {
        public abstract ushort ParameterNumber { get; }

        public abstract ushort ParameterIndex { get; }

        public abstract eAcxDataType AcxType { get; set; }

        public abstract byte BitNumber { get; }

        public static IParameter NewInstance(ushort parameterNumber, ushort parameterIndex, eAcxDataType acxType = eAcxDataType.NONE, byte bitNumber = 255)
        {
            return new Parameter(parameterNumber, parameterIndex, acxType, bitNumber);
        }
    }

    /// <summary>A parameter together with its value and the error of the service that read or wrote it.</summary>
    public abstract class IParameterAccess
    {
        public abstract OnlineError OnlineError { get; }

        public abstract IParameter ParameterDescription { get; }

        public abstract void ChangeBitValue(byte bitNumber, object value);

        public abstract object Value { get; set; }

        public abstract object ParameterValue { get; }

        public abstract bool Succeeded { get; }

        public static IParameterAccess NewInstance(IParameter parameter, object value)
        {
            return new ParameterAccess(parameter, value);
        }

        public static IParameterAccess NewInstance(IParameter parameter, object value, OnlineError error)
        {
            return new ParameterAccess(parameter, value, error);
        }
    }

    /// <summary>One session with a drive and the services that run over it.</summary>
    public interface IConnection
    {
        bool IsConnected();

        OnlineError Reconnect();

        IBasicService BasicService { get; }

        IBicoService BicoService { get; }

        IApplicationService ApplicationService { get; }

        ITraceService TraceService { get; }

        IFKGService FKGService { get; }
    }

    public interface IBasicService
    {
        bool PartialDownload(string acxDrivePath, uint doID = 1);

        bool CMI_DRV_START(short select, uint doID = 1);

        bool GetCommissioningControl(uint doID = 1);

        bool ReleaseCommissioningControl(uint doID = 1);

        bool AbortCommssioningControl(uint doID = 1);

        CCICmdResult RestartFromDriveFile(string deviceFilePath, eRestoreMode mode = eRestoreMode.ES_FULL_DOWNLOAD);

        bool GetMasterControl();

        bool ReleaseMasterControl();

        ushort SetDriveData(uint select, uint dset, uint VALUE_F, uint VALUE_H, uint doID = 1);

        bool FactoryReset();

        bool SaveAllParameters();

        Task<OnlineError> ChangePasswordAsync(string name, string oldPassword, string newPassword);

        bool AcknowledgeFaults(ushort driveObjectNumber = 1);

        string DownloadFile(MemoryStream fileStream, string targetFileName);

        Task<OnlineError> UploadFile(MemoryStream fileStream, string deviceFilePath, IProgress progress = null);

        /// <summary>Runs any drive command by its code with its argument words.</summary>
        CCICmdResult ExecuteCommand(uint agCode, List<uint> args, System.Threading.CancellationToken cancellationToken);

        Task<IEnumerable<IParameterAccess>> ReadParameters(ushort driveObjectNumber, IEnumerable<IParameter> parameters);

        IParameterAccess ReadParameter(ushort driveObjectNumber, ushort parameterNumber, ushort parameterIndex = 0, eAcxDataType acxDataType = eAcxDataType.NONE, byte bitNumber = 255);

        Task<IEnumerable<IParameterAccess>> WriteParameters(ushort driveObjectNumber, IEnumerable<IParameterAccess> parameters);

        bool WriteParameter(ushort driveObjectNumber, IParameterAccess parameters);

        bool WriteParameterBit(ushort driveObjectNumber, IParameter parameter, bool setBit);
    }

    public interface IBicoService
    {
        bool SetBico(List<uint> sinkBinary, List<uint> sourceBinary, List<uint> spareValueBinary);

        List<uint> GetBico(List<uint> sinkBinary);
    }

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

        bool UploadTraceDataToLocal(string locaFilePath, uint traceHandle, uint fileHandle = 1);

        IOmsMemStream UploadTraceData(uint traceHandle, uint fileHandle = 1);

        float GetFastestCycleTime();

        bool WaitUntilTraceFinished(uint traceHandle, int timeout = 1000);

        int GetTraceCount();
    }

    public interface IFKGService
    {
        (uint fkgHandle, CCICmdResult result) SetConfigWithLocalFile(string configFileLocalPath);

        (uint fkgHandle, CCICmdResult result) SetConfig(MemoryStream configFileMem);

        bool UploadConfigToLocal(uint fkgHandle, string locaFilePath);

        IOmsMemStream UploadConfig(uint fkgHandle);

        eFKGStatus GetState(uint fkgHandle);

        bool Start(uint fkgHandle);

        bool Stop(uint fkgHandle);

        bool Reset(uint fkgHandle);

        List<uint> GetHandles();
    }

    /// <summary>
    /// Opens and closes drive sessions. The program's own manager opens a session to the drive
    /// address, builds a SessionConnection over it and runs its connect and login.
    /// </summary>
    public abstract class IOmsManager
    {
        private static readonly IOmsManager instance = new OmsManager();

        /// <summary>
        /// Item1 tells success, AccessForbidden when the drive refused the user, or a connection
        /// error; Item2 is the connection, null on failure.
        /// </summary>
        public static System.Tuple<CCICmdResult, IConnection> Connect(string ip, string user, string password, string accessPoint = "S7ONLINE")
        {
            return instance.Open(ip, user, password, accessPoint);
        }

        public static void DisposeConnection(IConnection connection)
        {
            instance.Close(connection);
        }

        protected abstract System.Tuple<CCICmdResult, IConnection> Open(string ip, string user, string password, string accessPoint);

        protected abstract void Close(IConnection connection);
    }
}

namespace Reporting
{
    /// <summary>Hands on only rising percentages, so a progress bar never steps back.</summary>
    public sealed class MonotonicProgress
    {
        private readonly Siemens.ES.OmsPlus.IProgress progress;
        private int last = -1;

        public MonotonicProgress(Siemens.ES.OmsPlus.IProgress progress)
        {
            this.progress = progress;
        }

        public void Update(byte percent)
        {
            if (percent <= last)
                return;
            last = percent;
            progress?.Report(percent);
        }
    }
}

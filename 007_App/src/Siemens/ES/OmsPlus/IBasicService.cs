using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Siemens.ES.OmsPlus
{
    public interface IBasicService
    {
        /// <summary>
        /// Default arguments such as doID = 1 are compiled into each call site, so changing a
        /// default means rebuilding the callers.
        /// </summary>
        bool PartialDownload(string acxDrivePath, uint doID = 1);

        bool CMI_DRV_START(short select, uint doID = 1);

        bool GetCommissioningControl(uint doID = 1);

        bool ReleaseCommissioningControl(uint doID = 1);

        bool AbortCommssioningControl(uint doID = 1);

        /// <summary>
        /// Without a mode, a full download restore is requested.
        /// </summary>
        CCICmdResult RestartFromDriveFile(string deviceFilePath, eRestoreMode mode = eRestoreMode.ES_FULL_DOWNLOAD);

        bool GetMasterControl();

        bool ReleaseMasterControl();

        ushort SetDriveData(uint select, uint dset, uint VALUE_F, uint VALUE_H, uint doID = 1);

        bool FactoryReset();

        bool SaveAllParameters();

        Task<OnlineError> ChangePasswordAsync(string name, string oldPassword, string newPassword);

        /// <summary>
        /// Drive objects are numbered as ushort here and in the parameter members, but as uint doID
        /// elsewhere.
        /// </summary>
        bool AcknowledgeFaults(ushort driveObjectNumber = 1);

        string DownloadFile(MemoryStream fileStream, string targetFileName);

        /// <summary>
        /// Progress is optional and defaults to null.
        /// </summary>
        Task<OnlineError> UploadFile(MemoryStream fileStream, string deviceFilePath, IProgress progress = null);

        /// <summary>Runs any drive command by its code with its argument words.</summary>
        CCICmdResult ExecuteCommand(uint agCode, List<uint> args, System.Threading.CancellationToken cancellationToken);

        Task<IEnumerable<IParameterAccess>> ReadParameters(ushort driveObjectNumber, IEnumerable<IParameter> parameters);

        IParameterAccess ReadParameter(ushort driveObjectNumber, ushort parameterNumber, ushort parameterIndex = 0, eAcxDataType acxDataType = eAcxDataType.NONE, byte bitNumber = 255);

        Task<IEnumerable<IParameterAccess>> WriteParameters(ushort driveObjectNumber, IEnumerable<IParameterAccess> parameters);

        bool WriteParameter(ushort driveObjectNumber, IParameterAccess parameters);

        bool WriteParameterBit(ushort driveObjectNumber, IParameter parameter, bool setBit);
    }
}

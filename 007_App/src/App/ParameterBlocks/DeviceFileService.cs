using System.Collections.Generic;
using System.IO;
using System.Threading;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// Drive data groups and backups as files. The drive writes what is asked for into a file and
    /// names it (a partial upload of groups, the device information, a backup); that file is then
    /// read back. The other way, a file is written into the drive's file folder and the drive is
    /// told to take it in (activate a group, restore a backup).
    /// </summary>
    internal sealed class DeviceFileService : IApplicationService
    {
        private readonly BasicDriveService basicService;

        internal DeviceFileService(SessionConnection connection)
        {
            basicService = new BasicDriveService(connection);
        }

        public IOmsMemStream GetDeviceInfo()
        {
            return ReadDeviceFile(basicService.ReadProductName());
        }

        public bool ActivateCDGroup(string locaFilePath, string targetFileName = "")
        {
            return ActivateCDGroup(TraceFileStream.OpenFile(locaFilePath), string.IsNullOrEmpty(targetFileName) ? Path.GetFileName(locaFilePath) : targetFileName);
        }

        public bool ActivateCDGroup(MemoryStream fileStream, string targetFileName)
        {
            string deviceFilePath = basicService.DownloadFile(fileStream, targetFileName);
            return !string.IsNullOrEmpty(deviceFilePath) && basicService.PartialDownload(deviceFilePath);
        }

        public bool PartialUpload(List<string> groupListList, string locaFilePath)
        {
            return SaveToLocal(PartialUpload(groupListList), locaFilePath);
        }

        /// <summary>All the groups come in one document; null when the drive has not given it.</summary>
        public IOmsMemStream PartialUpload(List<string> groupListList)
        {
            return ReadDeviceFile(basicService.SendStrings(groupListList));
        }

        public CCICmdResult RestoreFromLocal(string locaFilePath, string targetFileName = "", eRestoreMode mode = eRestoreMode.ES_FULL_DOWNLOAD)
        {
            string deviceFilePath = basicService.DownloadFile(TraceFileStream.OpenFile(locaFilePath), string.IsNullOrEmpty(targetFileName) ? Path.GetFileName(locaFilePath) : targetFileName);
            if (string.IsNullOrEmpty(deviceFilePath))
            {
                return new CCICmdResult(eCCIErrorType.E_COMMANDWRITE_ERROR);
            }
            return basicService.RestartFromDriveFile(deviceFilePath, mode);
        }

        public bool BackupToLocal(string locaFilePath, eBackupMode mode = eBackupMode.ES_FULL_UPLOAD)
        {
            return SaveToLocal(BackupToMem(mode), locaFilePath);
        }

        public IOmsMemStream BackupToMem(eBackupMode mode = eBackupMode.ES_FULL_UPLOAD)
        {
            return ReadDeviceFile(basicService.ReadBackup(mode, CancellationToken.None));
        }

        private IOmsMemStream ReadDeviceFile(string deviceFilePath)
        {
            if (string.IsNullOrEmpty(deviceFilePath))
            {
                return null;
            }
            TraceFileStream stream = new TraceFileStream(deviceFilePath);
            return basicService.UploadFile(stream, deviceFilePath).Result.Succeeded ? stream : null;
        }

        private static bool SaveToLocal(IOmsMemStream stream, string locaFilePath)
        {
            stream?.SaveToLocal(locaFilePath);
            return stream != null;
        }
    }
}

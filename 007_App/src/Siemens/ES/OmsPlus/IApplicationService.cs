/*
 * Declares device service operations: reading device info, activating a CDGroup from a path or a
 * MemoryStream, uploading listed groups, restoring from a local file, and backing up. Path-taking
 * calls return bool, except RestoreFromLocal, which returns CCICmdResult, and the in-memory
 * variants return IOmsMemStream.
 */
using System.Collections.Generic;

namespace Siemens.ES.OmsPlus
{
    public interface IApplicationService
    {
        IOmsMemStream GetDeviceInfo();
        bool ActivateCDGroup(string locaFilePath, string targetFileName = "");
        bool ActivateCDGroup(System.IO.MemoryStream fileStream, string targetFileName);
        bool PartialUpload(List<string> groupListList, string locaFilePath);
        IOmsMemStream PartialUpload(List<string> groupListList);
        CCICmdResult RestoreFromLocal(string locaFilePath, string targetFileName = "", eRestoreMode mode = eRestoreMode.ES_FULL_DOWNLOAD);
        bool BackupToLocal(string locaFilePath, eBackupMode mode = eBackupMode.ES_FULL_UPLOAD);
        IOmsMemStream BackupToMem(eBackupMode mode = eBackupMode.ES_FULL_UPLOAD);
    }
}

/*
 * Interface for drive-level commands: fault acknowledgement, backup and restore from a path,
 * saving parameters, reset, master control, component info and commissioning mode.
 */
using OMSPlus.Enums;
using OMSPlus.Keywords;
using System.Collections.Generic;

namespace PcTool.Communication.Abstractions
{
    public interface ICCIService
    {
        void CommonCCI(int v, uint[] uints);
        bool AcknowledgeFaults();
        void BackupDrive(string pathInfo);
        void CMIDrvStart(int v1, int v2);
        List<string> GetEposStates();
        bool GetMasterControl();
        List<Component> Info();
        void ReleaseMasterControl();
        void RestoreDrive(string pathInfo);
        /// <summary>
        /// Same path-based restore, with an extra untyped object passed alongside it.
        /// </summary>
        void RestoreDrive(string pathInfo, object info);
        bool SaveAllParameters();
        void ResetDrive();
        /// <summary>
        /// Commissioning mode has three calls: enter, then either exit or abort.
        /// </summary>
        void EnterCommissioningMode();
        void ExitCommissioningMode();
        void AbortCommissioningMode();
        string GetPnInterfaceName();
    }
}

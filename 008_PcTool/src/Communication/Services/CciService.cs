using OMSPlus.Keywords;
using OMSPlus.Models;
using PcTool.Communication;
using PcTool.Communication.Abstractions;
using Siemens.ES.DataHandler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Communication.Services
{
    /// <summary>
    /// Drive commands on the shared connection: faults, saving, factory reset, master control,
    /// commissioning mode, backup and restore, and the drive's EPOS states, components and PN
    /// interface. Failures are logged; the members that return bool report the drive's answer.
    /// </summary>
    internal class CciService : ICCIService
    {
        private readonly ICommunication _communication;
        private readonly ILogger _logger;

        public CciService(ICommunication communication, ILogger logger)
        {
            _communication = communication;
            _logger = logger;
        }

        /// <summary>
        /// Runs the call and logs its result under the name; a failure gives false.
        /// </summary>
        private bool Run(string name, Func<bool> call)
        {
            try
            {
                // Any exception from the call, including one from a null Connection or service,
                // lands in the catch and gives false.
                var done = call();
                // A false answer is logged at Debug level only, while exceptions go to Error.
                _logger.Debug(name + (done ? " successfully." : " failed."));
                return done;
            }
            catch (Exception ex)
            {
                _logger.Error(name + " failed.", ex);
                return false;
            }
        }

        public void CommonCCI(int v, uint[] uints)
        {
            // v goes out as the command code cast to uint. A null uints throws inside Run and is
            // logged as a failure.
            Run("CommonCCI " + v, () => _communication.Connection.BasicService.ExecuteCommand((uint)v, uints.ToList(), CancellationToken.None).Succeeded);
        }

        public bool AcknowledgeFaults()
        {
            // Faults are acknowledged on drive object Util.DRIVEOBJECT_CU, the same one the
            // commissioning calls use.
            return Run("AcknowledgeFaults", () => _communication.Connection.BasicService.AcknowledgeFaults(Util.DRIVEOBJECT_CU));
        }

        public void BackupDrive(string pathInfo)
        {
            Run("BackupDrive", () => _communication.Connection.ApplicationService.BackupToLocal(pathInfo));
        }

        public void CMIDrvStart(int v1, int v2)
        {
            // v1 is narrowed to short, and v2 becomes the drive object number.
            Run("CMIDrvStart", () => _communication.Connection.BasicService.CMI_DRV_START((short)v1, (uint)v2));
        }

        /// <summary>
        /// The EPOS states in the order the drive's data gives them: EPOS, application EPOS,
        /// motion mode.
        /// </summary>
        public List<string> GetEposStates()
        {
            try
            {
                // Any failure gives an empty list, never null.
                return IOmsInterface.GetEposStatus(_communication.Connection).Values.ToList();
            }
            catch (Exception ex)
            {
                _logger.Error("GetEposStates failed.", ex);
            }
            return new List<string>();
        }

        public bool GetMasterControl()
        {
            return Run("GetMasterControl", () => _communication.Connection.BasicService.GetMasterControl());
        }

        public List<Component> Info()
        {
            try
            {
                // A null Consts on any one component throws here, so the whole list comes back
                // empty.
                return IOmsInterface.GetComponentsList(_communication.Connection).Select(c => new Component
                {
                    ID = c.ID,
                    TypeID = c.TypeID,
                    Consts = c.Consts.Select(k => new ParamInfo { Name = k.Name, Value = k.Value }).ToList()
                }).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error("Info failed.", ex);
            }
            return new List<Component>();
        }

        /// <summary>
        /// The answer is only logged, so callers of the void members cannot tell success from
        /// failure.
        /// </summary>
        public void ReleaseMasterControl()
        {
            Run("ReleaseMasterControl", () => _communication.Connection.BasicService.ReleaseMasterControl());
        }

        public void RestoreDrive(string pathInfo)
        {
            Run("RestoreDrive", () => _communication.Connection.ApplicationService.RestoreFromLocal(pathInfo).Succeeded);
        }

        /// <summary>
        /// The info names the file on the drive that the backup is written to.
        /// </summary>
        public void RestoreDrive(string pathInfo, object info)
        {
            Run("RestoreDrive", () => _communication.Connection.ApplicationService.RestoreFromLocal(pathInfo, Convert.ToString(info)).Succeeded);
        }

        public bool SaveAllParameters()
        {
            return Run("SaveAllParameters", () => _communication.Connection.BasicService.SaveAllParameters());
        }

        public void ResetDrive()
        {
            Run("ResetDrive", () => _communication.Connection.BasicService.FactoryReset());
        }

        public void EnterCommissioningMode()
        {
            Run("EnterCommissioningMode", () => _communication.Connection.BasicService.GetCommissioningControl(Util.DRIVEOBJECT_CU));
        }

        public void ExitCommissioningMode()
        {
            Run("ExitCommissioningMode", () => _communication.Connection.BasicService.ReleaseCommissioningControl(Util.DRIVEOBJECT_CU));
        }

        public void AbortCommissioningMode()
        {
            Run("AbortCommissioningMode", () => _communication.Connection.BasicService.AbortCommssioningControl(Util.DRIVEOBJECT_CU));
        }

        public string GetPnInterfaceName()
        {
            try
            {
                return IOmsInterface.GetPnInterface(_communication.Connection).NameOfStation;
            }
            catch (Exception ex)
            {
                _logger.Error("GetPnInterfaceName failed.", ex);
            }
            // A failure gives an empty name, never null.
            return string.Empty;
        }
    }
}

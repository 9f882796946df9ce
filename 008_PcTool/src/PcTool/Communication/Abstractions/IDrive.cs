/*
 * Interface that bundles one drive's services (commands, BICO links, commissioning, parameters and
 * trace) with connection, login and access-control calls, so callers reach every service through a
 * single object.
 */
using OMSPlus.Enums;
using PcTool.Communication.Models;

namespace PcTool.Communication.Abstractions
{
    public interface IDrive
    {
        ICCIService CCIService { get; }
        IBICOService BICOService { get; }
        ICommissioningService CommissioningService { get; }
        IParameterService ParameterService { get; }
        ITraceService TraceService { get; }
        /// <summary>
        /// State information about the drive, exposed beside the services.
        /// </summary>
        DriveStateInfo DriveStateInfo { get; }

        bool IsConnected();

        void Connect(string ip, string accesspoint = "S7ONLINE");

        void Disconnect();

        bool Login(string user, string password);

        void Logout();
        UMACStatuses GetUMACStatus();
        UMACPrivileges GetUMACPrivilege();
    }
}

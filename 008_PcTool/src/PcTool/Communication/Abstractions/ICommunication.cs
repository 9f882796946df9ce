/*
 * Interface for one drive connection: connect by IP through an access point that defaults to
 * S7ONLINE, log in, query access-control state and close.
 */
using OMSPlus.Enums;
using Siemens.ES.OmsPlus;

namespace PcTool.Communication.Abstractions
{
    public interface ICommunication
    {
        IConnection Connection { get; }

        bool Connect(string ip, string accessPoint = "S7ONLINE");

        bool Login(string username, string password);

        void Close();

        UMACStatuses GetUMACStatuses();

        UMACPrivileges GetUMACPrivileges();
        bool IsConnected();
    }
}

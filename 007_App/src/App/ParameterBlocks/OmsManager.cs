using System;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// The program's session manager: a client session to the drive address, a SessionConnection
    /// over it, and its connect and login. The access point names the PC interface to use; the
    /// session library here has only one.
    /// </summary>
    internal sealed class OmsManager : IOmsManager
    {
        protected override Tuple<CCICmdResult, IConnection> Open(string ip, string user, string password, string accessPoint)
        {
            ClientSession clientSession = new ClientSession(ip);
            SessionConnection connection = new SessionConnection(user, password, clientSession);
            OnlineError error = connection.ReconnectInternal();
            if (error.Succeeded)
            {
                return new Tuple<CCICmdResult, IConnection>(new CCICmdResult(eCCIErrorType.OK, error), connection);
            }
            connection.Disconnect();
            clientSession.Dispose();
            // A session the drive would not open is a connection error; any other refusal is the
            // drive's user management refusing this user.
            bool noSession = error.ErrorType == eOnlineErrorType.E_CONNECTIOIN_ERROR || error.ErrorType == eOnlineErrorType.E_INTERNAL_ERROR;
            return new Tuple<CCICmdResult, IConnection>(new CCICmdResult(noSession ? eCCIErrorType.E_CONNECTION_ERROR : eCCIErrorType.AccessForbidden, error), null);
        }

        protected override void Close(IConnection connection)
        {
            if (connection is SessionConnection session)
            {
                session.Disconnect();
                session.ClientSession.Dispose();
            }
        }
    }
}

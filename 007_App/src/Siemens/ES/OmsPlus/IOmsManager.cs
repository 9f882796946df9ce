using App.ParameterBlocks;

namespace Siemens.ES.OmsPlus
{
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

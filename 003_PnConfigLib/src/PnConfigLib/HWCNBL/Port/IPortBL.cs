using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.PortBL
{
	public interface IPortBL : IBusinessLogic
	{
        /// <summary>
        /// port object
        /// </summary>
        PnConfigLib.DataModel.PCLObjects.Port Port { get; }

		/// <summary>
		/// isLocal and numberOfPorts are passed in explicitly rather than read from the port
		/// object.
		/// </summary>
		void Configure(PortType xmlPort, TopologyTypePortInterconnection xmlPortInterconnection, int numberOfPorts, bool isLocal);

		/// <summary>
		/// initializes the port bl stuff after loading all ports to be sure
		/// portconnection is available
		/// </summary>
		void InitBL();
	}
}

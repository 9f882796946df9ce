using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLObjects;
using Subnet = PnConfigLib.DataModel.PCLObjects.Subnet;

namespace PnConfigLib.HWCNBL.NodeBL
{
	/// <summary>
	/// Schnittstelle für die Node-Geschäftslogik.
	/// </summary>
	public interface INodeBusinessLogic : IBusinessLogic
	{
        /// <summary>
        /// property to return the attacted node
        /// </summary>
        PnConfigLib.DataModel.PCLObjects.Node Node { get; }

		/// <summary>
		/// Weist dem Knoten die Default-Adresse zu.
		/// </summary>
        /// <param name="subnet">Subnetz, in das der Knoten eingebunden wird</param>
        /// <returns>true, not 0 is returned if a valid IP address could be found</returns>
		bool SetDefaultAddress(Subnet subnet);

		/// <summary>
		/// queued configurartion
		/// </summary>
        void Configure(DecentralDeviceTypeDecentralDeviceInterface xmlDecentralDeviceInterface);

		/// <summary>
		/// queued configurartion
		/// </summary>
        void Configure(CentralDeviceTypeCentralDeviceInterface xmlCentralDeviceInterface);
    }
}

using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.PNInterface
{
	/// <summary>
	/// Interface Business Logic interface 
	/// </summary>
	public interface IInterfaceBusinessLogic : IBusinessLogic
	{
		/// <summary>
		/// interface object
		/// </summary>
		Interface Interface { get; }

		/// <summary>
		/// configures queued
		/// </summary>
		void Configure(IConfigInterface xmlDeviceInterface);

		/// <summary>
		/// configures queued
		/// </summary>
		void Configure(IConfigInterface xmlDeviceInterface, SyncDomainType syncDomainType);

		/// <summary>
		/// No summary is given here. This is the interface-level counterpart of IPortBL.InitBL.
		/// </summary>
		void InitBL();
	}
}

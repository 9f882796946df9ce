/*
 * Holds per-subnet lookup tables for the consistency checks: nodes grouped by IP address (stored
 * as a long), by interface name and by device name. The node check for interface names logs an
 * error when the interface's name is a key in MultipleInterfaceNames.
 */
using System.Collections.Generic;

namespace PnConfigLib.HWCNBL.Net
{
	class ConsistencyCheckDataNodesIE
	{
		IDictionary<long, IList<PnConfigLib.DataModel.PCLObjects.Node>> m_MultipleIPAddresses;
		IDictionary<string, IList<PnConfigLib.DataModel.PCLObjects.Node>> m_MultipleInterfaceNames;
		IDictionary<string, IList<PnConfigLib.DataModel.PCLObjects.Node>> m_MultipleDeviceNames;

		/// <summary>
		/// The constructor clears only the IP-address and interface-name tables, and the
		/// device-name table starts null, so every table must be assigned through its property
		/// before lookups.
		/// </summary>
		public ConsistencyCheckDataNodesIE()
		{
			m_MultipleIPAddresses = null;
			m_MultipleInterfaceNames = null;
		}

		public IDictionary<long, IList<PnConfigLib.DataModel.PCLObjects.Node>> MultipleIPAddresses { get { return m_MultipleIPAddresses; } set { m_MultipleIPAddresses = value; } }

		public IDictionary<string, IList<PnConfigLib.DataModel.PCLObjects.Node>> MultipleInterfaceNames { get { return m_MultipleInterfaceNames; } set { m_MultipleInterfaceNames = value; } }

		public IDictionary<string, IList<PnConfigLib.DataModel.PCLObjects.Node>> MultipleDeviceNames { get { return m_MultipleDeviceNames; } set { m_MultipleDeviceNames = value; } }
	}
}

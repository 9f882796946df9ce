using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class Interface
    {
        private SyncDomain m_SyncDomain;

        /// <summary>
        /// The sync domain the interface takes part in; null outside one. Setting it makes the
        /// interface a participant of the domain.
        /// </summary>
        public SyncDomain SyncDomain
        {
            get { return m_SyncDomain; }
            set
            {
                m_SyncDomain?.RemoveInterface(this);
                m_SyncDomain = value;
                value?.AddInterface(this);
            }
        }

        internal List<PclObject> GetIOConnectors()
        {
            return new PclObject[] { PnIOC, PnIOD }.Where(connector => connector != null).ToList();
        }

        /// <summary>
        /// The ports of the interface and of the modules of its device.
        /// </summary>
        internal List<Port> GetPortModules()
        {
            var ports = GetPorts();
            if (GetDevice() is DecentralDevice device)
            {
                ports.AddRange(device.GetModules().SelectMany(module => module.GetPorts()));
            }

            return ports;
        }

        internal List<Port> GetPortModulesSorted()
        {
            return GetPortModules().OrderBy(port => port.PortNumber).ToList();
        }

        internal List<HWCNBL.Constants.AttributeValues.PnIrtArStartupMode> GetSupportedIrtArStartupModes()
        {
            return Utility.GetSupportedIrtArStartupModes(this);
        }

        internal bool IsIDevice()
        {
            return HWCNBL.Utilities.AttributeUtilities.IsIDevice(this);
        }

        /// <summary>
        /// The interface's own IO device parametrizes its PDEV (PnPdevParametrizationDecentral 1).
        /// </summary>
        internal bool IsDecentralPDEV()
        {
            return AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", new AttributeAccessCode(), 0) == 1;
        }

        internal bool IsCentralPDEV()
        {
            return !IsDecentralPDEV();
        }

        internal IOSystem GetIoSystem()
        {
            return NavigationUtilities.GetIoSystem(this);
        }

        /// <summary>
        /// The IO controller role of the interface, else its IO device role.
        /// </summary>
        internal PclObject GetIOConnector()
        {
            return (PclObject)PnIOC ?? PnIOD;
        }
    }

    public partial class IOSystem
    {
        internal int GetPositionNumber()
        {
            return HWCNBL.Utilities.Network.IOSystemUtility.GetIOSystemPositionNumber(this);
        }
    }

    public partial class Port
    {
        private readonly Dictionary<uint, byte[]> m_ParameterRecordDataItems = new Dictionary<uint, byte[]>();

        /// <summary>
        /// The bytes of the parameter records the configuration sets, by record index.
        /// </summary>
        public IReadOnlyDictionary<uint, byte[]> ParameterRecordDataItems => m_ParameterRecordDataItems;

        internal void SetParameterRecordDataItems(Dictionary<uint, byte[]> datasets)
        {
            m_ParameterRecordDataItems.Clear();
            foreach (KeyValuePair<uint, byte[]> dataset in datasets)
            {
                m_ParameterRecordDataItems.Add(dataset.Key, dataset.Value);
            }
        }

        public int PortNumber => AttributeAccess.GetAnyAttribute("PnPortNumber", new AttributeAccessCode(), 0);

        /// <summary>
        /// The port's name; "Port n" where it has none.
        /// </summary>
        internal string GetPortName()
        {
            string name = AttributeAccess.GetAnyAttribute("Name", new AttributeAccessCode(), string.Empty);
            return string.IsNullOrEmpty(name) ? string.Format(CultureInfo.InvariantCulture, "Port {0}", PortNumber) : name;
        }
    }
}

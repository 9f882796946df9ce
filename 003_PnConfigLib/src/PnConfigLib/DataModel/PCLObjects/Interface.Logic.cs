using System.Globalization;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class Interface
    {
        /// <summary>
        /// The sync domain the interface takes part in; null outside one.
        /// </summary>
        public SyncDomain SyncDomain { get; set; }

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

    public partial class Port
    {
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

using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// The IO controller station.
    /// </summary>
    public class CentralDevice : PclObject
    {
        public CentralDevice(string id) : base(id)
        {
        }

        public void AddInterface(Interface pnInterface)
        {
            AddElement(pnInterface);
        }

        /// <summary>
        /// The firmware version its DeviceVersion attribute names.
        /// </summary>
        public FwVersion GetCentralDeviceFwVersion()
        {
            return HWCNBL.Utilities.AttributeUtilities.MapVersion(AttributeAccess.GetAnyAttribute<string>("DeviceVersion", new AttributeAccessCode(), null));
        }
    }

    /// <summary>
    /// An IO device: its interface, its virtual submodules and its modules.
    /// </summary>
    public class DecentralDevice : PclObject
    {
        private readonly List<Submodule> m_VirtualSubmodules = new List<Submodule>();

        public DecentralDevice(string id) : base(id)
        {
        }

        /// <summary>
        /// The logical address of the station as a whole.
        /// </summary>
        public LAddress StationLAddress { get; set; }

        public void AddInterface(Interface pnInterface)
        {
            AddElement(pnInterface);
        }

        public void AddModule(Module module)
        {
            AddElement(module);
        }

        public void AddSubmodule(Submodule submodule, bool isVirtualSubmodule)
        {
            AddElement(submodule);
            if (isVirtualSubmodule)
            {
                m_VirtualSubmodules.Add(submodule);
            }
        }

        public List<Module> GetModules()
        {
            return Elements<Module>().ToList();
        }

        public List<Submodule> GetVirtualSubmodules()
        {
            return new List<Submodule>(m_VirtualSubmodules);
        }
    }

    /// <summary>
    /// A module plugged in a device: its submodules, virtual submodules and ports.
    /// </summary>
    public class Module : PclObject
    {
        private readonly List<Submodule> m_VirtualSubmodules = new List<Submodule>();

        public Module(string id) : base(id)
        {
        }

        public void AddSubmodule(Submodule submodule, bool isVirtualSubmodule)
        {
            AddElement(submodule);
            if (isVirtualSubmodule)
            {
                m_VirtualSubmodules.Add(submodule);
            }
        }

        public void AddPort(Port port)
        {
            AddElement(port);
        }

        /// <summary>
        /// The submodules that aren't virtual.
        /// </summary>
        public List<Submodule> GetSubmodules()
        {
            return Elements<Submodule>().Except(m_VirtualSubmodules).ToList();
        }

        public List<Submodule> GetVirtualSubmodules()
        {
            return new List<Submodule>(m_VirtualSubmodules);
        }

        public List<Port> GetPorts()
        {
            return Elements<Port>().ToList();
        }
    }

    public class Submodule : PclObject
    {
        /// <summary>
        /// A subslot number of -1 leaves PnSubslotNumber unset.
        /// </summary>
        public Submodule(PCLCatalogObjects.SubmoduleCatalog catalog, int subslotNumber)
        {
            PCLCatalogObject = catalog;
            if (subslotNumber != -1)
            {
                AttributeAccess.AddAnyAttribute("PnSubslotNumber", subslotNumber);
            }
        }
    }
}

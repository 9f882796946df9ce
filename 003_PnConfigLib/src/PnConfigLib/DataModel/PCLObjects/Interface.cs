using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// A PROFINET interface: its ports, its node on the subnet, and its IO controller or IO
    /// device role.
    /// </summary>
    public partial class Interface : PclObject
    {
        private Node m_Node;
        private PnIoc m_PnIoc;
        private PnIod m_PnIod;

        public Interface(string id) : base(id)
        {
        }

        public Node Node
        {
            get { return m_Node; }
            set { m_Node = Adopt(value); }
        }

        /// <summary>
        /// The IO controller role; null on an IO device's interface.
        /// </summary>
        public PnIoc PnIOC
        {
            get { return m_PnIoc; }
            set { m_PnIoc = Adopt(value); }
        }

        /// <summary>
        /// The IO device role; null on an IO controller's interface.
        /// </summary>
        public PnIod PnIOD
        {
            get { return m_PnIod; }
            set { m_PnIod = Adopt(value); }
        }

        /// <summary>
        /// The interface's parts in MRP rings, one per ring instance.
        /// </summary>
        public List<MrpDomainInstance> MrpDomainInstances { get; } = new List<MrpDomainInstance>();

        public void AddPort(Port port)
        {
            AddElement(port);
        }

        public List<Port> GetPorts()
        {
            return Elements<Port>().ToList();
        }

        private T Adopt<T>(T role) where T : PclObject
        {
            if (role != null)
            {
                role.ParentObject = this;
            }

            return role;
        }
    }

    public partial class Port : PclObject
    {
        private readonly List<Port> m_PartnerPorts = new List<Port>();

        public Port(int portNumber, int subslotNumber)
        {
            AttributeAccess.AddAnyAttribute("PnPortNumber", portNumber);
            AttributeAccess.AddAnyAttribute("PnSubslotNumber", subslotNumber);
        }

        /// <summary>
        /// Interconnects the two ports: each becomes a partner of the other.
        /// </summary>
        public void SetPartnerPort(Port partnerPort)
        {
            if (!m_PartnerPorts.Contains(partnerPort))
            {
                m_PartnerPorts.Add(partnerPort);
            }

            if (!partnerPort.m_PartnerPorts.Contains(this))
            {
                partnerPort.m_PartnerPorts.Add(this);
            }
        }

        public List<Port> GetPartnerPorts()
        {
            return new List<Port>(m_PartnerPorts);
        }

        public Interface GetInterfaceOfPort()
        {
            return GetInterface();
        }
    }

    /// <summary>
    /// An interface's station on a subnet.
    /// </summary>
    public partial class Node : PclObject
    {
        public Subnet Subnet { get; set; }
    }

    public partial class Subnet : PclObject
    {
        public Subnet(string id) : base(id)
        {
        }
    }

    /// <summary>
    /// An IO system: its controller's PnIoc and the PnIods of its devices.
    /// </summary>
    public partial class IOSystem : PclObject
    {
        private readonly List<PnIod> m_Participants = new List<PnIod>();

        public IOSystem(string id) : base(id)
        {
        }

        public PnIoc PnIoc { get; private set; }

        public List<PnIod> GetParticipants()
        {
            return new List<PnIod>(m_Participants);
        }

        internal void SetController(PnIoc pnIoc)
        {
            PnIoc = pnIoc;
        }

        internal void AddParticipant(PnIod pnIod)
        {
            if (!m_Participants.Contains(pnIod))
            {
                m_Participants.Add(pnIod);
            }
        }
    }

    /// <summary>
    /// The IO controller role of an interface.
    /// </summary>
    public class PnIoc : PclObject
    {
        private IOSystem m_IOSystem;

        /// <summary>
        /// Setting it makes this the system's controller.
        /// </summary>
        public IOSystem IOSystem
        {
            get { return m_IOSystem; }
            set
            {
                m_IOSystem = value;
                value?.SetController(this);
            }
        }
    }

    /// <summary>
    /// The IO device role of an interface.
    /// </summary>
    public class PnIod : PclObject
    {
        private IOSystem m_IOSystem;

        /// <summary>
        /// The IO controller of its IO system; null while it is in none.
        /// </summary>
        public PnIoc AssignedController => m_IOSystem?.PnIoc;

        /// <summary>
        /// Setting it makes this a participant of the system.
        /// </summary>
        public IOSystem IOSystem
        {
            get { return m_IOSystem; }
            set
            {
                m_IOSystem = value;
                value?.AddParticipant(this);
            }
        }
    }
}

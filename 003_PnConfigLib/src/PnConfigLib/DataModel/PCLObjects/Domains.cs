using System.Collections.Generic;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// A sync domain of a subnet.
    /// </summary>
    public partial class SyncDomain : PclObject
    {
        public SyncDomain(string id) : base(id)
        {
        }
    }

    /// <summary>
    /// An MRP domain of a subnet.
    /// </summary>
    public partial class MrpDomain : PclObject
    {
        public MrpDomain(string id) : base(id)
        {
            AttributeAccess.AddAnyAttribute(AttributeConstants.Name, string.Empty);
        }
    }

    /// <summary>
    /// An interface's part in one MRP ring: its domain, its role and its ring ports.
    /// </summary>
    public class MrpDomainInstance : PclObject
    {
        internal MrpDomainInstance(string mrpDomainId, string name, PnMrpRole mrpRole, List<Port> ringPorts, int instanceNumber)
        {
            MrpDomainId = mrpDomainId;
            RingPorts = ringPorts;
            AttributeAccess.AddAnyAttribute(AttributeConstants.Name, name);
            AttributeAccess.AddAnyAttribute(Attributes.Attribute_PnInstanceMrpRole, (int)mrpRole);
            AttributeAccess.AddAnyAttribute(Attributes.Attribute_PnInstanceNumber, instanceNumber);
        }

        public string MrpDomainId { get; }

        public List<Port> RingPorts { get; }
    }
}

using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.MultipleMrp
{
    /// <summary>
    /// The MRP ring instances of interfaces and ports.
    /// </summary>
    internal static class MultipleMrpUtilities
    {
        /// <summary>
        /// An interface whose device names a maximum number of MRP instances supports the
        /// instance-based (version 1.1) records.
        /// </summary>
        internal static bool IsMultipleInstancesAvailable(Interface interfaceSubmodule)
        {
            return interfaceSubmodule != null && interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(Attributes.Attribute_PnMrpMaxInstances, new AttributeAccessCode(), 0) > 0;
        }

        internal static bool IsMrpBlocksV11(Interface interfaceSubmodule)
        {
            return IsMultipleInstancesAvailable(interfaceSubmodule);
        }

        /// <summary>
        /// More than one ring instance is configured on the interface.
        /// </summary>
        internal static bool IsMultipleInstancesActive(Interface interfaceSubmodule)
        {
            return interfaceSubmodule?.MrpDomainInstances != null && interfaceSubmodule.MrpDomainInstances.Count > 1;
        }

        /// <summary>
        /// The role of the interface in its ring instance with the given (one-based) number;
        /// NotInRing where it has none.
        /// </summary>
        internal static PnMrpRole GetMultipleRole(Interface interfaceSubmodule, int instanceNumber)
        {
            MrpDomainInstance instance = interfaceSubmodule?.MrpDomainInstances.FirstOrDefault(
                domainInstance => domainInstance.AttributeAccess.GetAnyAttribute<int>(Attributes.Attribute_PnInstanceNumber, new AttributeAccessCode(), 0) == instanceNumber);
            return instance == null
                ? PnMrpRole.NotInRing
                : (PnMrpRole)instance.AttributeAccess.GetAnyAttribute<int>(Attributes.Attribute_PnInstanceMrpRole, new AttributeAccessCode(), (int)PnMrpRole.NotInRing);
        }

        /// <summary>
        /// The numbers of the ring instances the interface with the given ID has in the domain.
        /// </summary>
        internal static List<int> GetParticipantInstancesFromMrpDomain(MrpDomain mrpDomain, string interfaceId)
        {
            Interface participant = mrpDomain.Participants.FirstOrDefault(candidate => candidate.Id == interfaceId);
            if (participant == null)
            {
                return new List<int>();
            }

            return participant.MrpDomainInstances
                .Where(instance => instance.MrpDomainId == mrpDomain.Id)
                .Select(instance => instance.AttributeAccess.GetAnyAttribute<int>(Attributes.Attribute_PnInstanceNumber, new AttributeAccessCode(), 0))
                .ToList();
        }

        /// <summary>
        /// The number of the ring instance whose ring ports hold the port; 0 where none does.
        /// </summary>
        internal static int GetInstanceOfPort(Port port)
        {
            Interface interfaceSubmodule = port?.GetInterfaceOfPort();
            MrpDomainInstance instance = interfaceSubmodule?.MrpDomainInstances.FirstOrDefault(domainInstance => domainInstance.RingPorts != null && domainInstance.RingPorts.Contains(port));
            return instance == null ? 0 : instance.AttributeAccess.GetAnyAttribute<int>(Attributes.Attribute_PnInstanceNumber, new AttributeAccessCode(), 0);
        }

        internal static string RoleToText(PnMrpRole role)
        {
            switch (role)
            {
                case PnMrpRole.Client:
                    return "Client";
                case PnMrpRole.Manager:
                    return "Manager";
                case PnMrpRole.NormManagerAuto:
                    return "Manager (Auto)";
                default:
                    return "Not device in the ring";
            }
        }
    }
}

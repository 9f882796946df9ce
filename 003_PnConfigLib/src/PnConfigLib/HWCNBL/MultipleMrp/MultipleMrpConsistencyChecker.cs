/*
 * Runs three independent consistency checks on an interface's MRP setup and reports each problem
 * through ConsistencyLogger as a PN error; none of them changes the model or returns a result. The
 * ring-port check collects port ids across all instances and flags any id seen more than once. The
 * roles-and-domains check reads the catalog's supported multiple roles, then, for each instance
 * that is in a ring, flags unsupported roles and MRP domains shared between instances. The
 * single-role check compares the interface's own MRP role with the catalog's supported role list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.MultipleMrp
{
    /// <summary>
    /// The Class MRP Consistency Checker.
    /// </summary>
    internal static class MultipleMrpConsistencyChecker
    {
        /// <summary>
        /// Check for multiple MRP ring ports that are used in different instances.
        /// </summary>
        /// <param name="interfaceSubmodule">interfaceSubmodule.</param>
        internal static void CheckMultipleMRPRingPorts(Interface interfaceSubmodule)
        {
            // Nothing to check when the interface has no MRP instances.
            List<MrpDomainInstance> mrpDomainInstances = interfaceSubmodule.MrpDomainInstances;
            if (mrpDomainInstances == null || mrpDomainInstances.Count < 1)
            {
                return;
            }

            // allRingPortIds holds each id seen so far; duplicatedRingPortIds keeps each repeated
            // id once, so a port listed three times still yields a single error.
            List<string> allRingPortIds = new List<string>();
            List<string> duplicatedRingPortIds = new List<string>();

            foreach (MrpDomainInstance mrpDomainInstance in mrpDomainInstances)
            {
                // Ports from every instance go into one pool, so a port listed twice within the
                // same instance is flagged as well.
                foreach (Port port in mrpDomainInstance.RingPorts)
                {
                    if (port == null)
                    {
                        continue;
                    }

                    // Example: instance 1 has ports A and B and instance 2 has B and C, so the
                    // second B lands here and the duplicate list ends up as [B].
                    if (allRingPortIds.Contains(port.Id))
                    {
                        if (!duplicatedRingPortIds.Contains(port.Id))
                        {
                            duplicatedRingPortIds.Add(port.Id);
                        }
                    }
                    else
                    {
                        allRingPortIds.Add(port.Id);
                    }
                }
            }

            // Reached with an empty duplicate list when all ring ports are distinct, so nothing is
            // logged.
            if (duplicatedRingPortIds.Count <= 0)
            {
                return;
            }

            // One error per repeated port id, attached to the interface and carrying the id as its
            // argument.
            foreach (string duplicatedRingPortId in duplicatedRingPortIds)
            {
                // A ring port must not be used as ring port in different instances.
                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    interfaceSubmodule,
                    "MrpRingPortUsedInDifferentInstances",
                    duplicatedRingPortId);
            }
        }

        /// <summary>
        /// Check Multiple MRP Roles and Domains.
        /// </summary>
        /// <param name="interfaceSubmodule">interfaceSubmodule.</param>
        internal static void CheckMultipleMRPRolesAndDomains(Interface interfaceSubmodule)
        {
            List<MrpDomainInstance> mrpDomainInstances = interfaceSubmodule.MrpDomainInstances;
            if (mrpDomainInstances == null || mrpDomainInstances.Count < 1)
            {
                return;
            }

            // Check supported roles
            Enumerated puiSupportedPnMrpMultipleRole = interfaceSubmodule.PCLCatalogObject.AttributeAccess.GetAnyAttribute<Enumerated>(Attributes.Attribute_PnMrpSupportedMultipleRole, new AttributeAccessCode(), null);
            // Built from the catalog object's attribute, not the interface's own, so it describes
            // what the device type can do.
            List<Constants.AttributeValues.PnMrpRole> supportedRoles = new List<AttributeValues.PnMrpRole>();

            foreach (int role in puiSupportedPnMrpMultipleRole.List)
            {
                // Each catalog entry is an int, turned into its invariant-culture text and parsed
                // back; a numeric string parses to the enum value with that number.
                Constants.AttributeValues.PnMrpRole tmpRole = (Constants.AttributeValues.PnMrpRole)Enum.Parse(typeof(Constants.AttributeValues.PnMrpRole), role.ToString(CultureInfo.InvariantCulture), true);
                supportedRoles.Add(tmpRole);
            }

            // Check if defined roles are supported
            Dictionary<MrpDomain, int> dicMrpDomainList = new Dictionary<MrpDomain, int>();

            foreach (MrpDomainInstance mrpDomainInstance in mrpDomainInstances)
            {
                // A missing role attribute falls back to 0, which is cast straight to the enum.
                int instanceMrpRoleInt = mrpDomainInstance.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnInstanceMrpRole, new AttributeAccessCode(), 0);
                Constants.AttributeValues.PnMrpRole instanceMrpRole = (Constants.AttributeValues.PnMrpRole)instanceMrpRoleInt;

                // Instances whose role is NotInRing skip both the role check and the domain check.
                if (instanceMrpRole == Constants.AttributeValues.PnMrpRole.NotInRing)
                {
                    continue;
                }

                // Read only for the log messages; a missing number shows as 0.
                int instanceNumber = mrpDomainInstance.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnInstanceNumber, new AttributeAccessCode(), 0);

                // Check supported role
                if (!supportedRoles.Contains(instanceMrpRole))
                {
                    // For instance {0} with the role {1} in subnet {2} is not supported.
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        interfaceSubmodule,
                        "MultipleMrpRoleNotSupported",
                        MultipleMrpUtilities.RoleToText(instanceMrpRole),
                        instanceNumber,
                        Utility.GetNameWithContainer(interfaceSubmodule));
                }

                // Check same MRP domain
                MrpDomain actualMrpDomain = interfaceSubmodule.Node.Subnet.DomainList.Where(dmn => dmn is MrpDomain).OfType<MrpDomain>().Where(mrpDomain => mrpDomain.Id == mrpDomainInstance.MrpDomainId).FirstOrDefault();

                // The instance's MrpDomainId is matched against the MrpDomain entries in the
                // subnet's domain list; if none matches, the domain check is skipped for that
                // instance.
                if (actualMrpDomain == null)
                {
                    continue;
                }

                // The dictionary maps each domain to the first instance number that used it, so
                // instances 1 and 3 on domain D log one error naming 1 and 3.
                if (dicMrpDomainList.ContainsKey(actualMrpDomain))
                {
                    // For instance {0} and instance {1} on {2} the same MRP domain \"{3}\" is used
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        interfaceSubmodule,
                        "MrpDomainUsedInDifferentInstances",
                        dicMrpDomainList[actualMrpDomain],
                        instanceNumber,
                        Utility.GetNameWithContainer(interfaceSubmodule),
                        AttributeUtilities.GetName(actualMrpDomain));
                }
                else
                {
                    // Only the first user of a domain is stored; later users are compared against
                    // it.
                    dicMrpDomainList.Add(actualMrpDomain, instanceNumber);
                }
            }
        }

        /// <summary>
        /// Check Single MRP Roles.
        /// </summary>
        /// <param name="interfaceSubmodule">interfaceSubmodule.</param>
        internal static void CheckSingleMRPRoles(Interface interfaceSubmodule)
        {
            // Check supported roles
            Constants.AttributeValues.PnMrpRole mrpRole = (Constants.AttributeValues.PnMrpRole)interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(Constants.Attributes.Attribute_PnMrpRole, new AttributeAccessCode(), 0u);
            // The supported list comes from the catalog attribute with the same name as the
            // interface's role attribute.
            Enumerated puiSupportedPnMrpRole = interfaceSubmodule.PCLCatalogObject.AttributeAccess.GetAnyAttribute<Enumerated>(Constants.Attributes.Attribute_PnMrpRole, new AttributeAccessCode(), null);

            // The role is checked only against list entries that are already of the role enum
            // type; if it is not among them, one error is logged.
            if (!puiSupportedPnMrpRole.List.OfType<Constants.AttributeValues.PnMrpRole>().Contains(mrpRole))
            {
                // MRP role \{0}\ is not supported on \{1}\.
                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    interfaceSubmodule,
                    "MrpRoleIsNotSupported",
                    MultipleMrpUtilities.RoleToText(mrpRole),
                    Utility.GetNameWithContainer(interfaceSubmodule));
            }
        }
    }
}

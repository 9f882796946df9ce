/*
 * Validates an MRP domain by naming it from configuration input and by logging errors for invalid
 * manager-role combinations and ring layouts. The constructor links the domain and this logic to
 * each other and registers CheckConsistency, which runs the manager check and then the ring check.
 * Both checks collect each participant's role per instance through MultipleMrpUtilities. They
 * report findings through ConsistencyLogger against the domain instead of throwing.
 */
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PclMessageConstants = PnConfigLib.HWCNBL.Constants.ConsistencyConstants;
using PnConfigLib.HWCNBL.MultipleMrp;
using PnConfigLib.HWCNBL.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.HWCNBL.DomainManagement
{
    internal class MrpDomainBusinessLogic : DomainBusinessLogic
    {
        #region Definitions

        /// <summary>
        /// Compared with the count of participants that have PnMrpSupported set and a role other
        /// than None, so 51 such interfaces log MrpMaxSizeExceeded while 50 pass.
        /// </summary>
        private const int s_MaxAllowedMembersInRing = 50; // Maximum number of members in a ring according to profibus specification

        #endregion

        #region Members

        /// <summary>
        /// Yields null if PCLObject is not an MrpDomain; the constructor always stores one.
        /// </summary>
        private DataModel.PCLObjects.MrpDomain MrpDomain => PCLObject as DataModel.PCLObjects.MrpDomain;

        #endregion

        #region Constructor

        internal MrpDomainBusinessLogic(DataModel.PCLObjects.MrpDomain mrpDomain)
        {
            // PCLObject must be set before registration, because the MrpDomain property passed to
            // RegisterConsistencyCheck reads it and would otherwise be null.
            PCLObject = mrpDomain;
            mrpDomain.MrpDomainBusinessLogic = this;

            ConsistencyManager.RegisterConsistencyCheck(MrpDomain, CheckConsistency);
        }

        #endregion

        #region Configure

        internal void Configure(MrpDomainType xmlMrpDomain)
        {
            if (string.IsNullOrEmpty(xmlMrpDomain.MrpDomainName))
            {
                // If the name is empty we should use the id as the name
                MrpDomain.AttributeAccess.SetAnyAttribute("Name", xmlMrpDomain.MrpDomainID);
            }
            else
            {
                MrpDomain.AttributeAccess.SetAnyAttribute("Name", xmlMrpDomain.MrpDomainName);
            }
        }

        #endregion

        #region Consistency

        /// <summary>
        /// Both checks only log errors, so the ring check still runs after manager errors have been
        /// found.
        /// </summary>
        private void CheckConsistency()
        {
            CheckManager();
            CheckMrpRings();
        }

        private void CheckManager()
        {
            // Check zero or one manager in their own domain
            // (A subdomain can have no (client) or more manager(manager, manager auto) than in its main domain)
            var localRoles = new List<PnMrpRole>();

            foreach (Interface localInterface in MrpDomain.Participants)
            {
                // Standalone decentral PDEV interfaces contribute no roles to the manager count.
                if (IDeviceUtility.IsStandaloneDecPDEV(localInterface))
                {
                    continue;
                }

                // One role is added per instance, so an interface that is manager in two instances
                // of this domain counts as two managers.
                List<int> instances = MultipleMrpUtilities.GetParticipantInstancesFromMrpDomain(MrpDomain, localInterface.Id);
                foreach (int instance in instances)
                {
                    localRoles.Add(MultipleMrpUtilities.GetMultipleRole(localInterface, instance));
                }
            }

            // Example: roles {Manager, NormManagerAuto, Client} give manager=1 and managerAuto=1,
            // which logs MrpManagerAndManagerAuto; {Client, Client} logs MrpNoManager; two
            // NormManagerAuto roles with no Manager log nothing.
            int manager = localRoles.Count(role => role.Equals(PnMrpRole.Manager));
            int managerAuto = localRoles.Count(role => role.Equals(PnMrpRole.NormManagerAuto));
            int client = localRoles.Count(role => role.Equals(PnMrpRole.Client));

            if (manager > 1)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpMoreThanOneManager));
            }

            if (manager == 1 && managerAuto > 0)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpManagerAndManagerAuto));
            }

            if (client > 0 && manager == 0 && managerAuto == 0)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpNoManager));
            }
        }

        #endregion

        #region Ring methods

        private void CheckMrpRings()
        {
            // When this returns null only the ring checks are skipped; the size check below still
            // runs.
            List<List<Interface>> allRings = PnTopologyUtilities.GetRings(MrpDomain.Participants);

            var attributAcceccCode = new AttributeAccessCode();
            IList<Interface> rangeInterfacesMrpSupport = new List<Interface>();
            foreach (Interface localInterface in MrpDomain.Participants)
            {
                var localRoles = new List<PnMrpRole>();
                // A missing attribute reads as false, which excludes the interface from the size
                // count.
                bool onlyMrPortSupported = localInterface.AttributeAccess.GetAnyAttribute<bool>(GsdmlAttributeName.PnMrpSupported, attributAcceccCode.GetNew(), false);
                List<int> instances = MultipleMrpUtilities.GetParticipantInstancesFromMrpDomain(MrpDomain, localInterface.Id);
                foreach (int instance in instances)
                {
                    localRoles.Add(MultipleMrpUtilities.GetMultipleRole(localInterface, instance));
                }

                // An interface qualifies when any of its instances has a role other than None.
                if (localRoles.Any(r => r != PnMrpRole.None) && onlyMrPortSupported)
                {
                    rangeInterfacesMrpSupport.Add(localInterface);
                }
            }
            if (rangeInterfacesMrpSupport.Count > s_MaxAllowedMembersInRing)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpMaxSizeExceeded));
            }
            if (allRings != null)
            {
                var foundRings = new List<List<Interface>>();
                foreach (List<Interface> localRing in allRings)
                {
                    // A ring is kept only if every member qualifies; a single non-qualifying
                    // member sets isNotMrpRing, and an empty ring sets neither flag and is
                    // dropped.
                    var isMrpRing = false;
                    var isNotMrpRing = false;
                    foreach (Interface localInterface in localRing)
                    {
                        bool onlyMrPortSupported = localInterface.AttributeAccess.GetAnyAttribute<bool>(GsdmlAttributeName.PnMrpSupported, attributAcceccCode.GetNew(), false);
                        List<int> instances = MultipleMrpUtilities.GetParticipantInstancesFromMrpDomain(MrpDomain, localInterface.Id);
                        // Only the role of the first instance is considered here; an interface
                        // with no instance in this domain makes this index throw.
                        PnMrpRole localRole = MultipleMrpUtilities.GetMultipleRole(localInterface, instances[0]);
                        if (onlyMrPortSupported && localRole != PnMrpRole.None)
                        {
                            isMrpRing = true;
                        }
                        else
                        {
                            isNotMrpRing = true;
                        }
                    }

                    if (isMrpRing && !isNotMrpRing)
                    {
                        foundRings.Add(localRing);
                    }
                }

                // Several fully MRP-capable rings raise one error and skip the outside-ring check;
                // with none found no further errors are logged.
                if (foundRings.Count > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpMoreThanOneRing));
                }
                else if (foundRings.Count == 1)
                {
                    // Cast and Select are identity steps here and simply copy the ring into a new
                    // list.
                    IList<Interface> interfaceInRing = foundRings[0].Cast<Interface>().Select(interfaceSubmodule => interfaceSubmodule).ToList();
                    // Qualifying interfaces from the size count that are not members of the single
                    // ring each get MrpRoleOutsideTheRing, tagged with their submodule name.
                    IList<Interface> outsideRing = rangeInterfacesMrpSupport.Cast<Interface>()
                        .Where(interfaceSubmodule => !interfaceInRing.Contains(interfaceSubmodule))
                        .ToList();

                    foreach (Interface localInterface in outsideRing)
                    {
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, MrpDomain, nameof(PclMessageConstants.MrpRoleOutsideTheRing), AttributeUtilities.GetSubmoduleNameWithContainer(localInterface));
                    }
                }
            }
        }
        #endregion
    }
}

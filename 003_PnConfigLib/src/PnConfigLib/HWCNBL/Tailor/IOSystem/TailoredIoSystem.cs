/*
 * Runs the consistency rules an IO system must meet for tailoring, and logs each violation through
 * ConsistencyLogger as a PN error instead of throwing. CheckConsistency is the single entry point.
 * It fetches the IO system's device participants once and passes them, with the controller
 * interface given to the constructor, through a fixed series of checks that each log on their own.
 * The topology check builds islands of ports joined through partner ports.
 * GetAllTopologicalIslands and GetTopologicalIsland share one visited-interface list, so an
 * interface already reached never starts another island. Port and domain checks decide IO-system
 * membership by comparing the name of the owner of each system's controller interface.
 */
using System.Collections.Generic;
using System.Linq;

// ReSharper disable StringLiteralTypo

namespace PnConfigLib.HWCNBL.Tailor.TailorIOSystem
{
  using System;
  using Common;
  using Constants.AttributeValues;
  using Consistency;
  using DataModel.PCLObjects;
  using TailorInterface;
  using Utilities;
  using Utilities.MachineTailor;

  /// <summary>
  ///   Represents a IOSystem on parameter data level.
  /// </summary>
  public class TailoredIoSystem : ITailoringConsistency
  {
    /// <summary>
    /// IO system whose participants are checked; many of the errors are also logged against it.
    /// </summary>
    private IOSystem m_IOSystem;

    /// <summary>
    /// Controller interface of the IO system. It seeds an island of its own when no device island
    /// reached it, and its owner's name is the reference for the domain and port comparisons.
    /// </summary>
    private Interface m_IOControllerInterface;

    /// <summary>
    /// Initializes a new instance of the <see cref="TailoredIoSystem"/> class.
    /// </summary>
    /// <param name="ioSystem">The io system.</param>
    /// <param name="ioControllerInterface">The inteface submodule which represents a io controller.</param>
    public TailoredIoSystem(IOSystem ioSystem, Interface ioControllerInterface)
    {
      this.m_IOSystem = ioSystem;
      this.m_IOControllerInterface = ioControllerInterface;
    }

    /// <summary>
    /// Checks the consistency.
    /// </summary>
    public void CheckConsistency()
    {
      // The cast requires GetParticipants to return a List<PnIod> at run time. The same list feeds
      // the topology, port and per-device checks.
      var ioDevices = (List<PnIod>)this.m_IOSystem.GetParticipants();

      // None of the checks returns a value; each logs its own errors, so a failing rule does not
      // skip the later ones.
      this.CheckTopologyConsistency(ioDevices);
      this.CheckIOControllerCapability();
      this.CheckIDeviceControllerCentralPdevConsistency();
      this.CheckCoupledIDeviceBothIOSystemsTailoredConsistency();

      // The sync domain and the MRP domain pass through the same member test and differ only in
      // the rule tag logged. A null domain is ignored inside CheckDomainConsistency.
      var syncDomain = this.m_IOControllerInterface.SyncDomain;
      this.CheckDomainConsistency(syncDomain, this.m_IOControllerInterface, "DomainManagement_OtherIOSystemMemberInSyncDomain");
      var mrpDomain = NavigationUtilities.GetMediaRedundancyDomainOfInterface(this.m_IOControllerInterface);
      this.CheckDomainConsistency(mrpDomain, this.m_IOControllerInterface, "DomainManagement_OtherIOSystemMemberInMrpDomain");

      this.CheckPortConsistency(this.m_IOControllerInterface, ioDevices);

      // The controller gets the shared-device and programmable-peer checks here. The loop below
      // applies the same two, plus the PDEV rule, to each device interface.
      this.CheckSharedDeviceConsistency(this.m_IOControllerInterface);

      this.CheckActivatedProgrammablePeerConsistency(this.m_IOControllerInterface);

      foreach (var ioDevice in ioDevices)
      {
        var ioDeviceInterface = ioDevice.GetInterface();

        this.CheckPdevConsistency(ioDeviceInterface);

        this.CheckSharedDeviceConsistency(ioDeviceInterface);

        this.CheckActivatedProgrammablePeerConsistency(ioDeviceInterface);
      }
    }

    /// <summary>
    /// Checks the topology consistency.
    /// </summary>
    private void CheckTopologyConsistency(List<PnIod> ioDevicesOfIOSystem)
    {
      const string registeredRuleSetTag = "PortInterconnection_TopologyReachableFromController";

      var programmablePeerMissing = false;
      var noIoControllerInPnNetwork = true;

      var errorArguments = new object[2];
      Interface neighborInterface = null;

      // Get all topological islands (nested lists of ports) of topological groups with neighbor
      // attribute.
      List<Interface> interfacesWithoutPort;
      // Interfaces whose port list is empty come back separately, and each is logged below with
      // its own name and the controller's name.
      var topologicalIslands = this.GetAllTopologicalIslands(ioDevicesOfIOSystem, out interfacesWithoutPort);

      // Check for interfaces without ports.
      if ((interfacesWithoutPort != null) && (interfacesWithoutPort.Count > 0))
      {
        foreach (var interfaceWithout in interfacesWithoutPort)
        {
          errorArguments = new object[2];
          errorArguments[0] = interfaceWithout.GetSubmoduleNameWithContainer();
          errorArguments[1] = this.m_IOControllerInterface.GetSubmoduleNameWithContainer();

          ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag, errorArguments);
        }
      }

      // If there is only one ring all devices are connected.
      if (topologicalIslands.Count <= 1)
      {
        return;
      }

      // Are there more islands, every island should have a programmable peer or controller inside.
      foreach (var island in topologicalIslands)
      {
        // Yes it is possible that we have only one device in an island or even worse, we don`t have a port. Just 
        // cheeck wether there is more than one island eventhough there is only one port in it.
        if (!island.HasProgrammablePeer)
        {
          // An island without a programmable peer is tolerated only if it holds the controller.
          // That case only clears the flag that permits the final error after the loop. An island
          // holding both a controller and a peer never reaches here and leaves the flag set.
          if (island.HasController)
          {
            noIoControllerInPnNetwork = false;
            continue;
          }

          // A portless island comes from a start interface whose ports were empty or unavailable;
          // the empty case was reported above, so this only stops the scan.
          if (island.PortsOfIsland.First == null)
          {
            // Empty list exception is already logged.
            programmablePeerMissing = true;
            break;
          }

          // Any other island lacking both a peer and the controller is unreachable. The error
          // names the interface of its first port, and the scan stops there, so at most one such
          // island is reported.
          errorArguments = new object[2];
          var ctrlInterface = NavigationUtilities.GetInterfaceOfPort(island.PortsOfIsland.First.Value);
          errorArguments[0] = ctrlInterface.GetSubmoduleNameWithContainer();
          errorArguments[1] = this.m_IOControllerInterface.GetSubmoduleNameWithContainer();

          ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag, errorArguments);
          programmablePeerMissing = true;
          break;
        }

        // Remembers the interface of the first port of the latest island that has a peer; if the
        // loop completes, this is the interface named in the final error.
        neighborInterface = NavigationUtilities.GetInterfaceOfPort(island.PortsOfIsland.First.Value);
      }

      // Generate consistency error if there is no programmable peer configured.
      if (noIoControllerInPnNetwork || programmablePeerMissing)
      {
        return;
      }

      // Reached only when no island broke the loop and some island held the controller without a
      // peer. Example: islands A (controller, no peer), B (peer) and C (peer) leave
      // noIoControllerInPnNetwork false and programmablePeerMissing false, so the error names the
      // interface of C's first port. Both slots of the reused array are overwritten first.
      errorArguments[0] = neighborInterface.GetSubmoduleNameWithContainer();
      errorArguments[1] = this.m_IOControllerInterface.GetSubmoduleNameWithContainer();
      ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag, errorArguments);
    }

    /// <summary>
    ///   Checks if the PDEV is used correctly.
    /// </summary>
    private void CheckPdevConsistency(Interface interfaceSubmodule)
    {
      const string registeredRuleSetTag = "PdevAssignedToController";

      // I-Device interfaces fail when their PDEV is central; any other interface fails when
      // IsPDEVDevice is false. Both cases log the same tag against the IO system with no
      // arguments.
      if (AttributeUtilities.IsIDevice(interfaceSubmodule))
      {
        if (AttributeUtilities.IsCentralPDEV(interfaceSubmodule))
        {
          ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag);
        }
      }
      else if (!interfaceSubmodule.IsPDEVDevice())
      {
        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag);
      }
    }

    /// <summary>
    ///   Checks if the IO-Device is not Shared Device capable.
    /// </summary>
    /// <param name="interfaceSubmodule">The interfaceSubmodule.</param>
    private void CheckSharedDeviceConsistency(Interface interfaceSubmodule)
    {
      const string registeredRuleSetTag = "MultiDeployable_NoSharedDevice";
      if (SharedDeviceUtility.IsSharedIoDevice(interfaceSubmodule))
      {
        // Logged against the interface itself, with its container-qualified name, so the
        // controller and each device get separate entries.
        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, interfaceSubmodule, registeredRuleSetTag, interfaceSubmodule.GetNameWithContainer());
      }
    }

    /// <summary>
    ///   Checks if the IO-Controller is a central PDEV.
    /// </summary>
    private void CheckIDeviceControllerCentralPdevConsistency()
    {
      const string registeredRuleSetTag = "IDeviceControllerCentralPdevAssigned";
      // Logs only when the controller interface is an I-Device and AttributeUtilities reports a
      // decentral PDEV for it; either test failing returns silently.
      if (!AttributeUtilities.IsIDevice(this.m_IOControllerInterface))
      {
        return;
      }

      if (!AttributeUtilities.IsDecentralPDEV(this.m_IOControllerInterface))
      {
        return;
      }

      ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOControllerInterface, registeredRuleSetTag);
    }

    /// <summary>
    /// Checks if both IO-Systems are tailored for coupled IO-Device.
    /// </summary>
    private void CheckCoupledIDeviceBothIOSystemsTailoredConsistency()
    {
      const string registeredRuleSetTag = "CoupledIDeviceOnlyOneIOSystemShouldBeTailored";

      // PnIoOperatingMode is read with 0 as the fallback, and only IOControllerAndIODevice
      // continues past the next test.
      var modes = (PnIoOperatingModes)this.m_IOControllerInterface.AttributeAccess.GetAnyAttribute<uint>("PnIoOperatingMode", new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode(), 0u);

      // no need to check coupled IO-Device, if the interface is not configured for it.
      if (modes != PnIoOperatingModes.IOControllerAndIODevice)
      {
        return;
      }

      // The IO system is looked up from the interface rather than taken from m_IOSystem, and a
      // null result ends the check.
      var ioSystem = this.m_IOControllerInterface.GetIoSystem();
      if (ioSystem == null)
      {
        return;
      }

      // Check if address tailoring is enabled
      var addressTailoringOptionsCentral = new AddressTailoring.Options.AddressTailorOptionsCentral(ioSystem, (Interface)null);

      // check if machine tailoring is enabled
      var machineTailoringOptionsCentral = new TailorIOSystemOptions(ioSystem, null);

      // Returns only when both tailoring kinds are off for that IO system, so either one being
      // enabled logs the error.
      if (!addressTailoringOptionsCentral.AddressTailoringEnabled && !machineTailoringOptionsCentral.MachineTailorable)
      {
        return;
      }

      // Consistency of coupled IO-Device is only satisfied, if addressing AND machine tailoring at the same time are not enabled.
      ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOControllerInterface, registeredRuleSetTag);
    }

    /// <summary>
    /// Gets the topological islands of the topological group.
    /// </summary>
    /// <param name="ioDevicesOfIOSystem">The io devices of io system.</param>
    /// <param name="interfacesWithoutPort">The interfaces without port.</param>
    private List<TailoredTopologicalIsland> GetAllTopologicalIslands(List<PnIod> ioDevicesOfIOSystem, out List<Interface> interfacesWithoutPort)
    {
      // GetTopologicalIsland fills visitedInterfaces, including interfaces reached through partner
      // ports, so a device already swept into an earlier island does not start a new one.
      var visitedInterfaces = new List<Interface>();
      var topologicalInterfaces = new List<TailoredTopologicalIsland>();
      interfacesWithoutPort = new List<Interface>();

      // Go through ioIODevices of current "IoSystem".
      foreach (var ioDevice in ioDevicesOfIOSystem)
      {
        var interfaceSubmodule = ioDevice.GetInterface();

        if (!visitedInterfaces.Contains(interfaceSubmodule))
        {
          // create a empty island without port.
          bool interfaceWithoutPort;
          var island = this.GetTopologicalIsland(interfaceSubmodule, visitedInterfaces, out interfaceWithoutPort);

          topologicalInterfaces.Add(island);

          if (interfaceWithoutPort)
          {
            interfacesWithoutPort.Add(interfaceSubmodule);
          }
        }
      }

      // The controller forms its own island when no device island reached it. One device not
      // linked to the controller therefore already yields two islands, and the caller will flag it
      // unless it has a peer.
      if (!visitedInterfaces.Contains(this.m_IOControllerInterface))
      {
        bool interfaceWithoutPort;

        // create a empty island without port.
        var topologicalInterface = this.GetTopologicalIsland(this.m_IOControllerInterface, visitedInterfaces, out interfaceWithoutPort);

        topologicalInterfaces.Add(topologicalInterface);

        if (interfaceWithoutPort)
        {
          interfacesWithoutPort.Add(this.m_IOControllerInterface);
        }
      }

      return topologicalInterfaces;
    }

    /// <summary>
    /// Gets the topological island.
    /// </summary>
    /// <param name="interfaceSubmoduleBase">The interface submodule base.</param>
    /// <param name="visitedIoDevices">The visited io devices.</param>
    /// <param name="interfaceWithoutPort">if set to <c>true</c> interface without port is found.</param>
    /// <returns>a list of all ports with their partner ports from an island.</returns>
    private TailoredTopologicalIsland GetTopologicalIsland(Interface interfaceSubmoduleBase, List<Interface> visitedIoDevices, out bool interfaceWithoutPort)
    {
      var portsOfIsland = new TailoredTopologicalIsland();
      interfaceWithoutPort = false;

      // A null start interface yields an empty island and leaves interfaceWithoutPort false.
      if (interfaceSubmoduleBase != null)
      {
        // Find ports of current interface.
        var portsOfInterface = interfaceSubmoduleBase.GetPortModules();
        var visitedPorts = new List<Port>();

        if (portsOfInterface != null)
        {
          // visitedPorts starts as a copy of the start interface's ports, so the expansion below
          // does not add them a second time. Only an empty list, not a null one, marks the
          // interface as portless.
          visitedPorts = portsOfInterface.ToList();

          if (visitedPorts.Count == 0)
          {
            interfaceWithoutPort = true;
          }

          // Add ports to ports of island and mark priomitive port as visited.
          foreach (var port in visitedPorts)
          {
            // Any port with programmable peer enabled marks the whole island.
            bool pdev = port.IsProgrammablePeerEnabled();
            if (pdev)
            {
              portsOfIsland.HasProgrammablePeer = true;
            }

            portsOfIsland.AddPort(port);
          }
        }

        // Mark ioController interface of ioSystem as visited if it is in the same ring .
        if (interfaceSubmoduleBase == this.m_IOControllerInterface)
        {
          portsOfIsland.HasController = true;
        }

        // Marking the start interface here keeps GetAllTopologicalIslands from starting another
        // island with it.
        visitedIoDevices.Add(interfaceSubmoduleBase);
        // Walks the island's ports from First via Next while the body adds ports, so ports
        // appended after the current node are expanded in turn. Example: D has ports P2 and P3, P2
        // links to controller port P1, and P3 links to E's port P4. Walking P2 sets HasController
        // and adds P1, walking P3 adds P4, and then P1 and P4 find only known ports, leaving P2,
        // P3, P1 and P4.
        var portOfIsland = portsOfIsland.PortsOfIsland.First;
        while (portOfIsland != null)
        {
          var partnerPorts = portOfIsland.Value.GetPartnerPorts();

          // Ports without partners are stepped over.
          if ((partnerPorts == null) || (partnerPorts.Count == 0))
          {
            portOfIsland = portOfIsland.Next;
            continue;
          }

          foreach (var port in partnerPorts)
          {
            var interfaceSubmodule = port.GetInterfaceOfPort();
            if (!visitedIoDevices.Contains(interfaceSubmodule))
            {
              visitedIoDevices.Add(interfaceSubmodule);
            }

            // Mark ioController interface of ioSystem as visited if it is in the same ring .
            if (interfaceSubmodule == this.m_IOControllerInterface)
            {
              portsOfIsland.HasController = true;
            }

            // Every port of the partner's interface joins the island, not only the linked one, and
            // visitedPorts keeps each port from being added twice. The peer flag is set even for
            // ports seen before.
            var interfaceSubmoduleExpansion = interfaceSubmodule.GetPortModules();

            foreach (var portExpand in interfaceSubmoduleExpansion)
            {
              bool pdev = portExpand.IsProgrammablePeerEnabled();
              if (pdev)
              {
                portsOfIsland.HasProgrammablePeer = true;
              }

              if (!visitedPorts.Contains(portExpand))
              {
                visitedPorts.Add(portExpand);
                portsOfIsland.AddPort(portExpand);
              }
            }
          }

          portOfIsland = portOfIsland.Next;
        }
      }

      return portsOfIsland;
    }

    /// <summary>
    /// Logs against the IO system when the controller's IO system is machine-tailorable but the
    /// controller interface is not supported as a machine-tailoring start object; the submodule
    /// name is the only argument.
    /// </summary>
    private void CheckIOControllerCapability()
    {
      var errorArguments = new object[] { this.m_IOControllerInterface.GetSubmoduleNameWithContainer() };
      const string registeredRuleSetTag = "IOSystem_MachineTailoringEnabled_IOC";
      if (this.m_IOControllerInterface.IsIoSystemMachineTailorable() &&
          !this.m_IOControllerInterface.IsMachineTailoringSupportedIoControllerInterfaceStartObject())
      {
        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag, errorArguments);
      }
    }

    /// <summary>
    /// Each active PROFINET member of the domain other than the controller is compared with the
    /// controller by owner name. The first foreign member ends the scan, so one call logs at most
    /// once.
    /// </summary>
    private void CheckDomainConsistency(Domain domain, Interface ioControllerInterface, string errorMsg)
    {
      if (domain != null)
      {
        var ioSystemName = AttributeUtilities.GetName(ioControllerInterface.GetOwnerOfInterface());
        var domainMembers = domain.Participants;
        foreach (var domainMember in domainMembers)
        {
          if ((domainMember == ioControllerInterface) ||
              !domainMember.IsActiveProfinetInterfaceSubmodule())
          {
            continue;
          }

          // For another controller interface, the name compared is that of its owning controller
          // when it is an I-Device, otherwise that of its own owner. A null controller leaves the
          // name null.
          if (domainMember.IsProfinetControllerInterfaceSubmodule())
          {
            // The check for a foreign CtrL can be skipped, since each Ctrl must have it`s own SyncDomain.
            string domainIosystemName = null;

            if (domainMember.IsIDevice())
            {
              var ctrlInterface = domainMember.GetControllerOfDevice();
              if (ctrlInterface != null)
              {
                domainIosystemName = AttributeUtilities.GetName(ctrlInterface.GetOwnerOfInterface());
              }
            }
            else
            {
              domainIosystemName = AttributeUtilities.GetName(domainMember.GetOwnerOfInterface());
            }

            if (ioSystemName == domainIosystemName)
            {
              continue;
            }

            // A foreign controller ends the scan whether or not it logs. The error, logged against
            // the domain rather than the IO system, requires a PnIOC with a non-null device list.
            var pnIoc = domainMember.PnIOC;

            if (pnIoc != null)
            {
              var ctrl = pnIoc.GetIoDevicesOfIoController();
              if (ctrl != null)
              {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, domain, errorMsg);
              }
            }

            break;
          }
          else
          {
            // A device member fails when it belongs to no IO system, or when the owner of its
            // controller interface has a different name.
            var ioSystemOff = domainMember.GetIoSystem();
            if (ioSystemOff == null)
            {
              // Interface not assigned to io-system.
              ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, errorMsg);
              break;
            }

            var ifaceSubInSyncDmn = domainMember.GetControllerInterfaceOfDeviceInterface();
            var strIosysOfIface = AttributeUtilities.GetName(ifaceSubInSyncDmn.GetOwnerOfInterface());
            if (ioSystemName != strIosysOfIface)
            {
              ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, errorMsg);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Each device interface, then the controller, is checked against the controller owner's name,
    /// and each interface logs at most once.
    /// </summary>
    private void CheckPortConsistency(Interface ioControllerInterface, List<PnIod> ioDevicesOfIOSystem)
    {
      var ioSystemControllerName = AttributeUtilities.GetName(ioControllerInterface.GetOwnerOfInterface());

      // Check io-devices.
      foreach (var ioDevice in ioDevicesOfIOSystem)
      {
        this.CheckPortsOfInterface(ioDevice.GetInterface(), ioSystemControllerName);
      }

      // Check controller.
      this.CheckPortsOfInterface(ioControllerInterface, ioSystemControllerName);
    }

    /// <summary>
    /// Logs one error per port that has programmable peer enabled while PnPortDeactivated is set,
    /// naming the port.
    /// </summary>
    private void CheckActivatedProgrammablePeerConsistency(Interface interfaceSubmodule)
    {
      var portsOfParticipant = NavigationUtilities.GetPortModules(interfaceSubmodule);

      foreach (var port in portsOfParticipant)
      {
        if (port.IsProgrammablePeerEnabled() && this.IsPortDeactivated(port))
        {
          var portName = AttributeUtilities.GetName(port);
          ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, port, "ProgrammablePeerPortDeactivated", portName);
        }
      }
    }

    /// <summary>
    /// Every partner of each port without a programmable peer must belong to the controller's IO
    /// system. The first failing partner ends the inner loop, and the outer loop then logs once and
    /// stops.
    /// </summary>
    private void CheckPortsOfInterface(Interface interfaceSubmodule, string ioSystemControllerName)
    {
      if (interfaceSubmodule == null)
      {
        return;
      }

      const string registeredRuleSetTag = "PortInterconnection_PartnerPortFromSameIoSystem";
      var partnerPortsStcatisfiyIoSystem = true;
      var portsOfParticipant = NavigationUtilities.GetPortModules(interfaceSubmodule);
      foreach (var port in portsOfParticipant)
      {
        if (port.IsProgrammablePeerEnabled())
        {
          // Consistency is granted as soon as there is a programmable peer in the island.
          continue;
        }

        var partnerPorts = port.GetPartnerPorts();
        foreach (var partnerPort in partnerPorts)
        {
          var partnerPortInterfaceConfigObject = NavigationUtilities.GetInterfaceOfPort(partnerPort);
          // An I-Device partner passes if an IO system it belongs to, as controller or as device,
          // is run by this controller.
          if (partnerPortInterfaceConfigObject.IsIDevice())
          {
            if (this.CheckIDeviceInterfaceInSameIOSystem(ioSystemControllerName, partnerPortInterfaceConfigObject))
            {
              continue;
            }

            partnerPortsStcatisfiyIoSystem = false;
            break;
          }

          // When this interface is an I-Device, the roles reverse. The partner's controller name
          // is taken from the partner's controller for a device interface, or from its own owner
          // otherwise, and this interface must sit in that controller's IO system. An empty or
          // null name fails.
          if (interfaceSubmodule.IsIDevice())
          {
            var ownerIOControllerName = string.Empty;
            if (partnerPortInterfaceConfigObject.IsProfinetDeviceInterfaceSubmodule())
            {
              var ownerIOController = partnerPortInterfaceConfigObject.GetControllerInterfaceOfDeviceInterface();
              if (ownerIOController != null)
              {
                ownerIOControllerName = AttributeUtilities.GetName(ownerIOController.GetOwnerOfInterface());
              }
            }
            else
            {
              ownerIOControllerName = AttributeUtilities.GetName(partnerPortInterfaceConfigObject.GetOwnerOfInterface());
            }

            if (!string.IsNullOrEmpty(ownerIOControllerName))
            {
              if (this.CheckIDeviceInterfaceInSameIOSystem(ownerIOControllerName, interfaceSubmodule))
              {
                continue;
              }
            }

            partnerPortsStcatisfiyIoSystem = false;
            break;
          }

          // Eventually CtrL is not part of the IO-System save access to the IO-System of CtrL. 
          var ioSystemOfIController = partnerPortInterfaceConfigObject.GetIoSystem();
          if (this.CheckControllerNamesMatch(ioSystemControllerName, ioSystemOfIController))
          {
            continue;
          }

          partnerPortsStcatisfiyIoSystem = false;
          break;
        }

        if (partnerPortsStcatisfiyIoSystem)
        {
          continue;
        }

        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, this.m_IOSystem, registeredRuleSetTag);
        break;
      }
    }

    private bool CheckIDeviceInterfaceInSameIOSystem(string ioSystemControllerName, Interface partnerPortInterfaceConfigObject)
    {
      // The interface's PnIoOperatingMode, read with fallback 0, picks which IO systems are
      // compared; a value outside the listed cases is accepted.
      switch ((PnIoOperatingModes)partnerPortInterfaceConfigObject.AttributeAccess.GetAnyAttribute<uint>("PnIoOperatingMode", new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode(), 0u))
      {
        case PnIoOperatingModes.IOControllerAndIODevice:
          // The IO systems held by PnIOD and PnIOC are both tried, and a match on either is
          // enough; with both null the check fails.
          var ioSystemInside = partnerPortInterfaceConfigObject.PnIOC?.IOSystem;
          var ioSystemOutside = partnerPortInterfaceConfigObject.PnIOD?.IOSystem;
          if ((ioSystemOutside == null) && (ioSystemInside == null))
          {
            return false;
          }

          return this.CheckControllerNamesMatch(ioSystemControllerName, ioSystemOutside) ||
                 this.CheckControllerNamesMatch(ioSystemControllerName, ioSystemInside);
        case PnIoOperatingModes.IOController:
          var ioSystemOfIController = partnerPortInterfaceConfigObject.GetIoSystem();
          return this.CheckControllerNamesMatch(ioSystemControllerName, ioSystemOfIController);
        case PnIoOperatingModes.None:
        case PnIoOperatingModes.IODevice:
          var ioSystemOfIDevice = partnerPortInterfaceConfigObject.GetIoSystem();
          return this.CheckControllerNamesMatch(ioSystemControllerName, ioSystemOfIDevice);
      }

      return true;
    }

    /// <summary>
    /// True only for a non-null IOSystem that has a controller whose owner name equals the given
    /// name under string equality.
    /// </summary>
    private bool CheckControllerNamesMatch(string ioSystemControllerName, PclObject ioSystemOfIInterface)
    {
      if (ioSystemOfIInterface == null)
      {
        return false;
      }

      if (!(ioSystemOfIInterface is IOSystem))
      {
        return false;
      }

      var controllerOfIOSystem = (ioSystemOfIInterface as IOSystem).GetControllerOfIOSystem();
      if (controllerOfIOSystem == null)
      {
        return false;
      }

      return ioSystemControllerName == AttributeUtilities.GetName(controllerOfIOSystem.GetOwnerOfInterface());
    }

    /// <summary>
    /// Returns the port's PnPortDeactivated attribute, passing false as the fallback value.
    /// </summary>
    private bool IsPortDeactivated(PclObject port)
    {
      var code = new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode();
      return code.IsOkay && port.AttributeAccess.GetAnyAttribute<bool>("PnPortDeactivated", code, false);
    }
  }
}

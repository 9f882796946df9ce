/*
 * Derives timing limits for a sync domain and inspects the sync roles of the interfaces in it.
 * GetMaxSizeRed combines GetYellowTime and GetMinFragTime with the domain's send clock and
 * bandwidth limits, and both timing helpers branch on whether fragmentation is active. The
 * boundary check and the master counts read each interface's role through
 * PnAttributeUtility.GetAdjustedSyncRole, and they skip interfaces that have no IO connector.
 * CheckSlavesOutsideOfTheBoundariesOfSyncDomain starts the port walk only for a sync master or
 * primary sync master, and it passes on the boundary ports that the private walk collects.
 */
namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;
  using PnConfigLib.HWCNBL.Common;
  using PnConfigLib.HWCNBL.DomainManagement;

  internal static class DomainManagementUtility {
    /// <summary>
    /// Gets the maximum size of the red period.
    /// </summary>
    public static long GetMaxSizeRed(SyncDomainBusinessLogic syncDomainBl) {
      // According to SDPNIRT_0031 
      // 				MaxSizeRed= min(~MaxBandwidthForCyclic, ~MaxRedPeriodLength, ~SendClock-YellowTime, ~SendClock - MinFragTime);
      var yellowTime = GetYellowTime(syncDomainBl);
      var minFragTime = GetMinFragTime(syncDomainBl);
      // The nested Math.Min calls pick the smallest of the four limits. With fragmentation off,
      // GetMinFragTime is at least 125000, the same as the yellow time, so the fourth term never
      // exceeds the third.
      var maxSizeRed = Math.Min(syncDomainBl.MaxBandwidthForCyclic, Math.Min(syncDomainBl.MaxRedPeriodLength, Math.Min(syncDomainBl.SendClock - yellowTime, syncDomainBl.SendClock - minFragTime)));
      return maxSizeRed;
    }

    public static uint GetMinFragTime(SyncDomainBusinessLogic syncDomainBl) {
      uint minFragTime;
      if (!syncDomainBl.IsFragmentationActive) {
        // Without fragmentation the result is at least 125000. For example, MaxFrameStartTime 5000
        // and margin 0 give 126760, which wins; start time 0 and margin 0 give 121760, which is
        // raised to 125000.
        minFragTime = Math.Max(125000u, syncDomainBl.MaxFrameStartTime + 121760u + syncDomainBl.MaxYellowSafetyMargin);
      }
      else {
        // Only send clocks strictly above 62500 use 256, so 62500 itself still gets 128. For
        // example, SendClock 31250, start time 2000 and margin 0 give 2000 + 128 * 80 = 12240.
        var multiplicator = (uint)(syncDomainBl.SendClock > 62500 ? 256 : 128);
        minFragTime = syncDomainBl.MaxFrameStartTime + multiplicator * 80u + syncDomainBl.MaxYellowSafetyMargin;
      }
      return minFragTime;
    }

    public static uint GetYellowTime(SyncDomainBusinessLogic syncDomainBl) {
      if (!syncDomainBl.IsFragmentationActive) {
        return 125000;

      }
      // frag active
      var tMaxFragDelay = (20 + Math.Max(98, syncDomainBl.PNPlannerResults.MaxRTC12FrameLength)) * 80 + syncDomainBl.MaxYellowSafetyMargin;
      // Returns the larger of the computed delay and the domain's MaxMinYellowTime, narrowed to
      // uint.
      return (uint)Math.Max(tMaxFragDelay, syncDomainBl.MaxMinYellowTime);
    }

    /// <summary>
    /// Check for the slaves which are not in the boundaries of the sync domain.
    /// </summary>
    internal static IEnumerable<Port> CheckSlavesOutsideOfTheBoundariesOfSyncDomain(Interface deviceInterface) {
      // This is an iterator, so nothing runs until the result is enumerated. A null interface, a
      // missing IO connector, no sync domain or any role other than sync master and primary sync
      // master yields an empty sequence.
      if (deviceInterface == null) {
        yield break;
      }

      var connector = deviceInterface.GetIOConnector();
      if (connector == null) {
        yield break;
      }

      var syncrole = PnAttributeUtility.GetAdjustedSyncRole(connector);
      var pnIrtSyncDomain = deviceInterface.SyncDomain;
      if (pnIrtSyncDomain != null && (syncrole == Constants.AttributeValues.PnIrtSyncRole.SyncMaster || syncrole == Constants.AttributeValues.PnIrtSyncRole.PrimarySyncMaster)) {
        List<Interface> notAccessibleInterfaces;
        List<Port> boundaryPorts;
        // onlySlaves is true, so only boundary ports whose partner has a non-zero sync role are
        // reported. The not-accessible interface list is built but not passed on.
        GetInterfacesOutsideOfTheBoundariesOfSyncDomain(deviceInterface, out notAccessibleInterfaces, out boundaryPorts, true);
        foreach (var port in boundaryPorts) {
          yield return port;
        }
      }
    }

    internal static int GetNumberOfSecondarySyncMastersInSyncDomain(PclObject syncDomain) {
      // A PclObject that is not a SyncDomain becomes null through the as-cast and counts as zero
      // masters.
      return GetNumberOfSyncMastersInSyncDomain(syncDomain as SyncDomain, true);
    }

    internal static int GetNumberOfSyncMastersInSyncDomain(PclObject syncDomain) {
      return GetNumberOfSyncMastersInSyncDomain(syncDomain as SyncDomain, false);
    }

    /// <summary>
    /// Walks each interface reachable through port interconnections from the sync master. For a
    /// synchronized interface, a port counts as a boundary port when a partner lies in the same
    /// sync domain and the port's PnIrtPortSyncDomainBoundary attribute reads 1 successfully. The
    /// partner's interface is then collected, subject to onlySlaves. An interface may be added more
    /// than once, but each port is added once.
    /// </summary>
    private static void GetInterfacesOutsideOfTheBoundariesOfSyncDomain(Interface interfaceOfSyncMaster, out List<Interface> notAccessibleInterfaces, out List<Port> boundaryPorts, bool onlySlaves) {
      var accessiblePortInterconnectedInterfaces = PnNavigationUtility.GetAccessiblePortInterconnectedInterfaces(interfaceOfSyncMaster);
      notAccessibleInterfaces = new List<Interface>();
      boundaryPorts = new List<Port>();
      foreach (var subordinateInterface in accessiblePortInterconnectedInterfaces) {
        var ioConnector = subordinateInterface.GetIOConnector();
        if (ioConnector == null) {
          continue;
        }
        var subordinateInterfaceSyncRole = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
        if (subordinateInterfaceSyncRole != PnConfigLib.HWCNBL.Constants.AttributeValues.PnIrtSyncRole.NotSynchronized) {
          var portModules = NavigationUtilities.GetPortModules(subordinateInterface);
          foreach (var port in portModules) {
            var partnerPorts = port.GetPartnerPorts();
            if (partnerPorts.Count == 0) {
              continue;
            }
            foreach (var pPort in partnerPorts) {
              var pnIrtSyncInterface = NavigationUtilities.GetInterfaceOfPort(pPort);
              if (pnIrtSyncInterface.SyncDomain == subordinateInterface.SyncDomain) {
                var accessCode = new AttributeAccessCode();
                // A missing attribute yields the default 0 and a failed access code, so the port
                // is not treated as a boundary.
                var boundaryPort = port.AttributeAccess.GetAnyAttribute("PnIrtPortSyncDomainBoundary", accessCode, (uint)0);
                if (boundaryPort == 1 && accessCode.IsOkay) {
                  // Reuses the outer variables for the partner's connector and role. The
                  // subordinate interface's role was already tested before the port loop, so
                  // overwriting it does not change which interfaces are walked.
                  ioConnector = pnIrtSyncInterface.GetIOConnector();
                  if (ioConnector == null) {
                    continue;
                  }
                  subordinateInterfaceSyncRole = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
                  // With onlySlaves false, every partner that has an IO connector is collected;
                  // with it true, only partners whose role is non-zero.
                  if (subordinateInterfaceSyncRole != 0 || !onlySlaves) {
                    notAccessibleInterfaces.Add(pnIrtSyncInterface);
                    if (!boundaryPorts.Contains(port)) {
                      boundaryPorts.Add(port);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Counts the domain's interfaces by role: sync master and primary sync master when
    /// secondaryMasterNeeded is false, secondary sync master otherwise. Interfaces without an IO
    /// connector are ignored.
    /// </summary>
    private static int GetNumberOfSyncMastersInSyncDomain(SyncDomain syncDomain, bool secondaryMasterNeeded) {
      if (syncDomain == null) {
        return 0;
      }
      var syncMasters = 0;
      var subordinateInterfaces = syncDomain.GetInterfaces();
      var accessCode = new AttributeAccessCode();

      foreach (var subordinateInterface in subordinateInterfaces) {
        var ioConnector = subordinateInterface.GetIOConnector();
        if (ioConnector == null) {
          continue;
        }

        accessCode.Reset();
        var subordinateInterfaceSyncRole = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
        if (!secondaryMasterNeeded && (subordinateInterfaceSyncRole == Constants.AttributeValues.PnIrtSyncRole.SyncMaster || subordinateInterfaceSyncRole == Constants.AttributeValues.PnIrtSyncRole.PrimarySyncMaster)) {
          {
            syncMasters++;
          }
        }
        else if (secondaryMasterNeeded && subordinateInterfaceSyncRole == Constants.AttributeValues.PnIrtSyncRole.SecondarySyncMaster) {
          syncMasters++;
        }
      }
      return syncMasters;
    }
  }
}

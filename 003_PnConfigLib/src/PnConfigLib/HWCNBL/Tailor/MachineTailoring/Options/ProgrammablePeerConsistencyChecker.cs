using System.Collections.Generic;

namespace PnConfigLib.HWCNBL.Tailor.MachineTailoring.Options
{
  using Basics;
  using DataModel.AttributeUtilities;
  using Common;
  using Constants.AttributeValues;
  using Consistency;
  using DataModel.PCLObjects;
  using Utilities;
  using Utilities.MachineTailor;

  /// <summary>
  /// ProgrammablePeerConsistencyChecker to validate programmable peer settings.
  /// </summary>
  public static class ProgrammablePeerConsistencyChecker
  {
    #region internal methodes

    internal static void CheckPdevConsistency(Port port)
    {
      if (port == null)
      {
        return;
      }

      if (!MachineTailorUtility.IsProgrammablePeerEnabled(port))
      {
        // IE: in version 1.0 programmable peer consistency the port level checks are
        // done at IO-Device level. this would make the port-level version redundant.
        return;
      }
      
      var ioDevice = port.GetInterfaceOfPort();

      // check if port belongs to an IO-Controller? If not do not check this consistency rule.
      if (ioDevice == null)
      {
        return;
      }

      // Only I-devices with a central PDEV reach the IO-system scan; decentral PDEVs return just
      // below.
      if (!ioDevice.IsIDevice())
      {
        return;
      }

      if (ioDevice.IsDecentralPDEV())
      {
        // Decentralized PDEV may be used as programmable peer
        return;
      }

      var anotherPdevExistsInIOSystem = false;

      var ioSystemOfDevice = ioDevice.GetIoSystem();
      if (ioSystemOfDevice != null)
      {
        var participants = ioSystemOfDevice.GetParticipants();

        foreach (var participant in participants)
        {
          var ioDeviceOfIOSystem = participant.GetInterface();

          // only check other devices
          if (ioDeviceOfIOSystem.Equals(ioDevice))
          {
            continue;
          }

          // Another participant counts when it is an enabled optional device or has a programmable
          // peer port; the first one found is enough.
          if (!MachineTailorUtility.IsOptionalDeviceEnabled(ioDeviceOfIOSystem) &&
              !MachineTailorUtility.HasInterfaceProgrammablePeer(ioDeviceOfIOSystem))
          {
            continue;
          }

          // Another PDEV is found on the same IO-System.
          anotherPdevExistsInIOSystem = true;
          break;
        }
      }

      if (!anotherPdevExistsInIOSystem)
      {
        return;
      }

      var errorArguments = new object[]
      {
        port.GetSubmoduleNameWithContainer(),
        ioDevice.GetSubmoduleNameWithContainer()
      };

      ConsistencyLogger.Log(
        ConsistencyType.PN,
        LogSeverity.Error,
        port,
        "Port_ProgrammablePeer_PdevAssignedToController",
        errorArguments);
    }

    internal static void CheckProgrammablePeerDeviceMrpRole(Port port)
    {
      if (port == null)
      {
        return;
      }

      // check if machine tailoring for port programmable peer is enabled?
      if (!MachineTailorUtility.IsProgrammablePeerEnabled(port))
      {
        return;
      }

      var ioDevice = port.GetInterfaceOfPort();

      // check if port belongs to an IO-Controller? If not do not check this programmable peer mrp role violation
      if (ioDevice == null)
      {
        return;
      }

      var errorMessageArguments = new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode();
      var mrpRole = (PnMrpRole)ioDevice.AttributeAccess.GetAnyAttribute<uint>("PnMrpRole", errorMessageArguments.GetNew(), 0u);
      // A missing attribute reads as 0; ports of a device outside a ring are not checked.
      if (mrpRole == PnMrpRole.NotInRing)
      {
        // i.e PnMrpRole is either client or manager, could be checked in futrure, 
        // we skip the consistency check if PnMrpRole is NotIntRing.
        return;
      }

      // Use machine interface to retrieve count of selected ring ports, 
      // Each MRP Domain has to have only one client at all times. 
      var navigateMessageData = new MethodData
      {
        Name = "GetSelectedRingPorts"
      };

      // Retrieve number of selected ring ports for device passed.
      ioDevice.BaseActions.CallMethod(navigateMessageData);
      // The cast throws if the argument is absent or of another type; a null value is reported as
      // a missing ring port.
      var selectedPortList = (List<Port>)navigateMessageData.Arguments["SelectedRingPorts"];

      // check for number of selected ring ports is zero
      if (selectedPortList == null)
      {
        var portName = port.GetPortName();

        var parameters = new object[] { portName };

        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, port, "Mrp_PortInterconn_NonRingPort", parameters);

        return;
      }

      // Only a programmable peer port that is itself a selected ring port is an error.
      if (!selectedPortList.Contains(port))
      {
        return;
      }

      var errorArguments = new object[]
      {
        port.GetSubmoduleNameWithContainer()
      };


      ConsistencyLogger.Log(
        ConsistencyType.PN,
        LogSeverity.Error,
        port,
        "Port_ProgrammablePeer_Not_In_Ring",
        errorArguments);
    }

    #endregion
  }
}

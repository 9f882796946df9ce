/*
 * Derives 16-bit instance identifiers for a controller's IO system, its identification block and
 * remote IO devices. The controller path chooses among three formulas by the
 * PnIoObjectUuidV23Supported and PnIoCheckDeviceIDSupported attributes. Two of them combine an IO
 * system position or a local index with a controller type taken from the subslot number. The
 * identification block and the decentral IO system share the same controller value, the block's
 * widened to int.
 */
namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;
  using PnConfigLib.HWCNBL.Common;
  using PnIOSystemUtility = Network.IOSystemUtility;

  internal static class PnInstanceIdUtilities {
    public static ushort GetInstanceIdForDecentralIoSystem(Interface controllerInterfaceSubmodule) {
      return GetInstanceIdForControllerInterface(controllerInterfaceSubmodule);
    }

    public static int GetInstanceIdForPnIdentificationBlock(Interface controllerInterfaceSubmodule) {
      return GetInstanceIdForDecentralIoSystem(controllerInterfaceSubmodule);
    }

    public static ushort GetInstanceIdForRemoteIoDevice(Interface deviceInterfaceSubmodule) {
      if (deviceInterfaceSubmodule == null) {
        throw new ArgumentNullException("deviceInterfaceSubmodule");
      }
      // A missing PnIoObjectUUIDLocalIndex gives 1, and the int is narrowed to ushort, which keeps
      // only its low 16 bits.
      return (ushort)deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoObjectUUIDLocalIndex", new AttributeAccessCode(), 1);
    }

    private static ushort GetInstanceIdForControllerInterface(Interface controllerInterfaceSubmodule) {
      var lIsOne = true;
      var instanceNumber = 0;
      var attrCode = new AttributeAccessCode();
      var pnIoObjectUuidV23Supported = controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoObjectUuidV23Supported", attrCode.GetNew(), false);
      if (!pnIoObjectUuidV23Supported) {
        // FreezeMode 1
        var ioSystem = NavigationUtilities.GetIoSystem(controllerInterfaceSubmodule);
        if (ioSystem != null) {
          // With V23 support off, the position number is used as it is; without an IO system the
          // identifier stays 0.
          instanceNumber = PnIOSystemUtility.GetIOSystemPositionNumber(ioSystem);
        }
      }
      else {
        if (pnIoObjectUuidV23Supported == lIsOne) {
          // Freeze mode  2
          var pnSubslotNumber = controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnSubslotNumber", attrCode.GetNew(), 0);
          var pnIoControllerType = (pnSubslotNumber >> 8) & 0x0000000F; // Extract bits 8-11.
          var pnIoCheckDeviceIDSupported = controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoCheckDeviceIDSupported", attrCode, false);
          if (!pnIoCheckDeviceIDSupported) {
            // FreezeMode=3
            var ioSystem = NavigationUtilities.GetIoSystem(controllerInterfaceSubmodule);
            if (ioSystem != null) {
              var ioSystemNumber = PnIOSystemUtility.GetIOSystemPositionNumber(ioSystem);
              // The low 12 bits hold the IO system position and bits 12 to 15 hold the controller
              // type. For example, subslot 0x8100 gives type 1, and position 3 then gives 3 + 4096
              // = 4097 (0x1003).
              instanceNumber = (ioSystemNumber & 0x00000FFF) + (pnIoControllerType << 12);
            }
          }
          else {
            if (pnIoCheckDeviceIDSupported == lIsOne) {
              // FreezeMode=4
              var pnIoObjectUuidLocalIndex = controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoObjectUUIDLocalIndex", attrCode.GetNew(), 100);
              instanceNumber = (pnIoObjectUuidLocalIndex & 0x00000FFF) + (pnIoControllerType << 12); // bits 0-11 are extracted (uuid-Local-index),bits 12-15  are iocontroller type
            }
          }
        }
      }
      return (ushort)instanceNumber;
    }
  }
}

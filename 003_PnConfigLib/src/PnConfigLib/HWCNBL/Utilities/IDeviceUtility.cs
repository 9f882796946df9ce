/*
 * Answers two questions about a device interface submodule from its attributes: whether it can
 * support more than one send clock factor, and whether it is a decentrally parameterized PDEV with
 * no assigned controller.
 */
namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;

  internal static class IDeviceUtility {

    internal static bool CanDeviceSupportMultipleSCF(PclObject deviceInterfaceSubmodule) {
      if (deviceInterfaceSubmodule == null) {
        throw new ArgumentNullException("deviceInterfaceSubmodule");
      }
      var accessCode = new AttributeAccessCode();
      // A missing PnPdevParametrizationDecentral defaults to 1, so a missing attribute counts as
      // decentral and returns true before the send-clock attribute is read.
      var decentralParametrization = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", accessCode, 1);
      if (decentralParametrization != 0) {
        return true;
      }
      var multipleSendClockCapability = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnIDeviceMultipleSendClock", accessCode.GetNew(), false);
      if (multipleSendClockCapability) {
        return true;
      }
      return false;
    }

    public static bool IsStandaloneDecPDEV(Interface iDeviceInterfaceSubmodule) {
      var isStandaloneDecPDev = false;
      if (iDeviceInterfaceSubmodule == null) {
        return isStandaloneDecPDev;
      }
      var decentralParametrization = iDeviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", new AttributeAccessCode(), 0);
      // Here the default is 0, so true needs an explicit value of exactly 1 together with no
      // assigned controller.
      if (iDeviceInterfaceSubmodule.PnIOD.AssignedController == null && decentralParametrization == 1) {
        isStandaloneDecPDev = true;
      }
      return isStandaloneDecPDev;
    }
  }
}

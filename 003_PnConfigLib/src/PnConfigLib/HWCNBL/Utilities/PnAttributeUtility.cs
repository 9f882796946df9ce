/*
 * Reads interface and connector attributes and turns them into typed values: sync roles, frame
 * classes, supported send clock factors and RR lists, plus combined-object and controller-mode
 * checks. The list readers share one pattern. Each picks the attribute by frame class, converts
 * each entry of the returned Enumerated list to long, and falls back to tables in
 * PNFunctionsDefaultAttributeValues when no list is available. For a class other than 1, 2 or 3,
 * the RR readers return an empty list, while the send clock reader uses its defaults.
 */
namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;
  using PnConfigLib.HWCNBL.Common;
  using PnConfigLib.HWCNBL.Constants;
  using PnConfigLib.HWCNBL.Utilities.Enums;
  using PnConfigLib.HWCNBL.Utilities.Network;
  using PnIOSystemUtility = PnConfigLib.HWCNBL.Utilities.Network.IOSystemUtility;
  using AttributeValues = PnConfigLib.HWCNBL.Constants.AttributeValues;

  internal static class PnAttributeUtility {

    /// <summary>
    /// If interface submodule is combined object and supports combined object then return true else false.
    /// </summary>
    /// <param name="interfaceSubmoduleOfIODevice">module/submodule having interface submodule</param>
    /// <returns>If interface submodule is combined object and supports combined object then return true else false.</returns>
    public static bool IsCombinedObjectSupportedForIOD(Interface interfaceSubmoduleOfIODevice) {
      if (interfaceSubmoduleOfIODevice == null) {
        return false;
      }
      var accessCode = new AttributeAccessCode();
      // When the attribute is missing, the default false returns early and the controller is never
      // consulted.
      var isCombinedObjSupported = interfaceSubmoduleOfIODevice.AttributeAccess.GetAnyAttribute("PnIoPdevCombinedObjectSupported", accessCode, false);
      if (!isCombinedObjSupported) {
        return false;
      }
      // When no controller is assigned, only the device attribute decides the result.
      var controller = interfaceSubmoduleOfIODevice.PnIOD.AssignedController?.ParentObject as Interface;
      if (controller != null) {
        // Both the device attribute and the controller attribute must be true for the result to be
        // true.
        isCombinedObjSupported &= controller.AttributeAccess.GetAnyAttribute("PnIoControllerPdevCombinedObjectSupported", accessCode.GetNew(), false);
      }
      return isCombinedObjSupported;
    }

    /// <summary>
    /// Gives the sync role of the given connector.
    /// </summary>
    /// <param name="ioConnector">connector fromthe module/submodule</param>
    /// <returns>adjusted sync role</returns>
    internal static Constants.AttributeValues.PnIrtSyncRole GetAdjustedSyncRole(PclObject ioConnector) {
      if (ioConnector == null) {
        return Constants.AttributeValues.PnIrtSyncRole.NotSynchronized;
      }
      var accessCode = new AttributeAccessCode();
      // The attribute is read as a byte with default 0 and cast to the enum. A failed read maps to
      // NotSynchronized whatever byte came back.
      var pnIrtSyncRole = (Constants.AttributeValues.PnIrtSyncRole)ioConnector.AttributeAccess.GetAnyAttribute("PnIrtSyncRole", accessCode, (byte)0);
      if (!accessCode.IsOkay) {
        pnIrtSyncRole = Constants.AttributeValues.PnIrtSyncRole.NotSynchronized;
      }
      return pnIrtSyncRole;
    }

    internal static List<PnIoFrameClass> GetSuppFrameClasses(Interface interfaceSubmodule) {
      var pnIoSuppFrameClass = new List<PnIoFrameClass>();
      var attrCode = new AttributeAccessCode();
      var suppFrameClasses = interfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSuppFrameClass", attrCode, (Enumerated)null
        );
      if (attrCode.IsOkay) {
        // Each entry's Value is parsed by name, ignoring case, into PnIoFrameClass, and Enum.Parse
        // throws ArgumentException for a name that is not a member. A failed attribute read
        // returns an empty list.
        foreach (Enumerated suppFrameClass in suppFrameClasses.List) {
          var suppFc = (PnIoFrameClass)Enum.Parse(typeof(PnIoFrameClass),
              (string)suppFrameClass.Value, true);
          pnIoSuppFrameClass.Add(suppFc);
        }
      }
      return pnIoSuppFrameClass;
    }

    internal static List<long> GetSupportedSendClockFactorList(PclObject deviceInterfaceSubmodule, PnIoFrameClass frameClass) {
      var pnSupportedSendClockFactors = new List<long>();
      if (deviceInterfaceSubmodule == null) {
        return pnSupportedSendClockFactors;
      }
      Enumerated supSendClockedFactorEnum = null;
      var attrCode = new AttributeAccessCode();
      // Classes 1 and 2 share PnIoSuppSCF12, and class 3 is read through
      // GetSupportedSendClockFactors3. Any other class leaves the list null and so takes the
      // defaults.
      if (frameClass == PnIoFrameClass.Class1Frame || frameClass == PnIoFrameClass.Class2Frame) {
        supSendClockedFactorEnum = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSuppSCF12", new AttributeAccessCode(), (Enumerated)null);
      }
      else if (frameClass == PnIoFrameClass.Class3Frame) {
        GetSupportedSendClockFactors3(deviceInterfaceSubmodule, out supSendClockedFactorEnum);
      }
      if (attrCode.IsOkay && supSendClockedFactorEnum != null) {
        // As all the send clock factors must be power of 2 and they are don't need a description, direct conversion
        // from string to long is done.
        foreach (var sendClockFactor in supSendClockedFactorEnum.List) {
          // Each entry is converted with the invariant culture, so a text value such as "32"
          // becomes 32 whatever the current locale.
          pnSupportedSendClockFactors.Add(Convert.ToInt64(sendClockFactor, CultureInfo.InvariantCulture));
        }
      }
      else {
        // Default entries are enumerated as int and widened to long.
        foreach (int defScf in AttributeValues.PNFunctionsDefaultAttributeValues.DefaultPnRTSupportedSendClockFactors) {
          pnSupportedSendClockFactors.Add(defScf);
        }
      }
      return pnSupportedSendClockFactors;
    }

    /// <summary>
    /// Throws on null, though its only caller here has already returned for a null submodule.
    /// </summary>
    private static void GetSupportedSendClockFactors3(PclObject interfaceSubmodule, out Enumerated pnIoSuppScf3Enumerated) {
      if (interfaceSubmodule == null) {
        throw new ArgumentNullException("interfaceSubmodule");
      }

      pnIoSuppScf3Enumerated = interfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSuppSCF3", new AttributeAccessCode(), (Enumerated)null);
    }

    internal static List<long> GetSuppRRNonPowList(PclObject deviceInterfaceSubmodule, PnIoFrameClass frameClass) {
      var supportedRrNonPow = new List<long>();
      if (deviceInterfaceSubmodule == null) {
        return supportedRrNonPow;
      }
      string attributeName;
      System.Collections.IEnumerable defaultValue;
      // Selects the class-specific attribute and its matching default table. Other frame classes
      // return an empty list before any attribute is read.
      switch (frameClass) {
        case PnIoFrameClass.Class1Frame:
        case PnIoFrameClass.Class2Frame:
          attributeName = "PnIoSuppRR12NonPow2";
          defaultValue = AttributeValues.PNFunctionsDefaultAttributeValues.DefaultPnSuppRRNonPow12;
          break;

        case PnIoFrameClass.Class3Frame:
          attributeName = "PnIoSuppRR3NonPow2";
          defaultValue = AttributeValues.PNFunctionsDefaultAttributeValues.DefaultPnSuppRRNonPow3;
          break;

        default:
          return supportedRrNonPow;
      }

      var attrCode = new AttributeAccessCode();
      var suppRrNonPow = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute(attributeName, attrCode, (Enumerated)null);
      // The default tables are enumerated as boxed ints, so each entry is unboxed as int first.
      // When the attribute reads successfully, the source switches to its list and the converter
      // to a direct Convert.ToInt64 on each entry.
      var convertFunc = (Func<object, long>)(value => Convert.ToInt64((int)value, CultureInfo.InvariantCulture));
      if (attrCode.IsOkay) {
        defaultValue = suppRrNonPow.List;
        convertFunc = value => Convert.ToInt64(value, CultureInfo.InvariantCulture);
      }
      // One loop serves both sources, so the result holds either only the attribute's values or
      // only the defaults.
      foreach (var rrNonPow in defaultValue) {
        supportedRrNonPow.Add(convertFunc(rrNonPow));
      }
      return supportedRrNonPow;
    }

    internal static List<long> GetSuppRRPowList(PclObject deviceInterfaceSubmodule, PnIoFrameClass frameClass) {
      var attrCode = new AttributeAccessCode();
      var pnSuppRRPow = new List<long>();
      if (deviceInterfaceSubmodule == null) {
        return pnSuppRRPow;
      }
      Enumerated suppRRPowEnum = null;
      // This read passes attrCode, so a missing attribute fails the access code and selects the
      // defaults below.
      if (frameClass == PnIoFrameClass.Class1Frame || frameClass == PnIoFrameClass.Class2Frame) {
        suppRRPowEnum = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSuppRR12Pow2", attrCode, (Enumerated)null);
      }
      else if (frameClass == PnIoFrameClass.Class3Frame) {
        suppRRPowEnum = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSuppRR3Pow2", attrCode, (Enumerated)null);
      }
      if (attrCode.IsOkay && suppRRPowEnum != null) {
        // As all the rr factors are power of 2 and they are don't need a description, direct conversion
        // from string to long is done.
        foreach (var rrFactor in suppRRPowEnum.List) {
          pnSuppRRPow.Add(Convert.ToInt64(rrFactor, CultureInfo.InvariantCulture));
        }
      }
      else {
        // add default values.
        if (frameClass == PnIoFrameClass.Class1Frame || frameClass == PnIoFrameClass.Class2Frame) {
          foreach (int defRrPow in AttributeValues.PNFunctionsDefaultAttributeValues.DefaultPnSuppRRPow12) {
            pnSuppRRPow.Add(defRrPow);
          }
        }
        else if (frameClass == PnIoFrameClass.Class3Frame) {
          foreach (int defRrPow in AttributeValues.PNFunctionsDefaultAttributeValues.DefaultPnSuppRRPow3) {
            pnSuppRRPow.Add(defRrPow);
          }
        }
      }
      return pnSuppRRPow;
    }

    /// <summary>
    /// Checks if the specified interface has controller operating mode.
    /// </summary>
    internal static bool IsPnIoControllerOperatingModeActive(Interface interfaceSubmodule) {
      if (interfaceSubmodule == null) {
        return false;
      }
      var operatingMode = AttributeUtilities.GetOperatingMode(interfaceSubmodule);
      // Only IOController and IOControllerAndIODevice count; any other mode, or a null interface,
      // gives false.
      if (operatingMode == AttributeValues.PnIoOperatingModes.IOController || operatingMode == AttributeValues.PnIoOperatingModes.IOControllerAndIODevice) {
        return true;
      }
      return false;
    }
  }
}

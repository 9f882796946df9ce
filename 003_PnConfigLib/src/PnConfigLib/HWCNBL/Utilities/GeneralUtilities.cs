/*
 * Holds small helpers: a PDEV check from two submodule attributes, a least common multiple over a
 * list of ints built on Euclid's GCD, and a time-base lookup passed on to the decentral
 * isochronous logic.
 */
namespace PnConfigLib.HWCNBL.Utilities {
  using System;
  using System.Collections.Generic;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;
  using PnConfigLib.HWCNBL.PNInterface;

  internal static class GeneralUtilities {

    /// <summary>
    /// if the given device interface is submodule of PDEV module.
    /// </summary>
    /// <param name="deviceInterfaceSubmodule"></param>
    /// <returns></returns>
    public static bool IsPDEVDevice(PclObject deviceInterfaceSubmodule) {
      // A missing PnIoSubmoduleModelSupp reads as false, so the result is true only when that
      // attribute is set and PnParameterizationDisallowed is not.
      var isPDEV = deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoSubmoduleModelSupp", new AttributeAccessCode(), false);
      if (!isPDEV) {
        return false;
      }
      return !deviceInterfaceSubmodule.AttributeAccess.GetAnyAttribute("PnParameterizationDisallowed", new AttributeAccessCode(), false);
    }

    private static int GetLCM(int num1, int num2) {
      return (num1 * num2) / GetGCD(num1, num2);
    }

    private static int GetGCD(int num1, int num2) {
      // Euclid's method by remainders runs until one side is zero, and the other side is then the
      // GCD. For example, (12, 18) gives 18 % 12 = 6, then 12 % 6 = 0, so the GCD is 6 and GetLCM
      // gives 216 / 6 = 36.
      while (num1 != 0 && num2 != 0) {
        if (num1 > num2)
          num1 %= num2;
        else
          num2 %= num1;
      }
      return Math.Max(num1, num2);
    }

    /// <summary>
    /// Works recursively, and each level removes the head from the caller's list, so the list ends
    /// with one element. For example, [4, 6, 10] gives LCM(4, LCM(6, 10) = 30) = 60. An empty list
    /// returns -1.
    /// </summary>
    public static int GetLCMM(List<int> numbers) {
      if (numbers == null) throw new ArgumentNullException("numbers");
      if (numbers.Count > 1) {
        var num1 = numbers[0];
        numbers.RemoveAt(0);
        return GetLCM(num1, GetLCMM(numbers));
      }
      else if (numbers.Count == 1) {
        return numbers[0];
      }
      else return -1;
    }

    /// <summary>
    /// Returns time base by calculating according to PnIsoT_IO_BASE
    /// </summary>
    /// <param name="decentralInterface">decentral interface under decentral master class</param>
    /// <returns>time base in nano seconds</returns>
    public static long GetTiToTimeBase(Interface decentralInterface) {
      if (decentralInterface == null) {
        throw new ArgumentNullException("decentralInterface");
      }
      var timeBase = PNIsochronIFDecentralBL.CalculateIsochronParameters(decentralInterface, PNIsochronIFDecentralBL.IsochronParameter.PnIsoT_IO_BASE);
      return timeBase;
    }
  }
}

/*
 * Describes a named call with an arguments collection and a settable return value.
 */
using PnConfigLib.HWCNBL.Basics;

namespace PnConfigLib.HWCNBL.Basics
{
  public interface IMethodData
  {
    NameObjectCollection Arguments { get; }
    string Name { get; set; }
    object ReturnValue { get; set; }
  }
}

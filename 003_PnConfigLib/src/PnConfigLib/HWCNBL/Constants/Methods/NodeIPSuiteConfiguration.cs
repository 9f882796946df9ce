/*
 * The class is called NodeIPSuiteConfiguration, but Name holds
 * "GenericMethodDeactivateAddressTailoring", so matching uses that string.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    public static class NodeIPSuiteConfiguration
    {
        public const string Name = "GenericMethodDeactivateAddressTailoring";
    }
}

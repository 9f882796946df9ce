
namespace PnConfigLib.HWCNBL.Utilities.Network
{
    /// <summary>
    /// Address class enum -> determined by base address
    /// </summary>
    public enum IPAddressBaseAddressClasses
    {
        /// <summary>
        /// Class A address
        /// </summary>
        ClassA = 0,
        
        /// <summary>
        /// Class B address
        /// </summary>
        ClassB = 1,
        
        /// <summary>
        /// Class C address
        /// </summary>
        ClassC = 2,
        
        /// <summary>
        /// Class D or Class E address
        /// </summary>
        ClassDorE = 3
    }
}

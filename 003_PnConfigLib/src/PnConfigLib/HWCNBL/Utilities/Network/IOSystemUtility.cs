using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.HWCNBL.Utilities.Network
{
    internal static class IOSystemUtility
    {
        /// <summary>
        /// The IO system's number (its PositionNumber attribute); 0 where it has none.
        /// </summary>
        internal static int GetIOSystemPositionNumber(IOSystem ioSystem)
        {
            return ioSystem.AttributeAccess.GetAnyAttribute(AttributeNames.PositionNumber, new AttributeAccessCode(), 0);
        }
    }
}

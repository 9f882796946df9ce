
/*
 * MRP roles carry single-bit values 1, 2 and 4, though the enum has no [Flags] attribute. None
 * aliases NotInRing at 0.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    internal enum PnMrpRole
    {
        NotInRing = 0x00,
        Manager = 0x01,
        Client = 0x02,
        NormManagerAuto = 0x04,
        None = NotInRing,
    }
}

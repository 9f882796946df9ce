/*
 * Holds only the public Name string for GetPdMasterTailorDataStructPlus.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    public static class GetPdMasterTailorDataStructPlus
    {
        public const string Name = "GetPdMasterTailorDataStructPlus";
    }
}

namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtFragmentationType
    {
        None = 0,
        Dynamic,
        Static,
        // the names the GSDML import uses
        none = None,
        Red = Dynamic,
        Yellow = Static
    }
}

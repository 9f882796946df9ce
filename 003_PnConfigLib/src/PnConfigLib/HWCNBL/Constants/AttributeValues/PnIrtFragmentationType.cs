namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtFragmentationType
    {
        None = 0,
        Dynamic,
        Static
    }
}

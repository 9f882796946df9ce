namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// Which real-time classes a device or submodule supports; noattr when not known.
    /// </summary>
    public enum supportRTType
    {
        noattr,
        onlySupportRT,
        supportRTAndIRT,
        onlySupportIRT
    }
}

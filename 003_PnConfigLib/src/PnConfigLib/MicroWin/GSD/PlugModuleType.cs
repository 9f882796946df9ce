namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// What a plugged item of a device is.
    /// </summary>
    public enum PlugModuleType
    {
        DapModule,
        Module,
        VirtualSubmodule,
        PhysicalSubmodule,
        InterfaceSubmodule,
        PortSubmodule
    }
}

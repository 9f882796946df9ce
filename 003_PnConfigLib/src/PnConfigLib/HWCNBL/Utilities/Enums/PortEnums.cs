namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    /// <summary>
    /// The boundaries a port can set (the values of its PnPTPBoundary, PnDCPBoundary and
    /// PnIrtPortSyncDomainBoundary attributes): none, or the boundary set.
    /// </summary>
    internal enum PnPTPBoundary : uint
    {
        None = 0,
        Boundary = 1
    }

    internal enum PnDCPBoundary : uint
    {
        None = 0,
        Boundary = 1
    }

    internal enum PnIrtPortSyncDomainBoundary : uint
    {
        None = 0,
        Boundary = 1
    }

    /// <summary>
    /// How the line delay of a port is given (PnIrtLineDelaySelection): by cable length, by
    /// signal delay, or the typical value of the medium.
    /// </summary>
    internal enum PnLineDelaySelection : uint
    {
        CableLength = 0,
        SignalDelay = 1,
        Typical = 2
    }

    /// <summary>
    /// A port's assignment to a shared device's controllers (SharedIoAssignment).
    /// </summary>
    internal enum PnPortSharedIOAssignment : uint
    {
        unshared = 0,
        shared = 1
    }

    /// <summary>
    /// The transmission medium of a port.
    /// </summary>
    internal enum PnMediumTypes
    {
        Copper,
        FiberOptic,
        PolymerOpticalFiber
    }

    /// <summary>
    /// The operating mode of an IO controller interface (PnIoOperatingMode): central.
    /// </summary>
    internal enum PnIoControllerOperatingMode : uint
    {
        Central = 1
    }
}

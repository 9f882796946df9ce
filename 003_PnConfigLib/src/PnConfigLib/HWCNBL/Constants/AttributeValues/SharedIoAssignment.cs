namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Backed by uint. None (0) is also the default value of the type.
    /// </summary>
    public enum SharedIoAssignment : uint
    {
        /// <remarks>SHARED_IO_ASSIGNMENT_N_A (Used, if I/O device can't handle alternating frame IDs)</remarks>
        None = 0,
        /// <remarks>SHARED_IO_ASSIGNMENT_NOT_ASSIGNED (Used, if not assigned in PropertiesPlugin)</remarks>
        NotAssigned = 1,
    };
}

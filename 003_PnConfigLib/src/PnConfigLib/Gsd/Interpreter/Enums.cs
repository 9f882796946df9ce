namespace PnConfigLib.Gsd.Interpreter
{
    /// <summary>
    /// What <see cref="Interpreter.AssignGsd"/> reads: the device with its access points.
    /// </summary>
    public enum ModelOptions
    {
        DeviceAndDapGsd
    }

    /// <summary>
    /// The kinds of system-defined submodules: the interface submodules (which also carry the
    /// isochrone and synchronisation properties) and the port submodules.
    /// </summary>
    public enum SystemDefinedSubmoduleTypes
    {
        AnyInterfaceSubmodule,
        AnyPortSubmodule,
        isochrone,
        port
    }

    /// <summary>
    /// Limits of the channel error type ranges, named by their numbers.
    /// </summary>
    public enum ErrorTypes : ushort
    {
        ChannelError_0x0000 = 0x0000,
        UserDefined_0x0001 = 0x0001,
        UserDefined_0x000F = 0x000F,
        ChannelError_0x001F = 0x001F,
        UserDefined_0x7FFF = 0x7FFF,
        UserDefined_0x8000 = 0x8000,
        UserDefined_0x9000 = 0x9000,
        UserDefined_0x9FFF = 0x9FFF
    }

    /// <summary>
    /// Limits of the extended channel error type ranges, named by their numbers.
    /// </summary>
    public enum ExtErrorTypes : ushort
    {
        UserDefined_0x0001 = 0x0001,
        UserDefined_0x7FFF = 0x7FFF,
        UserDefined_0x9000 = 0x9000,
        UserDefined_0x9FFF = 0x9FFF
    }

    /// <summary>
    /// How a parameter's values are given: a single value, named values, or a range.
    /// </summary>
    public enum ValueTypes
    {
        Single,
        Enum,
        Area
    }

    /// <summary>
    /// The data types of the data items of an extended channel diagnosis.
    /// </summary>
    public enum DataItemTypes
    {
        Integer8 = 1,
        Integer16,
        Integer32,
        Unsigned8,
        Unsigned16,
        Unsigned32,
        Float32
    }
}

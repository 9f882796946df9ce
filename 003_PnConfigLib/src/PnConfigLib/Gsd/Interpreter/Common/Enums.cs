namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// The data types of parameters and diagnosis fields, named as in the standard ("+" written
    /// "_"); a bit and a bit area have the numbers 254 and 255.
    /// </summary>
    public enum DataTypes
    {
        Boolean = 1,
        Integer8,
        Integer16,
        Integer32,
        Integer64,
        Unsigned8,
        Unsigned16,
        Unsigned32,
        Unsigned64,
        Float32,
        Float64,
        Date,
        N2,
        N4,
        R2,
        T2,
        T4,
        D2,
        X2,
        X4,
        VisibleString,
        OctetString,
        Unsigned8_Unsigned8,
        Float32_Unsigned8,
        OctetString2_Unsigned8,
        Bit = 254,
        BitArea = 255
    }

    /// <summary>
    /// The single MAU type of a port, numbered as the MAUTypes of the standard.
    /// </summary>
    public enum MauTypes : uint
    {
        Undefined = 0,
        Copper100MbitFullDuplex = 16,
        Fiber100MbitFullDuplex = 18
    }
}

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// The synchronisation role an interface supports (SynchronisationMode SupportedRole).
    /// </summary>
    public enum SynchronisationRoles
    {
        none,
        Slave,
        Master,
        MasterSlave,
        RedundantMaster,
        RedundantMasterSlave
    }

    /// <summary>
    /// The roles of MediaRedundancy SupportedMultipleRole.
    /// </summary>
    public enum MediaRedundancyRoles
    {
        MRP_ROLE_CLIENT,
        MRP_ROLE_MANAGER,
        MRP_ROLE_AUTOMANAGER
    }

    /// <summary>
    /// The FragmentationType of RT_Class3Properties: none, dynamic (red) or static (yellow).
    /// </summary>
    public enum FragmentationTypes
    {
        none,
        ntsc_red,
        ntsc_yellow
    }

    /// <summary>
    /// The single real-time class of SupportedRT_Class.
    /// </summary>
    public enum RTClasses
    {
        RT_CLASS_1 = 1,
        RT_CLASS_2,
        RT_CLASS_3
    }

    /// <summary>
    /// A port's ShortPreamble100MBitSupported: not stated, true or false.
    /// </summary>
    public enum ShortPreamble100MBitSupported
    {
        Unspecified,
        Supported,
        NotSupported
    }

    /// <summary>
    /// A port's LinkStateDiagnosisCapability ("Up", "Down", "Up+Down"); None when not stated.
    /// </summary>
    public enum LinkStateDiagnosisCapabilities
    {
        None,
        Up,
        Down,
        UpAndDown
    }

    /// <summary>
    /// MediaRedundancy AdditionalProtocolsSupported.
    /// </summary>
    public enum AddProtocolsSupported
    {
        None,
        CMReqPdu
    }
}

namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Undefined (0) is the default value of the type, so an unset field reads as Undefined.
    /// </summary>
    public enum FwVersion
    {
        /// <summary>
        /// FW version is undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// FW version 2.1
        /// </summary>
        V2_1 = 1,
        /// <summary>
        /// FW version 2.2
        /// </summary>
        V2_2 = 2,
        // the names the callers use: an unmapped version, and the last version of the V2 line
        NN = Undefined,
        V20 = V2_2,
        Version2 = V2_2
    };
}

namespace PnConfigLib.HWCNBL.Constants
{
    /// <summary>
    /// Attribute names of the isochronous mode: of submodules (from their description) and of
    /// interfaces (the configured and calculated Ti and To).
    /// </summary>
    internal static class PnConstants
    {
        internal const string AttributeNamePnIsochron = "PnIsochron";
        internal const string AttributeNamePnIsochroneTi = "PnIsochroneTi";
        internal const string AttributeNamePnIsochroneTo = "PnIsochroneTo";
        internal const string AttributeNameTiToCalcMode = "PnIsoTiToCalcMode";
        internal const string AttributeNameTiToMinCal = "PnIsoTiMinCalculated";
        internal const string AttributeNameToMinCal = "PnIsoToMinCalculated";
        internal const string AttributeNameTiToRange = "PnIsoTiRange";
        internal const string AttributeNameToRange = "PnIsoToRange";
        internal const string AttributeName_ClockSyncMode = "ClockSyncMode";
        internal const string AttributeName_IsoModeDecentralSupported = "PnIsoModeDecentralSupported";
        internal const string AttributeName_isIsochroneModeRequired = "PnIsochroneModeRequired";
        internal const string ISO_T_DC_BASE_ATTRIBUTE_NAME = "PnIsoT_DC_BASE";
        internal const string ISO_T_DC_MAX_ATTRIBUTE_NAME = "PnIsoT_DC_MAX";
        internal const string ISO_T_DC_MIN_ATTRIBUTE_NAME = "PnIsoT_DC_MIN";
        internal const string PropertyNamePnIoSendClockFactor = AttributeNames.PN_IO_SEND_CLOCK_FACTOR;

        /// <summary>
        /// The names of the isochronous (synchronous cycle) interrupt blocks.
        /// </summary>
        internal static readonly string[] IsochronousOBs = { "OB61", "OB62", "OB63", "OB64" };
    }
}

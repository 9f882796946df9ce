using PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Port and interface attribute names, under the names the port logic uses.
    /// </summary>
    internal static class PnAttributes
    {
        /// <summary>
        /// Most entries alias AttributeNames constants, so renaming one there renames it here too.
        /// </summary>
        internal const string PnDCPBoundary = AttributeNames.PnDCPBoundary;
        internal const string PnEthernetMediumDuplex = AttributeNames.PnEthernetMediumDuplex;
        internal const string PnFiberOptic = AttributeNames.PnFiberOptic;
        internal const string PnIrtLineDelaySelection = AttributeNames.PnIrtLineDelaySelection;
        /// <summary>
        /// The literal entries are not tied to AttributeNames and must match the stored attribute
        /// names exactly, including case.
        /// </summary>
        internal const string PnIrtLineLength = "PnIrtLineLength";
        internal const string PnIrtPortSyncDomainBoundary = AttributeNames.PnIrtPortSyncDomainBoundary;
        internal const string PnIrtSignalDelayTime = AttributeNames.PnIrtSignalDelayTime;
        internal const string PnIsMultipleConnectionEnabled = "PnIsMultipleConnectionEnabled";
        internal const string PnLinkStateDiagnosis = AttributeNames.PnLinkStateDiagnosis;
        internal const string PnPTPBoundary = AttributeNames.PnPTPBoundary;
        internal const string PnPdevModelSupportedLocal = "PnPdevModelSupportedLocal";
        internal const string PnPdevParametrizationDecentral = "PnPdevParametrizationDecentral";
        internal const string PnPortAutoNegotiation = AttributeNames.PnPortAutoNegotiation;
        internal const string PnPortDeactivated = AttributeNames.PnPortDeactivated;
        internal const string PnPortDeactivationSupported = "PnPortDeactivationSupported";
        internal const string SharedIoAssignment = "SharedIoAssignment";
    }
}

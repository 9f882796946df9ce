using System.Globalization;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities.Enums;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// The cable data of a port: how its line delay is given, the cable length and the signal
    /// delay.
    /// </summary>
    internal class CableData
    {
        public uint LineDelaySelection { get; set; }

        public uint LineLength { get; set; }

        public uint SignalDelayTime { get; set; }
    }

    /// <summary>
    /// Queries on ports: names, deactivation, medium, boundaries and cable data.
    /// </summary>
    internal static class PortUtility
    {
        /// <summary>
        /// The typical line length (m) and signal delay (ns) of a port's cable.
        /// </summary>
        private const uint s_TypicalLineLength = 100;
        private const uint s_TypicalSignalDelay = 600;

        /// <summary>
        /// The port's name after its device's name.
        /// </summary>
        internal static string GetPortName(Port port)
        {
            PclObject device = port.GetDevice();
            string deviceName = device == null ? string.Empty : AttributeUtilities.GetName(device);
            return string.IsNullOrEmpty(deviceName) ? port.GetPortName() : string.Format(CultureInfo.InvariantCulture, "{0}/{1}", deviceName, port.GetPortName());
        }

        internal static bool GetPortDeactivationCapability(Port port)
        {
            return port.AttributeAccess.GetAnyAttribute(PnAttributes.PnPortDeactivationSupported, new AttributeAccessCode(), false);
        }

        internal static bool IsPortDeactivated(Port port)
        {
            return port.AttributeAccess.GetAnyAttribute(PnAttributes.PnPortDeactivated, new AttributeAccessCode(), false);
        }

        /// <summary>
        /// The medium by the port's MAU type (PnEthernetMediumDuplex): the fibre types, plastic
        /// fibre, else copper.
        /// </summary>
        internal static PnMediumTypes GetMediumTypeOfPort(Port port)
        {
            var mauType = (PnEthernetMediumDuplex)port.AttributeAccess.GetAnyAttribute<uint>(PnAttributes.PnEthernetMediumDuplex, new AttributeAccessCode(), (uint)PnEthernetMediumDuplex.Automatic);
            switch (mauType)
            {
                case PnEthernetMediumDuplex.Fullduplex100MbitFO:
                case PnEthernetMediumDuplex.Fullduplex100MbitFOLD:
                    return PnMediumTypes.FiberOptic;
                case PnEthernetMediumDuplex.Fullduplex100MbitPOF:
                    return PnMediumTypes.PolymerOpticalFiber;
                default:
                    return PnMediumTypes.Copper;
            }
        }

        internal static bool IsFiberOptic(Port port)
        {
            return GetMediumTypeOfPort(port) != PnMediumTypes.Copper;
        }

        internal static bool CheckMediumIdentity(Port port, Port partnerPort)
        {
            return GetMediumTypeOfPort(port) == GetMediumTypeOfPort(partnerPort);
        }

        /// <summary>
        /// The typical cable of the port's medium.
        /// </summary>
        internal static CableData GetDefaultCableDataForPort(Port port)
        {
            return new CableData { LineDelaySelection = (uint)PnLineDelaySelection.Typical, LineLength = s_TypicalLineLength, SignalDelayTime = s_TypicalSignalDelay };
        }

        /// <summary>
        /// A line length (not a signal delay) gives the line delay on both ends.
        /// </summary>
        internal static bool LineLengthSupportedBetweenPorts(Port port, Port partnerPort)
        {
            return port.AttributeAccess.GetAnyAttribute<uint>(PnAttributes.PnIrtLineDelaySelection, new AttributeAccessCode(), 0) == (uint)PnLineDelaySelection.CableLength
                && partnerPort.AttributeAccess.GetAnyAttribute<uint>(PnAttributes.PnIrtLineDelaySelection, new AttributeAccessCode(), 0) == (uint)PnLineDelaySelection.CableLength;
        }

        internal static bool IsPnDCPBoundarySupported(Port port)
        {
            return port.GetInterface()?.AttributeAccess.GetAnyAttribute("PnDCPBoundarySupported", new AttributeAccessCode(), false) ?? false;
        }

        internal static bool IsPnPTPBoundarySupported(Port port)
        {
            return port.GetInterface()?.AttributeAccess.GetAnyAttribute("PnPTPBoundarySupported", new AttributeAccessCode(), false) ?? false;
        }

        /// <summary>
        /// A sync domain can end at a port of an interface that supports sync domain boundaries
        /// and has more than one port.
        /// </summary>
        internal static bool IsPnIrtPortSyncDomainBoundarySupported(Port port, int numberOfPorts)
        {
            return numberOfPorts > 1 && (port.GetInterface()?.AttributeAccess.GetAnyAttribute("PnIrtPortSyncDomainBoundarySupported", new AttributeAccessCode(), true) ?? false);
        }
    }
}

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;
using C = PnConfigLib.PnPlannerAdapter.PnPlannerConstants;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// Writes the planner's input for a sync domain. The document (root PnPlannerInput) has:
    /// Globals (the send clock factor, the planner parameters of the sync domain, startup mode and
    /// fast forwarding); Switches, one Switch per participant interface (its name, whether it is
    /// an IO controller, its IO controller, its supported send clock factors) with its Ports;
    /// Topology, one Link per port interconnection between participants (FromSwitch, FromPort, ToSwitch, ToPort; port
    /// numbers counted from 0); Messages, one Message per frame (MsgId and RedundantMsgId, the
    /// Sender, the frame's class, direction, data length, update time mode, reduction ratio, the
    /// reduction ratios it allows, its send clock factor, fixed phase, watchdog factor and
    /// station) with a Receiver per receiving interface.
    /// </summary>
    internal class PnPlannerInputWriter
    {
        private readonly SyncDomainBusinessLogic m_SyncDomainBusinessLogic;

        public PnPlannerInputWriter(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            m_SyncDomainBusinessLogic = syncDomainBusinessLogic;
        }

        /// <summary>
        /// Writes the input for the frames; each interface's planner name is added to the names.
        /// Without any frame the input is null: nothing has to be planned.
        /// </summary>
        public PnPlannerResult CreatePnPlannerInput(InterfaceFrameDataList frames, Dictionary<string, Interface> fullNamesToPclInterfaceMatching, out byte[] inputData)
        {
            // Both returns report Successful, so callers tell "nothing to plan" apart by inputData
            // being null.
            inputData = null;
            // Frame lists that are all null or empty count as nothing to plan.
            if (frames == null || frames.AllPnFrames.Values.All(list => list == null || list.Count == 0))
            {
                return new PnPlannerResult(PnPlannerResultType.Successful);
            }

            // The sync domain's participants come first, in their order, then interfaces that only
            // own frames. WriteTopology relies on this order, so it must be fixed before any
            // section is written.
            List<Interface> participants = m_SyncDomainBusinessLogic.AllParticipants.ToList();
            foreach (Interface participant in frames.AllPnFrames.Keys.Where(i => !participants.Contains(i)))
            {
                participants.Add(participant);
            }

            foreach (Interface participant in participants)
            {
                // The indexer overwrites an existing name instead of throwing. If two interfaces
                // share a switch name, the later one wins.
                fullNamesToPclInterfaceMatching[PnPlannerHelper.GetSwitchName(participant)] = participant;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                // UTF8Encoding(false) keeps a byte order mark out of the bytes.
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    // The sections are written in this order: Globals, Switches, Topology,
                    // Messages.
                    writer.WriteStartElement(C.m_XmlHeaderText);
                    WriteGlobals(writer);
                    WriteSwitches(writer, participants);
                    WriteTopology(writer, participants);
                    WriteMessages(writer, frames, participants);
                    writer.WriteEndElement();
                }

                // Read only after the writer is disposed, because disposing flushes its buffered
                // output into the stream.
                inputData = stream.ToArray();
            }

            return new PnPlannerResult(PnPlannerResultType.Successful);
        }

        private void WriteGlobals(XmlWriter writer)
        {
            SyncDomain syncDomain = m_SyncDomainBusinessLogic.SyncDomain;
            writer.WriteStartElement(C.m_XmlGlobalsCaption);
            Write(writer, C.m_XmlSendClockFactor, m_SyncDomainBusinessLogic.SendClockFactor);
            writer.WriteAttributeString(C.m_XmlMinInterLsduGapCaption, syncDomain.AttributeAccess.GetAnyAttribute(AttributeNames.PN_PNPLANNER_MIN_INTER_LSDU_GAP, new AttributeAccessCode(), C.AttributeValues.PnPnPlannerMinInterLsduGap));
            writer.WriteAttributeString(C.m_XmlByteLengthFactorCaption, syncDomain.AttributeAccess.GetAnyAttribute(AttributeNames.PN_PNPLANNER_BYTE_LENGTH_FACTOR, new AttributeAccessCode(), C.AttributeValues.PnPnPlannerByteLengthFactor));
            writer.WriteAttributeString(C.m_XmlAdditionalLinkDelayCaption, syncDomain.AttributeAccess.GetAnyAttribute(AttributeNames.PN_PNPLANNER_ADDITIONAL_LINK_DELAY, new AttributeAccessCode(), C.AttributeValues.PnPnPlannerAdditionalLinkDelay));
            // Startup mode is Advanced or Legacy. Fast forwarding and fragmentation are written as
            // true or false text.
            writer.WriteAttributeString(C.m_XmlIrtStartupModeCaption, m_SyncDomainBusinessLogic.IsAdvancedStartupModeActive ? C.m_XmlAdvancedText : C.m_XmlLegacyText);
            writer.WriteAttributeString(C.m_XmlFastForwardingCaption, m_SyncDomainBusinessLogic.IsFFWActive ? C.m_XmlTrueText : C.m_XmlFalseText);
            writer.WriteAttributeString(C.m_XmlSyncDomFragActive, m_SyncDomainBusinessLogic.IsFragmentationActive ? C.m_XmlTrueText : C.m_XmlFalseText);
            writer.WriteEndElement();
        }

        private static void WriteSwitches(XmlWriter writer, List<Interface> participants)
        {
            writer.WriteStartElement(C.m_XmlSwitchesCaption);
            foreach (Interface participant in participants)
            {
                writer.WriteStartElement(C.m_XmlSwitchCaption);
                writer.WriteAttributeString(C.m_XmlNameCaption, PnPlannerHelper.GetSwitchName(participant));
                // True only for interfaces that have a PnIOC.
                writer.WriteAttributeString(C.m_XmlIOControllerCaption, participant.PnIOC != null ? C.m_XmlTrueText : C.m_XmlFalseText);
                Interface controller = NavigationUtilities.GetControllerInterfaceOfDeviceInterface(participant);
                // AssignedController is left out when no controller interface is found.
                if (controller != null)
                {
                    writer.WriteAttributeString(C.m_XmlAssignedControllerCaption, PnPlannerHelper.GetSwitchName(controller));
                }

                // The class 1 list is written as the class 1 and 2 attribute; class 3 has its own.
                // Each list is space-separated.
                writer.WriteAttributeString(C.m_XmlSupportedSendClockFactors12, Join(PnAttributeUtility.GetSupportedSendClockFactorList(participant, PnIoFrameClass.Class1Frame)));
                writer.WriteAttributeString(C.m_XmlSupportedSendClockFactors3, Join(PnAttributeUtility.GetSupportedSendClockFactorList(participant, PnIoFrameClass.Class3Frame)));
                foreach (Port port in participant.GetPorts())
                {
                    writer.WriteStartElement(C.m_XmlPortCaption);
                    Write(writer, C.m_XmlNumberCaption, PortNumber(port));
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        private static void WriteTopology(XmlWriter writer, List<Interface> participants)
        {
            writer.WriteStartElement(C.m_XmlTopologyCaption);
            writer.WriteStartElement(C.m_XmlLinksCaption);
            foreach (Interface participant in participants)
            {
                foreach (Port port in participant.GetPorts())
                {
                    foreach (Port partner in port.GetPartnerPorts())
                    {
                        // Each interconnection once, from the interface listed first.
                        Interface partnerInterface = partner.GetInterfaceOfPort();
                        // A partner missing from the participants has index -1 and is skipped, so
                        // links leaving the sync domain are not written. Ports linked on the same
                        // interface are skipped as well.
                        if (participants.IndexOf(partnerInterface) <= participants.IndexOf(participant))
                        {
                            continue;
                        }

                        writer.WriteStartElement(C.m_XmlLinkCaption);
                        writer.WriteAttributeString(C.m_XmlFromSwitchCaption, PnPlannerHelper.GetSwitchName(participant));
                        Write(writer, C.m_XmlFromPortCaption, PortNumber(port));
                        writer.WriteAttributeString(C.m_XmlToSwitchCaption, PnPlannerHelper.GetSwitchName(partnerInterface));
                        Write(writer, C.m_XmlToPortCaption, PortNumber(partner));
                        writer.WriteEndElement();
                    }
                }
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private void WriteMessages(XmlWriter writer, InterfaceFrameDataList frames, List<Interface> participants)
        {
            // Built once and shared by the sender and receiver lookups of every frame.
            Dictionary<int, int> coreIdMap = PnPlannerHelper.BuildInterfaceAndIODeviceMapping(participants);
            writer.WriteStartElement(C.m_XmlMessagesCaption);
            // Interfaces whose frame list is null are skipped. The owning interface is passed on
            // to the sender and receiver lookups.
            foreach (KeyValuePair<Interface, List<IPnFrameData>> controllerFrames in frames.AllPnFrames.Where(pair => pair.Value != null))
            {
                foreach (IPnFrameData frame in controllerFrames.Value)
                {
                    Interface sender = PnPlannerHelper.GetSenderOfFrame(frame, m_SyncDomainBusinessLogic, controllerFrames.Key, coreIdMap);
                    writer.WriteStartElement(C.m_XmlMessageCaption);
                    Write(writer, C.m_XmlMsgIdCaption, frame.FrameID);
                    Write(writer, C.m_XmlRedundantMsgIdCaption, frame.RedundantFrameID);
                    // A sender without a switch name gets an empty Sender attribute.
                    writer.WriteAttributeString(C.m_XmlSenderCaption, PnPlannerHelper.GetSwitchName(sender) ?? string.Empty);
                    Write(writer, C.m_XmlStationNoCaption, frame.StationNumber);
                    Write(writer, C.m_XmlFrameClassCaption, frame.FrameClass);
                    Write(writer, C.m_XmlFrameType, frame.FrameType);
                    Write(writer, C.m_XmlFrameDirection, frame.FrameDirection);
                    Write(writer, C.m_XmlLengthCaption, frame.DataLength);
                    Write(writer, C.m_XmlUpdateTimeModeCaption, frame.UpdateTimeMode);
                    Write(writer, C.m_XmlReductionCaption, frame.DeviceLocalReductionRatio);
                    // Both lists are merged, duplicates dropped and sorted ascending. Example: 1 2
                    // 4 and 4 8 give "1 2 4 8".
                    writer.WriteAttributeString(C.m_XmlReductionsCaption, Join(frame.SuppRRPow.Concat(frame.SuppRRNonPow).Distinct().OrderBy(rr => rr)));
                    Write(writer, C.m_XmlSendClockFactor, frame.SendClockFactor);
                    Write(writer, C.m_XmlFixedPhaseNumberCaption, frame.FixedPhaseNumber);
                    Write(writer, C.m_XmlWatchdogFactorCaption, frame.WatchdogFactor);
                    Write(writer, C.m_XmlMinFrameInterval, frame.MinFrameIntervall);
                    // Each receiving interface gets its own Receiver element carrying its switch
                    // name.
                    foreach (Interface receiver in PnPlannerHelper.GetReceiversOfFrame(frame, m_SyncDomainBusinessLogic, controllerFrames.Key, coreIdMap))
                    {
                        writer.WriteStartElement(C.m_XmlReceiverCaption);
                        writer.WriteAttributeString(C.m_XmlNameCaption, PnPlannerHelper.GetSwitchName(receiver));
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// A port's number in the planner's files, counted from 0.
        /// </summary>
        private static int PortNumber(Port port)
        {
            // Port 1 is written as 0 and port 2 as 1. The attribute read is given 1 as its
            // default.
            return port.AttributeAccess.GetAnyAttribute(AttributeNames.PnPortNumber, new AttributeAccessCode(), 1) - 1;
        }

        private static void Write(XmlWriter writer, string name, long value)
        {
            // Invariant culture keeps the digits the same on every machine culture.
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        private static string Join(IEnumerable<long> values)
        {
            // An empty sequence gives an empty string.
            return string.Join(" ", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }
    }
}

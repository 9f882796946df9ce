/*
 * Builds the cyclic frames an IO controller interface exchanges with its IO devices.
 * MethodPrepareForPnPlannerScf walks the IO system's devices in station-number order and sums the
 * input and output lengths of each device's submodules, including those inside modules. It then
 * asks AddFrame for an input frame and an output frame, each with the next message id. AddFrame
 * picks the RT class, stores it on the device, fills a PnFrameData and records its wire length by
 * message id. PnFrameDataList and FrameLengthColl stay empty until the first call, and each call
 * replaces them.
 */
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using FrameDirectionEnumProperty = PnConfigLib.Gsd.Interpreter.Common.FrameDirectionEnumProperty;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;

namespace PnConfigLib.HWCNBL.PnFrameGeneration
{
    /// <summary>
    /// The cyclic frames of an IO controller interface that the planner schedules: for each IO
    /// device of its IO system an input frame (device to controller) and an output frame
    /// (controller to device), with the data lengths of the device's submodules.
    /// </summary>
    internal class FrameGeneration
    {
        /// <summary>
        /// Used when the controller has no PnIoSendClockFactor attribute or when its value is zero
        /// or negative.
        /// </summary>
        private const int s_DefaultSendClockFactor = 32;

        /// <summary>
        /// Read on every call, for its send clock factor and for the IO system whose participants
        /// get frames.
        /// </summary>
        private readonly Interface m_ControllerInterface;

        public FrameGeneration(Interface controllerInterface)
        {
            m_ControllerInterface = controllerInterface;
        }

        public List<IPnFrameData> PnFrameDataList { get; private set; } = new List<IPnFrameData>();

        /// <summary>
        /// The length of each frame on the wire, by the frame's id.
        /// </summary>
        public Dictionary<long, long> FrameLengthColl { get; private set; } = new Dictionary<long, long>();

        /// <summary>
        /// Builds the frames anew; each gets a message id of its own, which the planner answers
        /// with the frame id it gives.
        /// </summary>
        public void MethodPrepareForPnPlannerScf(bool isCompile)
        {
            // New collections, not cleared ones, so a repeated call drops the earlier frames,
            // while callers holding the old lists still see the earlier run.
            PnFrameDataList = new List<IPnFrameData>();
            FrameLengthColl = new Dictionary<long, long>();
            long sendClockFactor = m_ControllerInterface.AttributeAccess.GetAnyAttribute<long>("PnIoSendClockFactor", new AttributeAccessCode(), s_DefaultSendClockFactor);
            if (sendClockFactor <= 0)
            {
                sendClockFactor = s_DefaultSendClockFactor;
            }

            // Ids run on across all devices, two per device, with the input frame first: the third
            // device handled gets 5 (input) and 6 (output). Skipped devices use no ids.
            long messageId = 1;
            // A missing controller or IO system gives no frames, and a device without a station
            // number sorts as 0. OrderBy is stable, so equal station numbers keep the participant
            // order.
            IEnumerable<PnIod> devices = (m_ControllerInterface.PnIOC?.IOSystem?.GetParticipants() ?? new List<PnIod>())
                .OrderBy(pnIod => pnIod.AttributeAccess.GetAnyAttribute("PnStationNumber", new AttributeAccessCode(), 0));
            foreach (PnIod pnIod in devices)
            {
                // Only devices hanging under an interface get frames, because their submodules and
                // supported classes are read from that interface.
                if (!(pnIod.ParentObject is Interface deviceInterface))
                {
                    continue;
                }

                // Materialised once, so the recursive walk is not repeated for each of the five
                // counts below.
                List<PclObject> submodules = Submodules(deviceInterface.GetDevice()).ToList();
                int inputs = submodules.Sum(submodule => Length(submodule, "InAddressRange"));
                int outputs = submodules.Sum(submodule => Length(submodule, "OutAddressRange"));
                int inputSubmodules = submodules.Count(submodule => Length(submodule, "InAddressRange") > 0);
                int outputSubmodules = submodules.Count(submodule => Length(submodule, "OutAddressRange") > 0);
                // A submodule with both input and output data counts in both inputSubmodules and
                // outputSubmodules. Example: A has 4 input bytes, B has 2 output bytes and C has
                // none, giving an input frame of 4+1+1+1=7 and an output frame of 2+1+1+1=5.
                int dataSubmodules = submodules.Count(submodule => Length(submodule, "InAddressRange") == 0 && Length(submodule, "OutAddressRange") == 0);

                // Each submodule's data with its provider status byte; the consumer status bytes
                // of the other direction's submodules travel with it. Submodules without data
                // send their status in the input frame.
                AddFrame(deviceInterface, pnIod, FrameDirectionEnumProperty.RxFrame, inputs + inputSubmodules + dataSubmodules + outputSubmodules, sendClockFactor, messageId++);
                // The post-increments give the input frame the current id and the output frame the
                // next one.
                AddFrame(deviceInterface, pnIod, FrameDirectionEnumProperty.TxFrame, outputs + outputSubmodules + inputSubmodules + dataSubmodules, sendClockFactor, messageId++);
            }
        }

        private void AddFrame(Interface deviceInterface, PnIod pnIod, byte direction, int dataLength, long sendClockFactor, long messageId)
        {
            // A synchronized device exchanges RT class 3 frames, or class 2 where its interface
            // supports that and not class 3; its IO connector keeps the class.
            PnIoFrameClass frameClass = PnIoFrameClass.Class1Frame;
            // Unsynchronized devices stay at class 1 whatever their interface supports.
            if (deviceInterface.GetAdjustedSyncRole() != PnIrtSyncRole.NotSynchronized)
            {
                List<int> supported = (deviceInterface.AttributeAccess.GetAnyAttribute<Enumerated>("PnIoSuppFrameClass", new AttributeAccessCode(), null)?.List ?? new List<object>())
                    .Select(rtClass => System.Convert.ToInt32(rtClass, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                // A missing PnIoSuppFrameClass attribute gives an empty list and so class 3.
                // Supported {2} gives class 2, and {2,3} gives class 3.
                frameClass = supported.Contains(2) && !supported.Contains(3) ? PnIoFrameClass.Class2Frame : PnIoFrameClass.Class3Frame;
            }

            // Both frames of a device compute the same class, so the second write stores the same
            // value again.
            pnIod.AttributeAccess.AddAnyAttribute(Constants.AttributeNames.PN_IO_FRAME_CLASS, (long)frameClass);
            // The device's hash code is the core id, so the input and output frames of one device
            // share it.
            var frame = new PnFrameData(pnIod.GetHashCode())
            {
                FrameID = messageId,
                StationNumber = pnIod.AttributeAccess.GetAnyAttribute("PnStationNumber", new AttributeAccessCode(), 0),
                FrameClass = (long)frameClass,
                FrameDirection = direction,
                DataLength = dataLength,
                SendClockFactor = sendClockFactor,
                DeviceLocalReductionRatio = 1,
                ControllerLocalReductionRatio = 1,
                WatchdogFactor = 3,
                DataHoldFactor = 3,
                NumberOfARs = 1
            };
            foreach (long ratio in Ratios(deviceInterface, "PnIoSuppRR12Pow2"))
            {
                frame.SuppRRPow.Add(ratio);
            }

            foreach (long ratio in Ratios(deviceInterface, "PnIoSuppRR12NonPow2"))
            {
                frame.SuppRRNonPow.Add(ratio);
            }

            // A device that lists no ratios is treated as supporting ratio 1 only.
            if (frame.SuppRRPow.Count == 0 && frame.SuppRRNonPow.Count == 0)
            {
                frame.SuppRRPow.Add(1);
            }

            // Both ratio lists merged, without duplicates, in ascending order: power-of-two
            // {1,2,4} and others {3,4} give {1,2,3,4}.
            frame.SetPossibleReductionRatios(frame.SuppRRPow.Concat(frame.SuppRRNonPow).Distinct().OrderBy(ratio => ratio));
            PnFrameDataList.Add(frame);
            // Always measured with the long preamble. A DataLength of 7 is padded to 40, giving
            // 8+18+2+40+4+4 = 76.
            FrameLengthColl[frame.FrameID] = frame.GetTotalFrameLength(false);
        }

        private static IEnumerable<long> Ratios(Interface deviceInterface, string attributeName)
        {
            Enumerated ratios = deviceInterface.AttributeAccess.GetAnyAttribute<Enumerated>(attributeName, new AttributeAccessCode(), null);
            // A missing attribute yields no ratios. Entries are converted with the invariant
            // culture, so the result does not depend on the machine's locale.
            return ratios?.List.Select(ratio => System.Convert.ToInt64(ratio, System.Globalization.CultureInfo.InvariantCulture)) ?? Enumerable.Empty<long>();
        }

        private static IEnumerable<PclObject> Submodules(PclObject pclObject)
        {
            // A null object yields nothing. Submodules are yielded directly, modules are searched
            // recursively at any depth, and other element kinds are ignored.
            foreach (PclObject element in pclObject?.GetElements() ?? new List<PclObject>())
            {
                if (element is Submodule)
                {
                    yield return element;
                }
                else if (element is Module)
                {
                    foreach (PclObject submodule in Submodules(element))
                    {
                        yield return submodule;
                    }
                }
            }
        }

        private static int Length(PclObject submodule, string attributeName)
        {
            // A submodule without the attribute counts as having no data in that direction.
            return submodule.AttributeAccess.GetAnyAttribute(attributeName, new AttributeAccessCode(), 0);
        }
    }

    /// <summary>
    /// A cyclic frame between an IO controller and one IO device.
    /// </summary>
    internal class PnFrameData : IPnFrameData
    {
        /// <summary>
        /// A frame owned by one core. The protected constructor below lets derived frames carry
        /// several core ids.
        /// </summary>
        public PnFrameData(int coreId) : this(new List<int> { coreId })
        {
        }

        protected PnFrameData(IList<int> coreIds)
        {
            CoreIds = coreIds;
        }

        /// <summary>
        /// The frame's length on the wire: preamble (one byte when the short preamble is used for
        /// an RTC3 frame, else eight), Ethernet header with VLAN tag (18), frame id (2), the data
        /// (at least 40 bytes), the APDU status (4) and the frame check sequence (4).
        /// </summary>
        public long GetTotalFrameLength(bool useShortPreambleForRTC3)
        {
            // Example: class 3 with the short preamble and 100 data bytes gives 1+18+2+100+4+4 =
            // 129.
            long preamble = useShortPreambleForRTC3 && FrameClass == 3 ? 1 : 8;
            return preamble + 18 + 2 + System.Math.Max(DataLength, 40) + 4 + 4;
        }

        public IList<int> CoreIds { get; }
        /// <summary>
        /// 0 when the frame has no core ids.
        /// </summary>
        public int CoreId => CoreIds.Count > 0 ? CoreIds[0] : 0;
        public string Version { get; set; }
        public long FrameID { get; set; }
        public long RedundantFrameID { get; set; }
        public int StationNumber { get; set; }
        public long FrameType { get; set; }
        public byte FrameDirection { get; set; }
        public long FrameClass { get; set; }
        public long DataLength { get; set; }
        public long SharedDataLength { get; set; }
        public long DeviceLocalReductionRatio { get; set; }
        public int ReductionGranularity { get; set; }
        public long SendClockFactor { get; set; }
        public long ControllerLocalReductionRatio { get; set; }
        public long DeviceLocalPhase { get; set; }
        public long ControllerLocalPhase { get; set; }
        public long MinFrameIntervall { get; set; }
        public uint NumberOfARs { get; set; }
        public long Sequence { get; set; }
        public bool HasNotAssignedSubmodule { get; set; }
        public IList<long> SuppRRPow { get; } = new List<long>();
        public IList<long> SuppRRNonPow { get; } = new List<long>();
        public IList<long> SuppSendClockFactors { get; } = new List<long>();
        public byte UpdateTimeMode { get; set; }
        public byte IoSyncRole { get; set; }
        public bool HasUsingData { get; set; }
        public int FrameMultiplier { get; set; } = 1;
        public long DataHoldFactor { get; set; }
        public long WatchdogFactor { get; set; }
        public long FixedPhaseNumber { get; set; }
        public int ProxyNumber { get; set; }
        public int MinAutomaticUnsyncUpdateTime { get; set; }
        public int GroupNo { get; set; }
        public int IOCRReferenceNo { get; set; }
        public int SlotNumber { get; set; }
        public int SubSlotNumber { get; set; }
        public IList<long> PossibleReductionRatios { get; } = new List<long>();

        public void SetPossibleReductionRatios(IEnumerable<long> list)
        {
            // Copied first, so a sequence built on PossibleReductionRatios itself is read in full
            // before Clear empties it.
            List<long> ratios = list.ToList();
            PossibleReductionRatios.Clear();
            foreach (long ratio in ratios)
            {
                PossibleReductionRatios.Add(ratio);
            }
        }

        public bool FrameIdSet { get; set; }
    }
}

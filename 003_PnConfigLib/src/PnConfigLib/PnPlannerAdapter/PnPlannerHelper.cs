using System.Collections.Generic;
using System.Linq;
using PnConfigLib.BusinessLogic.PnPlannerAdapter.DataClasses;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// The planner run's settings of a sync domain, and what the planner input and output need to
    /// know about its frames: who sends and receives them, the names of the interfaces, the IRT
    /// top island and the DFP frames.
    /// </summary>
    internal class PnPlannerHelper
    {
        /// <summary>
        /// The earliest frame send offset, in ns.
        /// </summary>
        public uint StartTime;

        /// <summary>
        /// The preamble length of the frames, in bytes.
        /// </summary>
        public uint FramePreamble;

        /// <summary>
        /// The IRT startup mode (Legacy or Advanced).
        /// </summary>
        public string StartupMode;

        public bool FastForwarding;

        public bool RedundancyExists;

        private readonly SyncDomainBusinessLogic m_SyncDomainBusinessLogic;

        public PnPlannerHelper(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            m_SyncDomainBusinessLogic = syncDomainBusinessLogic;
        }

        /// <summary>
        /// The name an interface has in the planner's input and output: its submodule name with
        /// container and station, as the sync domain looks its results up.
        /// </summary>
        public static string GetSwitchName(Interface pnInterface)
        {
            return pnInterface == null ? null : AttributeUtilities.GetSubmoduleNameWithContainerAndStation(pnInterface);
        }

        /// <summary>
        /// Maps the core id of each IO device of the participants (the hash code of its IO device
        /// role, as the frames hold it) to the hash code of its interface.
        /// </summary>
        public static Dictionary<int, int> BuildInterfaceAndIODeviceMapping(List<Interface> participants)
        {
            Dictionary<int, int> map = new Dictionary<int, int>();
            foreach (Interface participant in participants.Where(p => p.PnIOD != null))
            {
                map[participant.PnIOD.GetHashCode()] = participant.GetHashCode();
            }

            return map;
        }

        /// <summary>
        /// The sender of a frame: the controller for an output frame, else the IO device of the
        /// frame's first core id.
        /// </summary>
        public static Interface GetSenderOfFrame(IPnFrameData frame, SyncDomainBusinessLogic syncDomainBusinessLogic, Interface controllerInterface, Dictionary<int, int> netPathToCleanCoreIdMap)
        {
            if (frame.FrameDirection == FrameDirectionEnumProperty.TxFrame)
            {
                return controllerInterface;
            }

            return frame.CoreIds.Select(coreId => FindInterface(coreId, syncDomainBusinessLogic, netPathToCleanCoreIdMap)).FirstOrDefault(i => i != null);
        }

        /// <summary>
        /// The receivers of a frame: the controller for an input frame, else the IO devices of the
        /// frame's core ids.
        /// </summary>
        public static List<Interface> GetReceiversOfFrame(IPnFrameData frame, SyncDomainBusinessLogic syncDomainBusinessLogic, Interface controllerInterface, Dictionary<int, int> netPathToCleanCoreIdMap)
        {
            if (frame.FrameDirection == FrameDirectionEnumProperty.RxFrame)
            {
                return new List<Interface> { controllerInterface };
            }

            return frame.CoreIds.Select(coreId => FindInterface(coreId, syncDomainBusinessLogic, netPathToCleanCoreIdMap)).Where(i => i != null).Distinct().ToList();
        }

        private static Interface FindInterface(int coreId, SyncDomainBusinessLogic syncDomainBusinessLogic, Dictionary<int, int> netPathToCleanCoreIdMap)
        {
            int interfaceHash;
            if (!netPathToCleanCoreIdMap.TryGetValue(coreId, out interfaceHash))
            {
                return null;
            }

            return syncDomainBusinessLogic.AllParticipants.FirstOrDefault(p => p.GetHashCode() == interfaceHash);
        }

        /// <summary>
        /// The frames the planner plans: the controllers' frames and, where IRT (class 3) frames
        /// are sent, every interface that sends or receives one, with its own frames or none. The
        /// interfaces of the IRT frames must form one island of connected ports.
        /// </summary>
        public PnPlannerResult CreateTopIsland(out InterfaceFrameDataList createdFrames, InterfaceFrameDataList frames)
        {
            Dictionary<Interface, List<IPnFrameData>> allFrames = new Dictionary<Interface, List<IPnFrameData>>(frames.AllPnFrames);
            createdFrames = new InterfaceFrameDataList(allFrames);

            Dictionary<int, int> coreIdMap = BuildInterfaceAndIODeviceMapping(m_SyncDomainBusinessLogic.AllParticipants.ToList());
            HashSet<Interface> irtInterfaces = new HashSet<Interface>();
            foreach (KeyValuePair<Interface, List<IPnFrameData>> controllerFrames in frames.AllPnFrames)
            {
                foreach (IPnFrameData frame in controllerFrames.Value.Where(f => f.FrameClass == (long)PnIoFrameClass.Class3Frame))
                {
                    irtInterfaces.Add(controllerFrames.Key);
                    irtInterfaces.UnionWith(GetReceiversOfFrame(frame, m_SyncDomainBusinessLogic, controllerFrames.Key, coreIdMap));
                    Interface sender = GetSenderOfFrame(frame, m_SyncDomainBusinessLogic, controllerFrames.Key, coreIdMap);
                    if (sender != null)
                    {
                        irtInterfaces.Add(sender);
                    }
                }
            }

            foreach (Interface irtInterface in irtInterfaces.Where(i => !allFrames.ContainsKey(i)))
            {
                allFrames.Add(irtInterface, new List<IPnFrameData>());
            }

            if (irtInterfaces.Count == 0)
            {
                return new PnPlannerResult(PnPlannerResultType.Successful);
            }

            // The island of the first IRT interface: every interface its ports reach.
            HashSet<Interface> island = new HashSet<Interface>();
            Stack<Interface> open = new Stack<Interface>();
            open.Push(irtInterfaces.First());
            while (open.Count > 0)
            {
                Interface next = open.Pop();
                if (island.Add(next))
                {
                    NavigationUtilities.GetConnectedInterfaces(next).ForEach(open.Push);
                }
            }

            return irtInterfaces.IsSubsetOf(island)
                ? new PnPlannerResult(PnPlannerResultType.Successful)
                : new PnPlannerResult(PnPlannerResultType.MoreThanOneIsland, ConsistencyConstants.PnPlannerMultipleIslands, m_SyncDomainBusinessLogic.DomainName);
        }

        /// <summary>
        /// Fills a DFP frame the planner made with what its subframes' original frames share
        /// (direction, timing and watchdog), and gives those original frames, which it replaces.
        /// </summary>
        public List<IPnFrameData> FillDfPFrame(PnDfpFrameData dfpFrame, Dictionary<long, IPnFrameData> frameDataOfOutputFrames)
        {
            List<IPnFrameData> originalFrames = dfpFrame.Subframes.Values
                .Select(subframe => frameDataOfOutputFrames[((PnSubframeData)subframe).OriginalFrameId])
                .Distinct()
                .ToList();
            IPnFrameData first = originalFrames.FirstOrDefault();
            if (first == null)
            {
                return originalFrames;
            }

            dfpFrame.FrameDirection = first.FrameDirection;
            dfpFrame.FrameType = first.FrameType;
            dfpFrame.SendClockFactor = first.SendClockFactor;
            dfpFrame.DeviceLocalReductionRatio = first.DeviceLocalReductionRatio;
            dfpFrame.ControllerLocalPhase = first.ControllerLocalPhase;
            dfpFrame.WatchdogFactor = first.WatchdogFactor;
            dfpFrame.DataHoldFactor = first.DataHoldFactor;
            dfpFrame.DistributedWdFactor = (uint)first.WatchdogFactor;
            dfpFrame.IoSyncRole = first.IoSyncRole;
            dfpFrame.UpdateTimeMode = first.UpdateTimeMode;
            dfpFrame.RedundantFrameID = first.RedundantFrameID;
            dfpFrame.DfpRedundantPathLayout = first.RedundantFrameID != 0;
            dfpFrame.NumberOfARs = (uint)originalFrames.Sum(f => f.NumberOfARs);
            return originalFrames;
        }

        /// <summary>
        /// The longest frame on the wire among the real-time (class 1 and 2) frames, in bytes.
        /// </summary>
        public int GetMaxRTC12FrameLength(InterfaceFrameDataList frames)
        {
            return (int)frames.AllPnFrames.Values
                .SelectMany(list => list)
                .Where(frame => frame.FrameClass != (long)PnIoFrameClass.Class3Frame)
                .Select(frame => frame.GetTotalFrameLength(false))
                .DefaultIfEmpty(0)
                .Max();
        }
    }
}

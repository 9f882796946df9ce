using System.Collections.Generic;
using System.Linq;
using System.Text;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Utilities.Enums;
using PnConfigLib.BusinessLogic.PnPlannerAdapter.DataClasses;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// The queries that need the sync domain's planning.
    /// </summary>
    internal static partial class Utility
    {
        private const int s_PllWindowNs = 1000;
        private const int s_SyncSendFactor = 960;
        private const int s_PtcpTimeoutFactor = 6;
        private const int s_PtcpTakeoverTimeoutFactor = 3;
        private const int s_PtcpMasterStartupTime = 60;

        /// <summary>
        /// The PDSyncData record (block 0x0203, version 1.2) of an interface in a sync domain:
        /// padding, the domain's UUID, the reserved interval begin and end, the PLL window, the
        /// sync send factor, the send clock factor, the PTCP timeout, takeover timeout and master
        /// startup time, the sync properties (the role in bits 0-1), the two master priorities,
        /// the length and the domain's name, padded to 32 bits. Null outside a planned domain or
        /// for an unsynchronized interface.
        /// </summary>
        internal static byte[] GetPdSyncData(SyncDomain syncDomain, PnInterfaceType interfaceType, Interface interfaceSubmodule)
        {
            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain?.SyncDomainBusinessLogic;
            PclObject connector = interfaceSubmodule?.GetIOConnector();
            PnIrtSyncRole syncRole = connector == null ? PnIrtSyncRole.NotSynchronized : PnAttributeUtility.GetAdjustedSyncRole(connector);
            if (syncDomainBusinessLogic == null || syncRole == PnIrtSyncRole.NotSynchronized)
            {
                return null;
            }

            PnNameOfStationConverter.EncodePnNameOfStation(syncDomainBusinessLogic.DomainName, null, null, out string name);
            byte[] nameBytes = Encoding.ASCII.GetBytes(name ?? string.Empty);
            bool isMaster = syncRole == PnIrtSyncRole.PrimarySyncMaster || syncRole == PnIrtSyncRole.SecondarySyncMaster || syncRole == PnIrtSyncRole.SyncMaster;
            var body = new byte[47];
            BufferManager.WriteBuffer(body, 2, syncDomainBusinessLogic.GetSyncDomainUuid(), 16);
            BufferManager.Write32(body, 26, s_PllWindowNs);
            BufferManager.Write32(body, 30, s_SyncSendFactor);
            BufferManager.Write16(body, 34, syncDomainBusinessLogic.SendClockFactor);
            BufferManager.Write16(body, 36, s_PtcpTimeoutFactor);
            BufferManager.Write16(body, 38, s_PtcpTakeoverTimeoutFactor);
            BufferManager.Write16(body, 40, s_PtcpMasterStartupTime);
            BufferManager.Write16(body, 42, isMaster ? 2 : 1);
            BufferManager.Write8(body, 44, syncRole == PnIrtSyncRole.PrimarySyncMaster || syncRole == PnIrtSyncRole.SyncMaster ? 1 : isMaster ? 2 : 0);
            BufferManager.Write8(body, 46, nameBytes.Length);

            var block = new ParameterBlockStruct(0x0203, body.Length, 0x0102);
            block.AddSubblock(nameBytes);
            block.AddSubblock(new byte[BufferManager.Alignment(6 + body.Length + nameBytes.Length, 4)]);
            byte[] record = block.ToByteArray;
            BufferManager.WriteBuffer(record, 6, body, body.Length);
            return record;
        }

        /// <summary>
        /// The subframe of a DFP frame that carries the interface's data (the one of its station).
        /// </summary>
        internal static IPnSubframeData GetSubframeOfInterface(Interface interfaceSubmodule, IPnDfpFrameData dfpFrameData)
        {
            int stationNumber = interfaceSubmodule.PnIOD?.AttributeAccess.GetAnyAttribute("PnStationNumber", new AttributeAccessCode(), -1) ?? -1;
            return dfpFrameData.Subframes.Values.OfType<PnSubframeData>().FirstOrDefault(subframe => subframe.StationNumber == stationNumber);
        }

        /// <summary>
        /// The bandwidth (ns a cycle) cyclic IO may take: the sync domain's share of the send
        /// clock by its bandwidth level.
        /// </summary>
        internal static long GetMaxIoCyclicBandwidth(int sendClockFactor, SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            var bandwidthUse = (PnBandwidthUse)syncDomainBusinessLogic.SyncDomain.AttributeAccess.GetAnyAttribute<byte>(Constants.AttributeNames.PN_IRT_BANDWIDTH_LEVEL, new AttributeAccessCode(), (byte)PnBandwidthUse.Maximum50cyclicIOdataBalancedproportion);
            var percent = new Dictionary<PnBandwidthUse, long>
            {
                { PnBandwidthUse.Maximum25cyclicIOdataFocusonnonecyclicdata, 25 },
                { PnBandwidthUse.Maximum375cyclicdataFocusonnonecyclicdata, 375 },
                { PnBandwidthUse.Maximum50cyclicIOdataBalancedproportion, 50 },
                { PnBandwidthUse.Maximum90cyclicdataFocusoncyclicdata, 90 },
                { PnBandwidthUse.Always90cyclicdataFocusoncyclicdata, 90 }
            };
            long share = percent.TryGetValue(bandwidthUse, out long value) ? value : 50;
            long sendClockNs = sendClockFactor * 3125L / 100;
            return bandwidthUse == PnBandwidthUse.Maximum375cyclicdataFocusonnonecyclicdata ? sendClockNs * share / 1000 : sendClockNs * share / 100;
        }
    }

    internal static partial class NavigationUtilities
    {
        /// <summary>
        /// The frames the planner gave the IO device's interface.
        /// </summary>
        internal static List<IPnFrameData> GetPnFrameDataListOfIODevice(PnIod ioDevice)
        {
            Interface deviceInterface = ioDevice?.ParentObject as Interface;
            IList<IPnFrameData> frames = deviceInterface?.SyncDomain?.SyncDomainBusinessLogic?.GetFramesOfInterface(deviceInterface);
            return frames == null ? new List<IPnFrameData>() : frames.ToList();
        }
    }
}

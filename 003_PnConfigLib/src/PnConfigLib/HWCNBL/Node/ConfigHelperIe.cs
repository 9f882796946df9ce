using System.Collections.Generic;
using System.Text;
using PnConfigLib.HWCNBL.AdapterFramework.Utilities;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.NodeBL
{
    /// <summary>
    /// Builds the network parameter records of a node: the IP suite (record 0x1000, block
    /// 0x3000: address, subnet mask and router, 4 bytes each) and the name of station (record
    /// 0x1003, block 0xA201: the name's bytes). Each starts with a block header (type, length from
    /// the version on, version); without the controller's alignment flag a record is padded to a
    /// multiple of 4 bytes.
    /// </summary>
    internal class ConfigHelperIe
    {
        private readonly NodeIeBusinessLogic m_NodeBL;

        public ConfigHelperIe(NodeIeBusinessLogic nodeBL)
        {
            m_NodeBL = nodeBL;
        }

        /// <summary>
        /// The record with the given number; null where the node has none of that kind.
        /// </summary>
        internal byte[] GetNetworkParameters(bool isControllerAlignment, bool isDecentral, int blockVersion, int selectedDataset, bool isControllerSupportBv0X0100)
        {
            switch ((uint)selectedDataset)
            {
                case DataRecords.Indexes.IpV4Suite:
                    if (!m_NodeBL.IsIPConfiguredInProject)
                    {
                        return null;
                    }

                    var suite = new List<byte>(m_NodeBL.IPAddress.AsByteArray);
                    suite.AddRange(m_NodeBL.IPSubnetMask.AsByteArray);
                    suite.AddRange(m_NodeBL.IPDefaultRouterAddressUsed ? m_NodeBL.IPDefaultRouterAddress.AsByteArray : new byte[4]);
                    return Block(DataRecords.BlockTypes.IpV4Suite, blockVersion, suite, isControllerAlignment);
                case DataRecords.Indexes.NameOfStation:
                    string nameOfStation = m_NodeBL.GetPnNameOfStation();
                    if (m_NodeBL.IsPnPnNoSViaOtherPathActive || string.IsNullOrEmpty(nameOfStation))
                    {
                        return null;
                    }

                    return Block(DataRecords.BlockTypes.NameOfStation, blockVersion, new List<byte>(Encoding.ASCII.GetBytes(nameOfStation)), isControllerAlignment);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The name of station block: its identifier, the name's length and the name.
        /// </summary>
        internal void GetDeviceNameOfStationBlock(IMethodData methodData)
        {
            byte[] name = Encoding.ASCII.GetBytes(m_NodeBL.GetPnNameOfStation());
            var block = new List<byte> { EthernetBlockIdentifiers.DeviceNamesBlockId, (byte)name.Length };
            block.AddRange(name);
            methodData.Arguments[Constants.Methods.NodeGetDeviceNameOfStationBlock.DeviceNameOfStationBlockEntry] = block.ToArray();
            methodData.ReturnValue = true;
        }

        private static byte[] Block(int blockType, int blockVersion, List<byte> body, bool isControllerAlignment)
        {
            var block = new byte[6];
            BufferManager.Write16(block, 0, blockType);
            BufferManager.Write16(block, 2, 2 + body.Count);
            BufferManager.Write16(block, 4, blockVersion);
            body.InsertRange(0, block);
            if (!isControllerAlignment)
            {
                body.AddRange(new byte[BufferManager.Alignment(body.Count, 4)]);
            }

            return body.ToArray();
        }
    }
}

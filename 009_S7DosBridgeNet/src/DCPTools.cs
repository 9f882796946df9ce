using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace S7DosBridge.Net
{
    /// <summary>
    /// PROFINET DCP 工具（基于 S7DOS 接口）
    /// </summary>
    public static class DCPTools
    {
        private const string MSTCP = "MSTCP";
        private const string DEVICE_ID = "DeviceID";
        private const string PNIO = "PNIO";
        private const string SINAMICS_S200 = "SINAMICS S200";
        private const ushort OpModeOnline = 7;
        private const int MAX_DEVICE_COUNT = 100;

        /// <summary>
        /// Passed as the target handle argument to every s7ie_ and s7db_close call; the value -1 is
        /// handed to the driver as it stands.
        /// </summary>
        private static readonly nint Main = new IntPtr(-1);
        /// <summary>
        /// IdentifyRecord holds only bytes and byte arrays, so it marshals with no padding:
        /// 6+1+1+20+1+1+255+1+1+4+4+1+1 = 297 bytes per record.
        /// </summary>
        private static readonly int IdentifyStructSize = Marshal.SizeOf(typeof(IdentifyRecord));
        /// <summary>
        /// The receive buffer is a 2-byte record count followed by up to 100 records: 2 + 297 * 100
        /// = 29702 bytes. Devices past the 100th cannot be returned in one call.
        /// </summary>
        private static readonly int MAX_IDENTIFY_SIZE = 2 + IdentifyStructSize * MAX_DEVICE_COUNT;

        /// <summary>
        /// Scan network devices by filtering by name
        /// </summary>
        /// <param name="AccessPoint">Communication access name</param>
        /// <param name="Namefilter">Device name filtering criteria</param>
        /// <returns></returns>
        public static IList<IdentifyNode> ScanDevicesByName(string AccessPoint, string Namefilter = "")
        {
            // Building filter conditions
            var filters = new List<(byte BlockType, byte[] Value)>();
            // An empty or null name adds no filter, so the scan becomes an unfiltered broadcast
            // identify.
            if (!string.IsNullOrEmpty(Namefilter))
            {
                filters.Add((0x02, Encoding.ASCII.GetBytes(Namefilter)));
            }

            // The filter list is turned into a request packet by BuildFilterBlocks, which drops
            // filters with empty values and throws for values over 255 bytes.
            var result = InternalScanDevicesByName(AccessPoint, filters);
            return result;
        }

        public static IList<IdentifyNode> ScanDevicesByName_S200(string AccessPoint, string Namefilter = "")
        {
            // Building filter conditions
            var filters = new List<(byte BlockType, byte[] Value)>();
            // The type-of-station filter (block type 0x01) is always sent with the literal
            // "SINAMICS S200". A name filter (0x02) is added only when one is given.
            filters.Add((0x01, Encoding.ASCII.GetBytes(SINAMICS_S200)));   //Filter type SINAMICS S200 devices
            if (!string.IsNullOrEmpty(Namefilter))
            {
                filters.Add((0x02, Encoding.ASCII.GetBytes(Namefilter)));
            }

            var result = InternalScanDevicesByName(AccessPoint, filters);
            return result;
        }

        /// <summary>
        /// Internal method for scanning the general entry of DCP devices serves other interfaces
        /// </summary>
        /// <param name="AccessPoint">Access point</param>
        /// <param name="filters">Filter condition collection (block type, byte array)</param>
        /// <returns></returns>
        private static IList<IdentifyNode> InternalScanDevicesByName(string AccessPoint, List<(byte BlockType, byte[] Value)> filters)
        {
            List<IdentifyNode> list = new List<IdentifyNode>();

            // 1. 使用 IntPtr 替代 int 保存句柄（适配 64 位）
            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            // Open S7DOS connection
            if (!InitChannel(out hOp, logicalDevice)) return list;
            // Every operation sets the default control header (0,0,0) right after the channel
            // opens. If that fails, the handle must still be closed before returning.
            if (!SetDosIP(hOp))
            {
                CloseChannel(hOp);
                return list;
            }

            // 3. 构建构造封包
            byte[] sendObj = BuildFilterBlocks(filters);

            // 4. 申请缓冲区（第一个 WORD + 100 条记录）
            byte[] recvObj = new byte[MAX_IDENTIFY_SIZE];
            uint wLen;

            // Invoke Identify
            int iResult = Environment.Is64BitProcess
                ? NativeMethods64.s7ie_Identify(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen)
                : NativeMethods32.s7ie_Identify(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen);

            if (iResult != 0)
            {
                Debug.WriteLine($"s7ie_Identify Error. code:{iResult} {GetErrorMessage(iResult)}");
                CloseChannel(hOp);
                return list;
            }

            // 5. 解析结果
            ushort devCount = BitConverter.ToUInt16(recvObj, 0);

            // 这里我们将 byte[] 锁定在内存中，作为我们要解析的指针源
            GCHandle handleObj = GCHandle.Alloc(recvObj, GCHandleType.Pinned);
            try
            {
                nint pBase = handleObj.AddrOfPinnedObject();

                int currentOffset = 2;

                // devCount comes from the driver. The bounds check below stops parsing at the
                // buffer end, even if the count claims more records than 100.
                for (int i = 0; i < devCount; i++)
                {
                    // With 297-byte records starting at offset 2, the 100th record ends exactly at
                    // 29702, so a count up to 100 is read in full and anything past that is
                    // dropped.
                    if (currentOffset + IdentifyStructSize > recvObj.Length) break;

                    nint pIdentifyInfo = IntPtr.Add(pBase, currentOffset);
                    var info = Marshal.PtrToStructure<IdentifyRecord>(pIdentifyInfo);

                    // 筛选设备角色 (1 或 3)
                    if ((info.Role2 == 0x01) || (info.Role2 == 0x03))
                    {
                        IdentifyNode node = BuildIdentifyNode(info);

                        // Read IP options
                        #region **** S7DosBridge.Net::读取IP地址配置信息 ****

                        // i.e. send 6 00
                        ParamRequest sendObj1 = default;
                        sendObj1.Type = 6;
                        sendObj1.Subtype = 0;
                        sendObj1.MacAddress = info.MacAddress;
                        // Only bit 0 of the node-info byte is forwarded to the parameter request,
                        // as 0 or 1.
                        sendObj1.Option = (byte)((info.NodeInfo2 & 1) == 0 ? 0 : 1);
                        sendObj1.Reserved = 0;

                        int sndLen = Marshal.SizeOf<ParamRequest>();
                        // The request is built as a struct, then copied into a byte array, because
                        // s7ie_GetIeParam takes a byte[] rather than a pointer.
                        byte[] sendObj2 = new byte[sndLen];

                        nint pSend = Marshal.AllocHGlobal(sndLen);
                        try
                        {
                            Marshal.StructureToPtr(sendObj1, pSend, false);
                            Marshal.Copy(pSend, sendObj2, 0, sndLen);
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(pSend);
                        }

                        // The response buffer is sized to the full ParamResponse layout so that
                        // every length-prefixed block fits.
                        int sLen = Marshal.SizeOf<ParamResponse>();
                        byte[] recvObj2 = new byte[sLen];
                        uint wLen2;

                        // Invoke GetIeParam
                        int iResult2 = Environment.Is64BitProcess
                            ? NativeMethods64.s7ie_GetIeParam(hOp, Main, IntPtr.Zero, 0, sendObj2, (uint)sendObj2.Length, recvObj2, (uint)recvObj2.Length, out wLen2)
                            : NativeMethods32.s7ie_GetIeParam(hOp, Main, IntPtr.Zero, 0, sendObj2, (uint)sendObj2.Length, recvObj2, (uint)recvObj2.Length, out wLen2);

                        // A failed parameter read is logged only. The node is still added, and
                        // SubnetMask and DefaultRouter stay null.
                        if (iResult2 == 0)
                        {
                            NodeDetails info2 = GetRespToNetPara(recvObj2);
                            node.SubnetMask = info2.SubnetMask2();
                            node.DefaultRouter = info2.DefaultRouter2();
                        }
                        else
                        {
                            Debug.WriteLine($"s7ie_GetIeParam Error. code:{iResult2} {GetErrorMessage(iResult2)}");
                        }

                        #endregion

                        list.Add(node);
                    }

                    currentOffset += IdentifyStructSize;
                }
            }
            finally
            {
                handleObj.Free();
                // The channel is closed here, after the last GetIeParam call, because every record
                // in the loop reuses the same handle.
                CloseChannel(hOp);
            }

            return list;
        }

        /// <summary>
        /// 发现指定名称网络设备
        /// </summary>
        /// <param name="AccessPoint">访问接入点</param>
        /// <param name="DeviceName">设备名称</param>
        /// <returns></returns>
        public static IList<IdentifyNode> ScanDevicesOnlyByName(string AccessPoint, string DeviceName)
        {
            List<IdentifyNode> list = new List<IdentifyNode>();

            // 使用 IntPtr 替代 int 保存句柄（适配 64 位）
            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            // Open S7DOS connection
            if (!InitChannel(out hOp, logicalDevice)) return list;
            if (!SetDosIP(hOp))
            {
                CloseChannel(hOp);
                return list;
            }

            // 1. 构建构造封包
            #region
            // 计算总长度: 14 字节固定头 + 名称长度
            byte[] name = Encoding.ASCII.GetBytes(DeviceName);
            // This matches the BuildFilterBlocks layout for a single name filter: 12-byte header +
            // 2-byte filter head + name. For "abc" that is 12 + 2 + 3 = 17 bytes, the same as 14 +
            // 3.
            int totalLen = 14 + name.Length;
            byte[] filterBlock = new byte[totalLen];

            // The layout is byte 0 = 0x06, bytes 2..7 = broadcast source MAC, byte 8 = filter
            // count, and the first filter starts at offset 10.
            filterBlock[0] = 0x06;
            // 源 MAC: 全 FF (广播)
            for (int i = 0; i < 6; i++) filterBlock[2 + i] = 0xFF;
            // 过滤条件数量
            filterBlock[8] = 0x01;
            int offset = 10;

            // The filter length is a single byte, so a DeviceName longer than 255 ASCII bytes is
            // truncated in this field while all of its bytes are still copied. Unlike
            // BuildFilterBlocks, nothing here rejects it.
            filterBlock[offset] = (byte)name.Length;
            filterBlock[offset + 1] = 0x02; // 类型 02: Name of Station
            Buffer.BlockCopy(name, 0, filterBlock, offset + 2, name.Length);
            #endregion


            // Prepare send Bytes; an empty name sends the unfiltered request, as ScanDevicesByName does
            byte[] sendObj = name.Length == 0 ? BuildFilterBlocks(null) : filterBlock;

            // 申请缓冲区（第一个 WORD + 100 条记录）
            byte[] recvObj = new byte[MAX_IDENTIFY_SIZE];
            uint wLen;

            // Invoke Identify filter
            int iResult = Environment.Is64BitProcess
                        ? NativeMethods64.s7ie_IdentifyName(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen)
                        : NativeMethods32.s7ie_IdentifyName(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen);
            // Unlike InternalScanDevicesByName, this path calls s7ie_IdentifyName, but it parses
            // the reply with the same count-plus-records layout.
            if (iResult != 0)
            {
                Debug.WriteLine($"s7ie_Identify Error. code:{iResult} {GetErrorMessage(iResult)}");
                CloseChannel(hOp);
                return list;
            }

            // 5. 解析结果
            ushort devCount = BitConverter.ToUInt16(recvObj, 0);

            // 这里我们将 byte[] 锁定在内存中，作为我们要解析的指针源
            GCHandle handleObj = GCHandle.Alloc(recvObj, GCHandleType.Pinned);
            try
            {
                nint pBase = handleObj.AddrOfPinnedObject();

                int currentOffset = 2;

                for (int i = 0; i < devCount; i++)
                {
                    if (currentOffset + IdentifyStructSize > recvObj.Length) break;

                    nint pIdentifyInfo = IntPtr.Add(pBase, currentOffset);
                    var info = Marshal.PtrToStructure<IdentifyRecord>(pIdentifyInfo);

                    // 筛选设备角色 (1 或 3)
                    if (info.Role2 == 0x01 || info.Role2 == 0x03)
                    {
                        IdentifyNode node = BuildIdentifyNode(info);

                        // Read IP options
                        #region **** 读取IP地址配置信息 ****

                        // i.e. send 6 00
                        ParamRequest sendObj1 = default;
                        sendObj1.Type = 6;
                        sendObj1.Subtype = 0;
                        sendObj1.MacAddress = info.MacAddress;
                        sendObj1.Option = (byte)((info.NodeInfo2 & 1) == 0 ? 0 : 1);
                        sendObj1.Reserved = 0;

                        int sndLen = Marshal.SizeOf<ParamRequest>();
                        byte[] sendObj2 = new byte[sndLen];

                        nint pSend = Marshal.AllocHGlobal(sndLen);
                        try
                        {
                            Marshal.StructureToPtr(sendObj1, pSend, false);
                            Marshal.Copy(pSend, sendObj2, 0, sndLen);
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(pSend);
                        }

                        int sLen = Marshal.SizeOf<ParamResponse>();
                        byte[] recvObj2 = new byte[sLen];
                        uint wLen2;

                        // Invoke GetIeParam
                        int iResult2 = Environment.Is64BitProcess
                            ? NativeMethods64.s7ie_GetIeParam(hOp, Main, IntPtr.Zero, 0, sendObj2, (uint)sendObj2.Length, recvObj2, (uint)recvObj2.Length, out wLen2)
                            : NativeMethods32.s7ie_GetIeParam(hOp, Main, IntPtr.Zero, 0, sendObj2, (uint)sendObj2.Length, recvObj2, (uint)recvObj2.Length, out wLen2);

                        if (iResult2 == 0)
                        {
                            NodeDetails info2 = GetRespToNetPara(recvObj2);
                            node.SubnetMask = info2.SubnetMask2();
                            node.DefaultRouter = info2.DefaultRouter2();
                        }
                        else
                        {
                            Debug.WriteLine($"s7ie_GetIeParam Error. code:{iResult2} {GetErrorMessage(iResult2)}");
                        }
                        #endregion

                        list.Add(node);
                    }

                    currentOffset += IdentifyStructSize;
                }
            }
            finally
            {
                handleObj.Free();
                CloseChannel(hOp);
            }

            return list;
        }

        /// <summary>
        /// 指定闪烁状态(Flash service)，设备需要支持V3.2或更高版本
        /// </summary>
        /// <param name="AccessPoint"></param>
        /// <param name="mac">MAC 地址</param>
        /// <returns></returns>
        public static bool FlashLED(string AccessPoint, string mac)
        {
            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            // Open S7DOS connection
            if (!InitChannel(out hOp, logicalDevice)) return false;

            try
            {
                // The LED and set operations use control header (2,1,0) instead of the default
                // (0,0,0). The default header is still applied first, and the order matters
                // because each call overwrites the previous header.
                if (!SetDosIP(hOp) || !SetServiceEnv(hOp, 0x02, 0x01, 0x00))
                {
                    return false;
                }

                FlashLedRequest SndParam = default;
                SndParam.Kind = 6;
                // The MAC string may use '-' or ':' separators. Any other shape produces six zero
                // bytes rather than an error.
                SndParam.MacAddress = MacStringToByteArray(mac);

                // FlashLedRequest is packed to 1 byte: 1+1+6+1+1 = 10 bytes. Status and Reserved2
                // are left at zero.
                int size = Marshal.SizeOf<FlashLedRequest>();
                byte[] sendObj = new byte[size];
                nint pOptions = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.StructureToPtr(SndParam, pOptions, false);
                    Marshal.Copy(pOptions, sendObj, 0, size);  // 将结构体转换成 sendObj
                }
                finally
                {
                    Marshal.FreeHGlobal(pOptions);
                }

                int iResult = Environment.Is64BitProcess
                    ? NativeMethods64.s7ie_ShowLocation(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length)
                    : NativeMethods32.s7ie_ShowLocation(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length);
                if (iResult != 0)
                {
                    Debug.WriteLine($"s7ie_ShowLocation Error. code:{iResult} {GetErrorMessage(iResult)}");
                    return false;
                }

                return true;
            }
            finally
            {
                // Every exit after a successful open passes through this finally block, so the
                // handle is released on both success and failure.
                CloseChannel(hOp);
            }
        }

        /// <summary>
        /// 设置MAC设备
        /// </summary>
        /// <param name="AccessPoint">访问接入点</param>
        /// <param name="node">设备参数</param>
        /// <returns></returns>
        public static bool SetIpConfig(string AccessPoint, IdentifyNode node)
        {
            // IP and MAC are required. SubnetMask and DefaultRouter are not checked here, but
            // IpToUint throws ArgumentNullException for either one when it is empty. That
            // exception passes through the finally block, which still closes the channel.
            if (node is null || string.IsNullOrWhiteSpace(node.Mac) || string.IsNullOrWhiteSpace(node.IP)) return false;

            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            if (!InitChannel(out hOp, logicalDevice)) return false;

            try
            {
                if (!SetDosIP(hOp)) return false;
                // 与 FlashLED 一致：先配置服务环境
                if (!SetServiceEnv(hOp, 0x02, 0x01, 0x00)) return false;

                // BlockLength carries the packed IpConfigBlock size, 4+4+4+4 = 16 bytes. The DHCP
                // and name blocks are sent zero-filled with length 0.
                int sourceSize = Marshal.SizeOf(typeof(IpConfigBlock));
                int targetSize = Marshal.SizeOf(typeof(SetIpRequest));

                byte[] mac = MacStringToByteArray(node.Mac);
                // Option = 1 is used in every set request here.
                var req = new SetIpRequest
                {
                    Type = 6,
                    Subtype = 0,
                    MacAddress = mac,
                    Reserved1 = 0,
                    Option = 1,
                    BlockLength = (ushort)sourceSize,
                    IpBlock = new IpConfigBlock { IsConfigured = 1, IpAddress = IpToUint(node.IP), SubnetMask4 = IpToUint(node.SubnetMask), DefaultRouter4 = IpToUint(node.DefaultRouter) },
                    Length2 = 0,
                    DhcpBlock = default,
                    Length3 = 0,
                    NameBlock = default
                };

                // The request is marshalled to unmanaged memory, because s7ie_SetIeParam takes a
                // pointer and a byte length; targetSize is the full packed SetIpRequest.
                IntPtr pReq = Marshal.AllocHGlobal(targetSize);
                try
                {
                    Marshal.StructureToPtr(req, pReq, false);
                    int iResult = Environment.Is64BitProcess
                        ? NativeMethods64.s7ie_SetIeParam(hOp, Main, IntPtr.Zero, 0, pReq, (uint)targetSize)
                        : NativeMethods32.s7ie_SetIeParam(hOp, Main, IntPtr.Zero, 0, pReq, (uint)targetSize);
                    if (iResult != 0)
                    {
                        Debug.WriteLine($"s7ie_SetNetworkParam Error. code: {iResult} {GetErrorMessage(iResult)}");
                        return false;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(pReq);
                }

                return true;
            }
            finally
            {
                CloseChannel(hOp);
            }
        }

        /// <summary>
        /// 设置PROFINET station name of station
        /// </summary>
        /// <param name="AccessPoint">访问接入点</param>
        /// <param name="mac">MAC 地址</param>
        /// <param name="newName">PN / IO的设备名称</param>
        /// <returns></returns>
        public static bool SetStationName(string AccessPoint, string mac, string newName)
        {
            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            if (!InitChannel(out hOp, logicalDevice)) return false;

            try
            {
                if (!SetDosIP(hOp) || !SetServiceEnv(hOp, 0x02, 0x01, 0x00)) return false;

                byte[] nameBytes = Encoding.ASCII.GetBytes(newName);
                // NameLength is a single byte, so names longer than 255 ASCII bytes are refused
                // before anything is sent.
                if (nameBytes.Length > 255) return false;

                var req = new SetNameRequest
                {
                    Type = 6,                                     // 6(Set)
                    Subtype = 0,                                  // 00(SP_Request)
                    MacAddress = MacStringToByteArray(mac),
                    Reserved1 = 0,
                    Option = 1,
                    NameLength = (byte)(nameBytes.Length),        // 名称的长度
                    Reserved2 = 0,                                // Reserved
                    NameBytes = new byte[256]
                };
                // 拷贝名称
                Array.Copy(nameBytes, req.NameBytes, nameBytes.Length);

                // The size is taken from the instance so it covers the full 256-byte name field,
                // not just the name length.
                int size = Marshal.SizeOf(req);
                IntPtr ptr = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.StructureToPtr(req, ptr, false);

                    int iResult = Environment.Is64BitProcess
                            ? NativeMethods64.s7ie_SetNameOfStation(hOp, Main, IntPtr.Zero, 0, ptr, (uint)size)
                            : NativeMethods32.s7ie_SetNameOfStation(hOp, Main, IntPtr.Zero, 0, ptr, (uint)size);

                    if (iResult != 0)
                    {
                        Debug.WriteLine($"s7ie_SetIeParam Error. code:{iResult} {GetErrorMessage(iResult)}");
                        return false;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }

                return true;
            }
            finally
            {
                CloseChannel(hOp);
            }
        }

        /// <summary>
        /// 获取PROFINET属性信息
        /// </summary>
        /// <param name="AccessPoint"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool GetStationName(string AccessPoint, ref IdentifyNode node)
        {
            nint hOp;
            string logicalDevice = GetLogDevPnio(AccessPoint);

            // 打开 S7DOS 连接
            if (!InitChannel(out hOp, logicalDevice)) return false;

            try
            {
                // This result is ignored. SetDosIP sends the same header again below, and its
                // result is checked.
                bool _ = SetServiceEnv(hOp, 0x00, 0x00, 0x00);

                if (!SetDosIP(hOp)) return false;

                // 无过滤条件的识别请求
                byte[] sendObj = BuildFilterBlocks(null);
                byte[] recvObj = new byte[MAX_IDENTIFY_SIZE];
                uint wLen;

                int iResult = Environment.Is64BitProcess
                ? NativeMethods64.s7ie_Identify(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen)
                : NativeMethods32.s7ie_Identify(hOp, Main, IntPtr.Zero, 0, sendObj, (uint)sendObj.Length, recvObj, (uint)recvObj.Length, out wLen);
                if (0 != iResult)
                {
                    Debug.WriteLine("s7ie_GetIeParam Error. code: " + iResult + " " + GetErrorMessage(iResult));
                    return false;
                }

                ushort blockLength = BitConverter.ToUInt16(recvObj, 0);

                // This value is the record count. Only the first record is read, so with several
                // devices on the network the name comes from whichever one the driver listed
                // first.
                if (blockLength > 0)
                {
                    // 跳过响应头，读取第一条识别记录
                    var rInfo = ReadorStruct<IdentifyRecord>(recvObj, Marshal.SizeOf(typeof(ResponseHeader)));
                    int validLength = rInfo.NameOfStationLength;
                    // The length byte may be up to 255, and the copied name is capped at 64
                    // characters.
                    if (validLength > 64) validLength = 64; // 防止读写框越界
                    node.NameOfStation = Encoding.ASCII.GetString(rInfo.NameOfStationBytes, 0, validLength);
                }

                return true;
            }
            finally
            {
                CloseChannel(hOp);
            }
        }

        #region *** 辅助方法 ***

        /// <summary>
        /// 获取编程设备接口列表
        /// </summary>
        /// <param name="AccessPoint"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private static string GetLogDevPnio(string AccessPoint)
        {
            // The logical device name is read into a 1024-character buffer. A non-zero driver
            // result throws instead of returning false, so public callers can see an exception
            // from this step.
            StringBuilder strBuff = new StringBuilder(1024);
            uint txtSize = (uint)strBuff.Capacity;

            int iResult = Environment.Is64BitProcess
                ? NativeMethods64.LogNameGetLogDevice(AccessPoint, strBuff, ref txtSize)
                : NativeMethods32.LogNameGetLogDevice(AccessPoint, strBuff, ref txtSize);

            if (iResult != 0)
            {
                string strError = "LogDeviceGetValue Error " + GetErrorMessage(iResult);
                throw new System.Exception(strError);
            }
            return strBuff.ToString();
        }

        /// <summary>
        /// Enumeration of Configuration Programming Interface
        /// </summary>
        /// <param name="hOp"></param>
        /// <param name="appName"></param>
        /// <returns></returns>
        private static bool InitChannel(out nint hOp, string appName)
        {
            // hOp is zero unless a matching device is opened. CloseChannel skips a zero handle, so
            // callers may close unconditionally.
            hOp = IntPtr.Zero;

            // 专们用于获取一个正确的 Enum值，将 0 作为初始值
            uint index = 0;
            bool bSuccess = false;

            // Logical devices under MSTCP are enumerated by index from 0 until the driver returns
            // non-zero, which ends the list.
            while (true)
            {
                // 设置 字符串读取设备容量的大小
                uint txtSize = 1024;
                StringBuilder strBuff = new StringBuilder((int)txtSize);

                // 开始读取列表，如果读取结果异常直接退出
                long retVal_Enum = Environment.Is64BitProcess
                    ? NativeMethods64.LogDeviceGetEnum(MSTCP, index, strBuff, ref txtSize)
                    : (int)NativeMethods32.LogDeviceGetEnum(MSTCP, index, strBuff, ref txtSize);
                if (retVal_Enum != 0)
                {
                    break;
                }

                // 将读取到的设备名称（逻辑设备名称类型）格式化
                string logDeviceName = strBuff.ToString();

                // 设置激活编程对象路径
                uint txtSize2 = 200;
                StringBuilder strBuff2 = new StringBuilder(256);

                // 开始读取列表，如果读取结果异常直接退出循环
                long retVal_GetValue = Environment.Is64BitProcess
                    ? NativeMethods64.LogDeviceGetValue(logDeviceName, DEVICE_ID, strBuff2, ref txtSize2)
                    : (int)NativeMethods32.LogDeviceGetValue(logDeviceName, DEVICE_ID, strBuff2, ref txtSize2);
                // A device whose DeviceID cannot be read is skipped, not treated as the end of the
                // list.
                if (retVal_GetValue == 0)
                {
                    // 格式化获取到的配置对象
                    string strProgrammingInterface = strBuff2.ToString();

                    // 判断字符串是否为PNIO
                    if (strProgrammingInterface.Equals(PNIO, StringComparison.OrdinalIgnoreCase))
                    {
                        // 判断考虑到逻辑设备可能会重名，匹配名称类型和逻辑设备名称，可以作为对象打开Open
                        if (logDeviceName.Equals(appName, StringComparison.Ordinal))
                        {
                            // 设置访问入口等参数，调用内部方法，设置变量bSuccess = true
                            InitChannel(out hOp, logDeviceName, OpModeOnline);
                            // Success is reported once a matching device is found; the open call's
                            // own result is not part of bSuccess.
                            bSuccess = true;
                            break;
                        }
                    }
                }
                index++;
            }
            return bSuccess;
        }

        /// <summary>
        /// Configuration programming interface channel(内部方法)
        /// </summary>
        /// <param name="hOp"></param>
        /// <param name="AppName"></param>
        /// <param name="dbObjType"></param>
        /// <returns></returns>
        private static bool InitChannel(out nint hOp, string AppName, ushort dbObjType)
        {
            //**********************************************************
            //*
            //* s7db_open - 初始化驱动通道
            //* pTarget:  指向TARGET_OBJ结构的指针。
            //* hOp:      输出的通道句柄。
            //* pInfo:    指向DB_INFO_BLK结构的指针。
            //**********************************************************
            TARGET_OBJ tObj;
            tObj.db_obj_typ = dbObjType;
            tObj.device_str = AppName;
            var info = new DB_INFO_BLK();

            int iResult = Environment.Is64BitProcess
                ? NativeMethods64.s7db_open(IntPtr.Zero, IntPtr.Zero, 0, ref tObj, out hOp, ref info, (uint)Marshal.SizeOf(info))
                : NativeMethods32.s7db_open(IntPtr.Zero, IntPtr.Zero, 0, ref tObj, out hOp, ref info, (uint)Marshal.SizeOf(info));
            // 0 means DB_OK. Any other code leaves hOp as whatever the driver wrote.
            return (iResult == 0);  // 0 = DB_OK
        }

        /// <summary>
        /// 关闭句柄
        /// </summary>
        /// <param name="hOp"></param>
        private static void CloseChannel(nint hOp)
        {
            if (hOp != IntPtr.Zero)
            {
                if (Environment.Is64BitProcess)
                {
                    NativeMethods64.s7db_close(hOp, Main, IntPtr.Zero);
                }
                else
                {
                    NativeMethods32.s7db_close(hOp, Main, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// 设置 服务环境信息（控制头）
        /// </summary>
        /// <param name="hOp">通道句柄</param>
        /// <param name="semaphore">控制头类型字节</param>
        /// <param name="statAutoOff">控制头子类型字节</param>
        /// <param name="snr">控制头标志字节</param>
        /// <returns></returns>
        private static bool SetServiceEnv(nint hOp, byte semaphore, byte statAutoOff, byte snr)
        {
            // The three bytes are sent as-is to s7ie_SetNetworkParam. Callers use (0,0,0) as the
            // default and (2,1,0) before the LED and set operations.
            ControlHeader param = new ControlHeader
            {
                Type = semaphore,
                Subtype = statAutoOff,
                Flags = snr
            };

            int size = Marshal.SizeOf(param);
            IntPtr ptr = Marshal.AllocHGlobal(size);

            try
            {
                Marshal.StructureToPtr(param, ptr, false);

                int iResult = Environment.Is64BitProcess
                    ? NativeMethods64.s7ie_SetNetworkParam(hOp, Main, IntPtr.Zero, 0, ptr, (uint)size)
                    : NativeMethods32.s7ie_SetNetworkParam(hOp, Main, IntPtr.Zero, 0, ptr, (uint)size);
                if (iResult != 0)
                {
                    Debug.WriteLine($"SetServiceEnv Error, iOperand: {iResult}，{GetErrorMessage(iResult)}");
                    return false;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return true;
        }

        /// <summary>
        /// 设置默认控制头 (0, 0, 0)
        /// </summary>
        /// <param name="hOp"></param>
        /// <returns></returns>
        private static bool SetDosIP(nint hOp)
        {
            return SetServiceEnv(hOp, 0x00, 0x00, 0x00);
        }

        /// <summary>
        /// Build identity interface for packaging 构建构造封包
        /// </summary>
        /// <param name="filters"></param>
        /// <returns></returns>
        private static byte[] BuildFilterBlocks(IEnumerable<(byte BlockType, byte[] Value)> filters)
        {
            // A null list is treated like an empty one.
            if (filters == null) filters = Array.Empty<(byte BlockType, byte[] Value)>();

            // Filter useful filters
            List<(byte BlockType, byte[] Value)> validFilters = new List<(byte BlockType, byte[] Value)>();
            foreach (var f in filters)
            {
                var v = f.Value ?? Array.Empty<byte>();
                // Empty values are dropped. If all are dropped, the unfiltered 12-byte request
                // below is sent.
                if (v.Length == 0) continue;                           // ignore null condition
                // Each filter length is stored in one byte, so values over 255 bytes cannot be
                // encoded.
                if (v.Length > 255) throw new ArgumentException();
                validFilters.Add((f.BlockType, v));
            }

            if (validFilters.Count == 0)
            { // No filtering conditions Use the request identifier
                // Unfiltered request: byte 0 = 0x06, bytes 2..7 = 0xFF, and filter count 0, in 12
                // bytes.
                byte[] one = new byte[12];
                one[0] = 0x06;
                for (int i = 0; i < 6; i++) one[2 + i] = 0xFF;  // Source MAC: all FF (broadcast)
                one[8] = 0x00;                                // 过滤条件数量: 0
                return one;
            }
            // 动态计算总长度
            int totalLen = 12; // fixed head
            foreach (var f in validFilters) totalLen += 2 + f.Value.Length;

            // 申请缓冲区
            byte[] result = new byte[totalLen];

            // 填充请求封包头
            result[0] = 0x06;
            for (int i = 0; i < 6; i++) result[2 + i] = 0xFF;  // Source MAC: all FF (broadcast)
            result[8] = (byte)validFilters.Count;            // 过滤条件数量

            // 循环填充过滤条件块
            int offset = 10;
            foreach (var (blockType, arrValue) in validFilters)
            {
                // Each filter is [length][type][value]; type 0x01 is the station type and 0x02 is
                // the station name.
                result[offset] = (byte)arrValue.Length;  // 数值长度
                result[offset + 1] = blockType;	       // 类型 02: Name of Station; 01: Type of Station
                Buffer.BlockCopy(arrValue, 0, result, offset + 2, arrValue.Length);
                offset += 2 + arrValue.Length;
            }

            return result;
        }

        /// <summary>
        /// Internal tool Extract and format text information
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="maxLen"></param>
        /// <returns></returns>
        private static string GetFormatString(byte[] arr, byte maxLen)
        {
            // The length byte is capped at the array size, so a driver length larger than the
            // fixed field cannot overrun it.
            int safeLen = Math.Min(maxLen, arr.Length);
            // 如果驱动没传长度，我们检测字符串真正的结尾 (0x00)
            if (safeLen == 0)
            {
                // A zero length means the field is read up to the first NUL, or in full if there
                // is none.
                int terminatorIdx = Array.IndexOf(arr, (byte)0);
                safeLen = (terminatorIdx >= 0) ? terminatorIdx : arr.Length;
            }
            return (Encoding.ASCII.GetString(arr, 0, safeLen)).TrimEnd('\0');
        }

        private static IdentifyNode BuildIdentifyNode(IdentifyRecord info)
        {
            string stationType = GetFormatString(info.TypeOfStationBytes, info.TypeOfStationLength);
            string nameOfStation = GetFormatString(info.NameOfStationBytes, info.NameOfStationLength);
            // The MAC is formatted as upper-case hex pairs joined by '-', which
            // MacStringToByteArray accepts back.
            string mac = $"{info.MacAddress[0]:X2}-{info.MacAddress[1]:X2}-{info.MacAddress[2]:X2}-{info.MacAddress[3]:X2}-{info.MacAddress[4]:X2}-{info.MacAddress[5]:X2}";
            // The IP bytes are printed in array order, with the first byte first.
            string ip = $"{info.IpBytes[0]}.{info.IpBytes[1]}.{info.IpBytes[2]}.{info.IpBytes[3]}";
            IdentifyNode node = new IdentifyNode
            {
                TypeOfStation = stationType,
                NameOfStation = nameOfStation,
                DetailedType = info.DetailedType2,
                DetailedTypeData = (byte[])info.DetailedTypeData2.Clone(),
                Mac = mac,
                IP = ip,
                Interfaces = info.Interfaces2,
                Role = info.Role2,
                NodeInfo = info.NodeInfo2,
            };
            return node;
        }

        /// <summary>
        /// The whole buffer is pinned only for this one read. The caller must ensure offset +
        /// SizeOf&lt;T&gt; lies within the buffer.
        /// </summary>
        private static T ReadorStruct<T>(byte[] buffer, int offset) where T : struct
        {
            int size = Marshal.SizeOf<T>();
            // Pinning an existing array avoids double-memory and is very fast.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                nint ptr = IntPtr.Add(handle.AddrOfPinnedObject(), offset);
                return Marshal.PtrToStructure<T>(ptr);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The response is read as length-prefixed blocks: [u16 len][IP block][u16 len][DHCP
        /// block][u16 len][name block]. Any truncated length field returns null.
        /// </summary>
        private static NodeDetails GetRespToNetPara(byte[] raw)
        {
            int pos = 0;

            // ---- Length ----
            if (raw.Length < 2) return null;
            ushort mainLength = BitConverter.ToUInt16(raw, pos);
            pos += 2;

            // ---- IP Block ----
            if (pos + mainLength > raw.Length) return null;
            // The IP block is read at pos even when mainLength is smaller than the 16-byte
            // IpConfigBlock. pos then advances by mainLength, not by the struct size.
            var ipBlock = ReadorStruct<IpConfigBlock>(raw, pos);
            pos += mainLength;

            // ---- DHCP Block ----
            if (pos + 2 > raw.Length) return null;
            ushort node2Len = BitConverter.ToUInt16(raw, pos);
            pos += 2;

            DhcpConfigBlock? dhcpInfo = null;
            // The DHCP and name blocks are optional. They are read only when their declared length
            // covers the whole struct and fits in the buffer; otherwise their fields stay false or
            // null.
            if (node2Len >= Marshal.SizeOf<DhcpConfigBlock>() && pos + node2Len <= raw.Length)
            {
                dhcpInfo = ReadorStruct<DhcpConfigBlock>(raw, pos);
            }
            pos += node2Len;

            // ---- Name Block ----
            if (pos + 2 > raw.Length) return null;
            ushort node3Len = BitConverter.ToUInt16(raw, pos);
            pos += 2;

            NameConfigBlock? nameInfo = null;
            if (node3Len >= Marshal.SizeOf<NameConfigBlock>() && pos + node3Len <= raw.Length)
            {
                nameInfo = ReadorStruct<NameConfigBlock>(raw, pos);
            }

            NodeDetails node = new NodeDetails();
            node.IpValid(ipBlock.IsConfigured != 0);
            node.IpAddress(IpToString2(ipBlock.IpAddress));
            node.SubnetMask3(IpToString2(ipBlock.SubnetMask4));
            node.DefaultRouter3(IpToString2(ipBlock.DefaultRouter4));
            node.IsDhcpEnabled(dhcpInfo.HasValue && dhcpInfo.Value.IsEnabled != 0);
            node.DhcpServerAddress(dhcpInfo.HasValue ? IpToString2(dhcpInfo.Value.ServerAddress) : null);
            node.HasLogicalName(nameInfo.HasValue && nameInfo.Value.IsSet != 0);
            node.LogicalNameAddress(nameInfo.HasValue ? IpToString2(nameInfo.Value.NameAddress) : null);
            node.LogicalName(nameInfo.HasValue ? NameOfStationToString(nameInfo.Value) : null);
            return node;
        }

        private static string IpToString2(uint ip)
        {
            byte[] ipBytes = BitConverter.GetBytes(ip);
            return $"{ipBytes[3]}.{ipBytes[2]}.{ipBytes[1]}.{ipBytes[0]}";
        }

        private static string NameOfStationToString(NameConfigBlock info)
        {
            int validLen = info.NameLength;

            // Lengh = 0
            if (validLen <= 0 || validLen > info.NameBytes.Length)
                return null;

            // 只取实际有效的 ASCII 字节
            string ascFormat = Encoding.ASCII.GetString(info.NameBytes, 0, validLen);

            // 处理末尾填充的 0x00 (NULL terminator)
            return ascFormat.TrimEnd('\0');
        }

        /// <summary>
        /// IP 转 uint (network byte order)
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FormatException"></exception>
        private static uint IpToUint(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
                throw new ArgumentNullException(nameof(ip));

            // Exactly four dot-separated parts are required. Each part is parsed as an int and
            // then cast to a byte, so only its low 8 bits are kept.
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
                throw new FormatException("Invalid IPv4 address format.");

            return ((uint)(byte)int.Parse(parts[0]) << 24) |
                   ((uint)(byte)int.Parse(parts[1]) << 16) |
                   ((uint)(byte)int.Parse(parts[2]) << 8) |
                    ((byte)int.Parse(parts[3]));
        }

        /// <summary>
        /// MAC 转 byte[6]
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        private static byte[] MacStringToByteArray(string mac)
        {
            // Both '-' and ':' separators are accepted. A part that is not hex leaves its byte at
            // 0 instead of throwing.
            string[] parts = mac.Split('-', ':');
            byte[] bytes = new byte[6];

            if (parts.Length == 6)
            {
                for (int i = 0; i < 6; i++)
                    byte.TryParse(parts[i], System.Globalization.NumberStyles.HexNumber, null, out bytes[i]);
            }

            return bytes;
        }

        /// <summary>
        /// 将S7otbxdx64的返回码转换成文本描述
        /// </summary>
        /// <param name="errCode">返回结果代码</param>
        /// <returns></returns>
        private static string GetErrorMessage(int errCode)
        {
            // Codes not listed here fall through to the "Unknown Error" text, which includes the
            // numeric code.
            return errCode switch
            {
                0 => "DB_OK, no error",
                5 => "DB_INVARG, invalid argument",
                87 => "DB_ACCESSDENIED, no permission",
                234 => "DB_OVERFLOW, buffer thold",
                259 => "DB_TIMEOUT, command to fast",
                8001 => "PAE_ERROR, general PAE error",
                8010 => "PAE_NO_PAEAPP, no module for this PG interface",
                8012 => "PAE_ACCESSDENIED",
                8018 => "PAE_PAEMGR_ALLREADY_EXISTS, error starting process, no mem",
                8019 => "PAE_APP_EXISTS_IN_PAEMGR, module allready loaded",
                8020 => "PAE_APP_NOT_FOUND, searched module not found",
                8022 => "PAE_APP_IS_UNLOADED",
                8030 => "PAE_APP_FUNC_NO_SELECTOR, general device error",
                8031 => "PAE_APP_FUNC_SELECTOR_ERR, opening protocol failed",
                8040 => "DHS_INVALID_CHANNEL, buff to small",
                8042 => "DHS_INVALID_EPID, invalid length",
                8044 => "DHS_TABLE_FULL)",
                8046 => "DHS_MSG_TRUNCATED",
                8048 => "DHS_INVALID_HANDLE",
                8050 => "DHS_QUEUE_EXISTS",
                8052 => "DHS_NO_QUEUE",
                8054 => "DHS_VALUE_INVALID",
                8056 => "DHS_AMBIGIOUS_PATH",
                8058 => "DHS_INVALID_TABLE_NAME",
                8060 => "DHS_CHANNEL_SELF_RECEIVE",
                8062 => "DHS_NO_PROJECT_NAME",
                8100 => "SYS_TIMEOUT",
                8101 => "SYS_MAILBOX_FULL",
                8102 => "SYS_UNKOWN_APP",
                8104 => "SYS_FATAL_ERR",
                8105 => "SYS_OPCODE_ERR",
                8120 => "SYS_OSCONFIG_NEW",
                8201 => "RES_TIMEOUT, busy... try again",
                8202 => "SYS_RESOURCE, targe resource is lock",
                8203 => "RES_AS_NOT_RUNNING",
                8204 => "RES_FATAL_ERR, internal fatal err,contact hotline",
                8300 => "MMR_FATAL_ERR, MMR_NOT_INITIALIZED,",
                8302 => "",
                8304 => "",
                8306 => "",
                8308 => "",
                8309 => "",
                8340 => "",
                8342 => "",
                8344 => "",
                8350 => "",
                8352 => "",
                8354 => "",
                8370 => "",
                8400 => "",
                8402 => "",
                8404 => "",
                8406 => "",
                8502 => "",
                8503 => "",
                8504 => "",
                8505 => "",
                8506 => "",
                8507 => "",
                8508 => "",
                8509 => "",
                8510 => "",
                8511 => "",
                8512 => "",
                8513 => "",
                8514 => "",
                8515 => "",
                8516 => "",
                8517 => "",
                8518 => "",
                8519 => "",
                8520 => "",
                8521 => "",
                8522 => "",
                8551 => "",
                8552 => "",
                8553 => "",
                8554 => "",
                8555 => "",
                8556 => "",
                8557 => "",
                8558 => "",
                8559 => "",
                8560 => "",
                8561 => "",
                8601 => "",
                8602 => "",
                8603 => "",
                8604 => "",
                8606 => "",
                8620 => "",
                8621 => "",
                233 => "",
                535 => "",
                8630 => "",
                8631 => "",
                8632 => "",
                8633 => "",
                8634 => "",
                8635 => "",
                8636 => "",
                8637 => "",
                8638 => "",
                8640 => "",
                _ => $"Unknown Error(Code:{errCode})" // 兜底处理
            };
        }
        #endregion

        /// <summary>
        /// 读取到的网络参数
        /// </summary>
        private sealed class NodeDetails
        {
            private bool ipValid;
            private string ipAddress;
            private string subnetMask;
            private string defaultRouter;
            private bool dhcpEnabled;
            private string dhcpServerAddress;
            private bool hasLogicalName;
            private string logicalNameAddress;
            private string logicalName;

            /// <summary>
            /// Getters and setters are methods rather than properties; the setters are internal so
            /// only this class fills the values.
            /// </summary>
            public bool IpValid() => ipValid;
            internal void IpValid(bool value) => ipValid = value;
            public string IpAddress() => ipAddress;
            internal void IpAddress(string value) => ipAddress = value;
            public string SubnetMask2() => subnetMask;
            internal void SubnetMask3(string value) => subnetMask = value;
            public string DefaultRouter2() => defaultRouter;
            internal void DefaultRouter3(string value) => defaultRouter = value;
            public bool IsDhcpEnabled() => dhcpEnabled;
            internal void IsDhcpEnabled(bool value) => dhcpEnabled = value;
            public string DhcpServerAddress() => dhcpServerAddress;
            internal void DhcpServerAddress(string value) => dhcpServerAddress = value;
            public bool HasLogicalName() => hasLogicalName;
            internal void HasLogicalName(bool value) => hasLogicalName = value;
            public string LogicalNameAddress() => logicalNameAddress;
            internal void LogicalNameAddress(string value) => logicalNameAddress = value;
            public string LogicalName() => logicalName;
            internal void LogicalName(string value) => logicalName = value;
        }

        /// <summary>
        /// 识别到的设备
        /// </summary>
        public sealed class IdentifyNode
        {
            public string TypeOfStation { get; set; }
            public string NameOfStation { get; set; }
            public byte DetailedType { get; set; }
            /// <summary>
            /// This holds its own copy of the four detail bytes taken from the identify record.
            /// </summary>
            public byte[] DetailedTypeData { get; set; }
            public string Mac { get; set; }
            public string IP { get; set; }
            public byte Interfaces { get; set; }
            public byte Role { get; set; }
            public byte NodeInfo { get; set; }
            /// <summary>
            /// SubnetMask and DefaultRouter are filled only after a successful parameter read.
            /// SetIpConfig requires both to be non-empty.
            /// </summary>
            public string SubnetMask { get; set; }
            public string DefaultRouter { get; set; }
        }

        public struct DB_INFO_BLK
        {
            public int Dummy;
        }

        public struct TARGET_OBJ
        {
            public ushort db_obj_typ;
            /// <summary>
            /// The device name is marshalled as a UTF-16 string pointer for s7db_open.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string device_str;
        }

        private struct ResponseHeader
        {
            public ushort RecordCount;
        }

        /// <summary>
        /// There is no explicit Pack, but all fields are bytes, so the layout is 297 contiguous
        /// bytes matching the record stride used when scanning.
        /// </summary>
        private struct IdentifyRecord
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            public byte TypeOfStationLength;
            public byte Reserved1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] TypeOfStationBytes;
            public byte NameOfStationLength;
            public byte Reserved2;
            /// <summary>
            /// NameOfStationBytes is 255 bytes, the largest value the one-byte length field can
            /// hold.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] NameOfStationBytes;
            public byte Interfaces2;
            public byte DetailedType2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] DetailedTypeData2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] IpBytes;
            public byte Role2;
            public byte NodeInfo2;
        }

        private struct ControlHeader
        {
            public byte Type;
            public byte Subtype;
            public byte Flags;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct FlashLedRequest
        {
            public byte Kind;
            public byte Reserved1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            public byte Status;
            public byte Reserved2;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct IpConfigBlock
        {
            public int IsConfigured;
            public uint IpAddress;
            public uint SubnetMask4;
            public uint DefaultRouter4;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DhcpConfigBlock
        {
            public int IsEnabled;
            public uint ServerAddress;
            public uint Value1;
            public uint Value2;
            public ushort Length;
            public byte Flags;
            public byte Reserved;
            /// <summary>
            /// With Pack = 1, DhcpConfigBlock is 4+4+4+4+2+1+1+250 = 270 bytes, the minimum length
            /// needed before the block is parsed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 250)]
            public byte[] Data;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct NameConfigBlock
        {
            public int IsSet;
            public uint NameAddress;
            public uint Reserved1;
            public uint Reserved2;
            public byte NameLength;
            /// <summary>
            /// With Pack = 1, NameConfigBlock is 4+4+4+4+1+255 = 272 bytes, the minimum length
            /// needed before the block is parsed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] NameBytes;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SetIpRequest
        {
            public byte Type;
            public byte Subtype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            public byte Reserved1;
            public byte Option;
            public ushort BlockLength;
            public IpConfigBlock IpBlock;
            public ushort Length2;
            public DhcpConfigBlock DhcpBlock;
            public ushort Length3;
            public NameConfigBlock NameBlock;
        }

        private struct ParamRequest
        {
            public byte Type;
            public byte Subtype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            public byte Option;
            public byte Reserved;
        }

        /// <summary>
        /// ParamResponse is 2+2+16+2+270+2+272 = 566 bytes, which sets the receive size for
        /// GetIeParam.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ParamResponse
        {
            public ushort Length1;
            public ushort Reserved1;
            public IpConfigBlock IpBlock;
            public ushort Length2;
            public DhcpConfigBlock DhcpBlock;
            public ushort Length3;
            public NameConfigBlock NameBlock;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SetNameRequest
        {
            public byte Type;
            public byte Subtype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            public byte Reserved1;
            public byte Option;
            public byte NameLength;
            public byte Reserved2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] NameBytes;
        }

        /// <summary>
        /// Each call site chooses this class or NativeMethods64 through Environment.Is64BitProcess,
        /// so the two lists must keep the same signatures.
        /// </summary>
        internal static class NativeMethods32
        {
            [DllImport("s7epaapi.dll", EntryPoint = "LogDeviceGetValue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern long LogDeviceGetValue(string logDevice, string valueName, StringBuilder buffer, ref uint size);

            [DllImport("s7epaapi.dll", EntryPoint = "LogDeviceGetEnum", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern long LogDeviceGetEnum(string source, uint index, StringBuilder buffer, ref uint size);

            [DllImport("s7epaapi.dll", EntryPoint = "LogNameGetLogDevice", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int LogNameGetLogDevice(string logName, StringBuilder buffer, ref uint size);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_SetNetworkParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetNetworkParam(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_Identify", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_Identify(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_IdentifyName", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_IdentifyName(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_GetIeParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_GetIeParam(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_ShowLocation", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_ShowLocation(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_SetIeParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetIeParam(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7ie_SetNameOfStation", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetNameOfStation(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7db_open", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7db_open(nint hOs, nint hWnd, uint mode, ref TARGET_OBJ target, out nint hOp, ref DB_INFO_BLK info, uint infoSize);

            [DllImport("s7otbxdx.dll", EntryPoint = "s7db_close", CallingConvention = CallingConvention.StdCall)]
            public static extern void s7db_close(nint hOp, nint hTarget, nint reserved);
        }

        internal static class NativeMethods64
        {
            [DllImport("s7epaapi64x.dll", EntryPoint = "LogDeviceGetValue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern long LogDeviceGetValue(string logDevice, string valueName, StringBuilder buffer, ref uint size);

            [DllImport("s7epaapi64x.dll", EntryPoint = "LogDeviceGetEnum", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern long LogDeviceGetEnum(string source, uint index, StringBuilder buffer, ref uint size);

            [DllImport("s7epaapi64x.dll", EntryPoint = "LogNameGetLogDevice", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int LogNameGetLogDevice(string logName, StringBuilder buffer, ref uint size);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_SetNetworkParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetNetworkParam(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_Identify", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_Identify(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_IdentifyName", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_IdentifyName(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_GetIeParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_GetIeParam(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength, [Out] byte[] recvData, uint recvLength, out uint receivedLength);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_ShowLocation", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_ShowLocation(nint hOp, nint hTarget, nint reserved, uint flags, [In] byte[] sendData, uint sendLength);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_SetIeParam", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetIeParam(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7ie_SetNameOfStation", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7ie_SetNameOfStation(nint hOp, nint hTarget, nint reserved, uint flags, nint data, uint length);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7db_open", CallingConvention = CallingConvention.StdCall)]
            public static extern int s7db_open(nint hOs, nint hWnd, uint mode, ref TARGET_OBJ target, out nint hOp, ref DB_INFO_BLK info, uint infoSize);

            [DllImport("s7otbxdx64.dll", EntryPoint = "s7db_close", CallingConvention = CallingConvention.StdCall)]
            public static extern void s7db_close(nint hOp, nint hTarget, nint reserved);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using PcTool.Communication;
using PcTool.Communication.Abstractions;
using S7DosBridge.Net;
using Xunit;

namespace Tests.DeviceScan
{
    using Tests.S7DosBridge;

    /// <summary>
    /// Device scan as a host starts it: Bootstrapper, the container, then IS7DosService, over the
    /// native stand-in (stubs/S7Dos) on a fresh device table, set through setenv as in DcpToolsTests.
    /// </summary>
    [Collection("S7DOS_DEVICES")]
    public class DeviceScannerTests : DeviceTable
    {
        /// <summary>
        /// The provider owns the scanner and its services.
        /// </summary>
        private readonly ServiceProvider m_provider;
        private readonly IS7DosService m_scanner;

        /// <summary>
        /// Each test builds its own container. The collection keeps tests that share the native
        /// device table from running in parallel.
        /// </summary>
        public DeviceScannerTests()
        {
            var services = new ServiceCollection();
            Bootstrapper.InitCommunication(services);
            m_provider = services.BuildServiceProvider();
            m_scanner = m_provider.GetRequiredService<IS7DosService>();
        }

        public override void Dispose()
        {
            // The provider is disposed before the base class's cleanup runs.
            m_provider.Dispose();
            base.Dispose();
        }

        [Fact]
        public async Task ScanFindsAllDevices()
        {
            // Every device in the table is found, in this order.
            Assert.Equal(new[] { "drive-1", "drive-2", "io-1" }, (await m_scanner.ScanDevices(AccessPoint)).Select(d => d.DeviceName));
        }

        [Fact]
        public async Task ScanByNameFindsThatDeviceOrNone()
        {
            var device = Assert.Single(await m_scanner.ScanDevices(AccessPoint, "io-1"));
            Assert.Equal(("io-1", "IO device", "192.168.0.20", "02-00-00-00-00-03", "255.255.255.0"),
                (device.DeviceName, device.DeviceType, device.IpAddress, device.Mac, device.SubnetMask));
            // An unknown name gives an empty result, not an error.
            Assert.Empty(await m_scanner.ScanDevices(AccessPoint, "no-such-drive"));
        }

        [Fact]
        public async Task ScanByDeviceTypeFindsOnlyThatType()
        {
            // The S200 scan leaves out io-1, since it finds only devices of DriveType.
            Assert.Equal(new[] { "drive-1", "drive-2" }, (await m_scanner.ScanDevices_S200(AccessPoint)).Select(d => d.DeviceName));
            Assert.Equal(DriveType, Assert.Single(await m_scanner.ScanDevices_S200(AccessPoint, "drive-2")).DeviceType);
        }

        [Fact]
        public async Task DeviceAnswersWithTheIpSetThroughDcpTools()
        {
            // The scanner sees the IP set through DCPTools, because both use the same device
            // table.
            var node = DCPTools.ScanDevicesOnlyByName(AccessPoint, "drive-1").Single();
            node.IP = "10.0.0.7";
            Assert.True(DCPTools.SetIpConfig(AccessPoint, node));
            Assert.Equal("10.0.0.7", Assert.Single(await m_scanner.ScanDevices(AccessPoint, "drive-1")).IpAddress);
        }
    }
}

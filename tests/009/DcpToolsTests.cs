using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using S7DosBridge.Net;
using Xunit;

namespace Tests.S7DosBridge
{
    /// <summary>
    /// DCPTools over the native stand-in (stubs/S7Dos), each test on a fresh device table.
    /// </summary>
    [Collection("S7DOS_DEVICES")]
    public class DcpToolsTests : DeviceTable
    {
        [Fact]
        public void ScanWithoutFilterFindsAllDevices()
        {
            // The call with an empty name and the call with no name must both list every device,
            // in this order.
            foreach (var found in new[] { DCPTools.ScanDevicesOnlyByName(AccessPoint, ""), DCPTools.ScanDevicesByName(AccessPoint) })
                Assert.Equal(new[] { "drive-1", "drive-2", "io-1" }, found.Select(d => d.NameOfStation));
        }

        [Fact]
        public void ScanByNameFindsThatDevice()
        {
            var node = Assert.Single(DCPTools.ScanDevicesOnlyByName(AccessPoint, "drive-2"));
            // Comparing one tuple checks every field of the node in a single assertion.
            Assert.Equal((DriveType, "192.168.0.11", "02-00-00-00-00-02", "255.255.255.0", "192.168.0.1"),
                (node.TypeOfStation, node.IP, node.Mac, node.SubnetMask, node.DefaultRouter));
            Assert.Equal("drive-2", Assert.Single(DCPTools.ScanDevicesByName(AccessPoint, "drive-2")).NameOfStation);
        }

        [Fact]
        public void ScanByDeviceTypeFindsOnlyThatType()
        {
            // The type filter drops io-1 even when it is asked for by name.
            Assert.Equal(new[] { "drive-1", "drive-2" }, DCPTools.ScanDevicesByName_S200(AccessPoint).Select(d => d.NameOfStation));
            Assert.Empty(DCPTools.ScanDevicesByName_S200(AccessPoint, "io-1"));
        }

        [Fact]
        public void ScanForAnUnknownNameFindsNone()
        {
            Assert.Empty(DCPTools.ScanDevicesOnlyByName(AccessPoint, "no-such-drive"));
        }

        [Fact]
        public void FlashLedAnswersOnlyForAKnownMac()
        {
            Assert.True(DCPTools.FlashLED(AccessPoint, "02-00-00-00-00-01"));
            // A MAC no device has gives false rather than an exception.
            Assert.False(DCPTools.FlashLED(AccessPoint, "02-00-00-00-00-09"));
        }

        [Fact]
        public void DeviceAnswersWithTheIpConfigurationSet()
        {
            var node = DCPTools.ScanDevicesOnlyByName(AccessPoint, "drive-2").Single();
            // The changed node is written back, then a fresh scan reads it, so the device must
            // have stored the values.
            node.IP = "10.0.0.5";
            node.SubnetMask = "255.0.0.0";
            node.DefaultRouter = "10.0.0.1";
            Assert.True(DCPTools.SetIpConfig(AccessPoint, node));
            var found = Assert.Single(DCPTools.ScanDevicesOnlyByName(AccessPoint, "drive-2"));
            Assert.Equal(("10.0.0.5", "255.0.0.0", "10.0.0.1"), (found.IP, found.SubnetMask, found.DefaultRouter));
        }

        [Fact]
        public void StationNameSetIsReadBack()
        {
            Assert.True(DCPTools.SetStationName(AccessPoint, "02-00-00-00-00-01", "axis-x"));
            var node = new DCPTools.IdentifyNode();
            Assert.True(DCPTools.GetStationName(AccessPoint, ref node));
            Assert.Equal("axis-x", node.NameOfStation);
            // The renamed device keeps its MAC and is found under its new name.
            Assert.Equal("02-00-00-00-00-01", Assert.Single(DCPTools.ScanDevicesOnlyByName(AccessPoint, "axis-x")).Mac);
        }
    }
}

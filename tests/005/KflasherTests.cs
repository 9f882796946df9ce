using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests.Kflasher
{
    public class KflasherTests
    {
        /// <summary>
        /// Binds port 0 so the system picks a free loopback port, then releases it for the device
        /// to bind. Another process could take the port in between.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void FlashesTheFileInOneKibPiecesWithTheirRanges()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var image = Path.Combine(dir, "image.bin");
            // 3000 bytes are not a multiple of 1024, so the last piece comes out short.
            var bytes = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(image, bytes);
            var port = FreePort();
            using (var device = new FlashDevice.FlashDevice(port, Path.Combine(dir, "flashed.bin")))
            {
                var output = Run.Program("kflasher", image, $"http://127.0.0.1:{port}/firmware");

                Assert.Contains("flash success !!!", output);
                Assert.Contains("100%", output);
                // Ranges are inclusive. 3000 bytes in 1024-byte pieces give 0–1023, 1024–2047 and
                // a final 952-byte piece, 2048–2999.
                Assert.Equal(new[] { (0L, 1023L), (1024L, 2047L), (2048L, 2999L) }, device.Ranges);
            }
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(dir, "flashed.bin")));
        }

        [Fact]
        public void ADeviceThatAnswersAnErrorGivesTheFlashException()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var image = Path.Combine(dir, "image.bin");
            File.WriteAllBytes(image, new byte[100]);
            var port = FreePort();
            // The device can't store the piece (its output folder is missing) and answers 500.
            using (new FlashDevice.FlashDevice(port, Path.Combine(dir, "missing", "flashed.bin")))
            {
                var output = Run.Program("kflasher", image, $"http://127.0.0.1:{port}/firmware");

                Assert.Contains("flash exception: ", output);
                Assert.Contains("500", output);
            }
        }

        [Fact]
        public void VersionAndUsage()
        {
            // A second argument of -verbose prints the version and not a flash. A single argument
            // prints the usage text.
            Assert.StartsWith("version: 1.0.3", Run.Program("kflasher", "x", "-verbose"));
            Assert.StartsWith("usage: kflasher", Run.Program("kflasher", "only-one-argument"));
        }
    }
}

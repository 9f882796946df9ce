// Example host of the drive communication library (008): a service collection, Bootstrapper,
// then IDrive from the container, connected to the drive at the address on the command line.
// Start the stand-in drive first (see README); the trace folder lies in the folder that TEMP names.
// Then it lists the devices found on the network through IS7DosService (the table S7DOS_DEVICES names).
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using OMSPlus.Enums;
using OMSPlus.Keywords;
using OMSPlus.Models;
using PcTool.Communication;
using PcTool.Communication.Abstractions;
using PcTool.Communication.Models;

namespace DriveExample
{
    public static class Program
    {
        /// <summary>
        /// Exit codes are 1 for missing arguments, 2 for a refused login, and 0 after a full run.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: DriveExample ADDRESS [USER PASSWORD]   (e.g. 127.0.0.1:50741 admin admin)");
                return 1;
            }
            // User and password are read only when both are given. With a user alone, admin and
            // admin are used.
            string user = args.Length > 2 ? args[1] : "admin", password = args.Length > 2 ? args[2] : "admin";

            var services = new ServiceCollection();
            Bootstrapper.InitCommunication(services);
            using ServiceProvider provider = services.BuildServiceProvider();
            IDrive drive = provider.GetRequiredService<IDrive>();

            drive.Connect(args[0]);
            Console.WriteLine("connected: " + drive.IsConnected() + ", user management: " + drive.GetUMACStatus());
            if (!drive.Login(user, password))
            {
                Console.WriteLine("login as " + user + " refused");
                return 2;
            }
            Console.WriteLine("logged in as " + user + ": " + drive.GetUMACStatus() + ", " + drive.GetUMACPrivilege());

            // Value is a float to match the Float32 data type.
            var speed = new DriveDataAddressStructure { DONumber = 1, ParameterNumber = 1082, Index = 0, DataType = ParamDataTypes.Float32, Value = 1500f };
            Console.WriteLine("p1082 = " + drive.ParameterService.ReadParam(speed));
            Console.WriteLine("write p1082 = 1500: " + drive.ParameterService.WriteParam(speed) + ", read back " + drive.ParameterService.ReadParam(speed));

            var sink = new BICOHandler.Param { Number = 840 };
            drive.BICOService.CreateConnection(sink, new BICOHandler.Param { Number = 722, Bit = 0 });
            // Read back to show the connection just made. It prints as r722.0 when the connection
            // took effect.
            BICOHandler.Param source = drive.BICOService.GetSource(sink);
            Console.WriteLine("BICO p840 <- r" + source.Number + "." + source.Bit);

            Console.WriteLine("acknowledge faults: " + drive.CCIService.AcknowledgeFaults());

            TelegramConfig telegram = drive.CommissioningService.GetTelegramConfig();
            Console.WriteLine("telegram " + telegram.TLG_MAIN_SIMPLE + ", receive slots " + string.Join(" ", telegram.TLG_SLOTLEN_REC)
                + ", transmit slots " + string.Join(" ", telegram.TLG_SLOTLEN_TRA));

            uint handle = 0;
            string config = Path.Combine(AppContext.BaseDirectory, "trace-config.xml");
            // && stops at the first false, so a trace that fails to start is never waited on or
            // read.
            if (drive.TraceService.TraceSetConfig(config, ref handle) && drive.TraceService.TraceStart(handle) && drive.TraceService.WaitForTraceEnded(handle))
            {
                var data = drive.TraceService.TraceGetData(handle);
                Console.WriteLine("trace " + handle + ": " + data.Count + " signals recorded");
                foreach (var signal in data)
                    Console.WriteLine("  " + string.Join(" ", signal));
                drive.TraceService.TraceReset();
            }
            else
            {
                Console.WriteLine("trace " + handle + " not recorded");
            }

            drive.Disconnect();
            Console.WriteLine("connected: " + drive.IsConnected());

            // Blocking on Result wraps any exception from the scan in an AggregateException.
            var devices = provider.GetRequiredService<IS7DosService>().ScanDevices("S7ONLINE").Result;
            Console.WriteLine(devices.Count + " devices found");
            foreach (DeviceInfo device in devices)
                Console.WriteLine("  " + device.DeviceName + ": " + device.DeviceType + ", " + device.IpAddress + ", " + device.Mac + ", " + device.SubnetMask);
            return 0;
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using S7DosBridge.Net;

namespace Tests.S7DosBridge
{
    /// <summary>
    /// A fresh device table for the native stand-in (stubs/S7Dos). The stand-in reads the table's
    /// path from S7DOS_DEVICES in the native environment, which Environment.SetEnvironmentVariable
    /// does not change on Linux, hence setenv; tests that set it share the collection
    /// "S7DOS_DEVICES" so that they do not run at the same time.
    /// </summary>
    public abstract class DeviceTable : IDisposable
    {
        protected const string AccessPoint = "S7ONLINE";
        protected readonly string m_table = Path.GetTempFileName();
        /// <summary>The device type that the S200 scans filter by: the code's own constant.</summary>
        protected static readonly string DriveType = (string)typeof(DCPTools).GetField("SINAMICS_S200", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnv(string name, string value, int overwrite);

        protected DeviceTable()
        {
            File.WriteAllLines(m_table, new[]
            {
                $"drive-1;{DriveType};192.168.0.10;02-00-00-00-00-01;255.255.255.0;192.168.0.1",
                $"drive-2;{DriveType};192.168.0.11;02-00-00-00-00-02;255.255.255.0;192.168.0.1",
                "io-1;IO device;192.168.0.20;02-00-00-00-00-03;255.255.255.0;192.168.0.1",
            });
            SetEnv("S7DOS_DEVICES", m_table, 1);
        }

        public virtual void Dispose() => File.Delete(m_table);
    }
}

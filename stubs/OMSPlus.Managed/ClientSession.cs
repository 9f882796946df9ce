// Stand-in for the native drive session library's managed wrapper, which is not available here.
// Only what the drive session layer (007) calls: a session to a drive address, its transport
// state, the transport login and legitimation, and one request/response exchange of bytes. The
// bytes travel over TCP in frames (u32 little-endian length, u8 kind, body) to the address given,
// at the port named in the address ("host:port") or by the environment variable OMSPLUS_PORT
// (default 50740). The stand-in drive in stubs/DriveStandIn answers them.
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Siemens.Automation.OMSPlus.Managed
{
    public enum L4Statuses { Disconnected, Connected }

    public enum ServiceLegitimationLevel { Read }

    public enum LegitimationMode { UserPassword }

    public sealed class Error
    {
        public Error(bool succeeded) { Succeeded = succeeded; }

        public bool Succeeded { get; }

        public bool Failed => !Succeeded;
    }

    public sealed class ClientSession : IDisposable
    {
        public const string PortVariable = "OMSPLUS_PORT";
        public const int DefaultPort = 50740;

        // Frame kinds, answered in the same kind by the drive.
        public const byte HelloFrame = 1, LegitimateFrame = 2, DataFrame = 3;

        private readonly string address;
        private readonly object gate = new object();
        private TcpClient client;
        private bool legitimationRequired;

        public ClientSession(string address)
        {
            this.address = address;
        }

        public L4Statuses L4Status => client != null && client.Connected ? L4Statuses.Connected : L4Statuses.Disconnected;

        /// <summary>Opens the transport (once) and asks the drive whether it wants a legitimation.</summary>
        public Error Login()
        {
            try
            {
                lock (gate)
                {
                    if (L4Status != L4Statuses.Connected)
                    {
                        client?.Dispose();
                        string host = address;
                        int port = DefaultPort;
                        int colon = address.LastIndexOf(':');
                        if (colon > 0)
                        {
                            host = address.Substring(0, colon);
                            port = int.Parse(address.Substring(colon + 1));
                        }
                        else if (int.TryParse(Environment.GetEnvironmentVariable(PortVariable), out int setting))
                        {
                            port = setting;
                        }
                        client = new TcpClient(host, port) { NoDelay = true };
                    }
                    legitimationRequired = Send(HelloFrame, new byte[0])[0] != 0;
                }
                return new Error(true);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is FormatException)
            {
                client?.Dispose();
                client = null;
                return new Error(false);
            }
        }

        public Error IsLegitimationRequired(ServiceLegitimationLevel level, out bool required)
        {
            required = legitimationRequired;
            return new Error(L4Status == L4Statuses.Connected);
        }

        public Error Legitimate(LegitimationMode mode, string user, SecureString password)
        {
            IntPtr plain = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                byte[] name = Encoding.UTF8.GetBytes(user ?? string.Empty);
                byte[] secret = Encoding.UTF8.GetBytes(Marshal.PtrToStringUni(plain));
                byte[] body = new byte[4 + name.Length + secret.Length];
                BitConverter.GetBytes((ushort)name.Length).CopyTo(body, 0);
                name.CopyTo(body, 2);
                BitConverter.GetBytes((ushort)secret.Length).CopyTo(body, 2 + name.Length);
                secret.CopyTo(body, 4 + name.Length);
                return new Error(Exchange(LegitimateFrame, body) is byte[] reply && reply.Length == 1 && reply[0] == 1);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(plain);
            }
        }

        /// <summary>Sends one request and returns the drive's response; throws IOException when the transport is gone.</summary>
        public byte[] Exchange(byte[] request)
        {
            return Exchange(DataFrame, request) ?? throw new IOException("not connected");
        }

        private byte[] Exchange(byte kind, byte[] body)
        {
            lock (gate)
            {
                if (L4Status != L4Statuses.Connected)
                    return null;
                try
                {
                    return Send(kind, body);
                }
                catch (IOException)
                {
                    client.Dispose();
                    client = null;
                    return null;
                }
            }
        }

        private byte[] Send(byte kind, byte[] body)
        {
            NetworkStream stream = client.GetStream();
            byte[] frame = new byte[5 + body.Length];
            BitConverter.GetBytes(body.Length + 1).CopyTo(frame, 0);
            frame[4] = kind;
            body.CopyTo(frame, 5);
            stream.Write(frame, 0, frame.Length);
            byte[] reply = ReadFrame(stream) ?? throw new IOException("connection closed");
            return reply.AsSpan(1).ToArray();
        }

        /// <summary>Reads one frame (kind byte and body); null when the peer closed the stream.</summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] length = new byte[4];
            if (stream.ReadAtLeast(length, 4, false) < 4)
                return null;
            byte[] frame = new byte[BitConverter.ToInt32(length, 0)];
            return stream.ReadAtLeast(frame, frame.Length, false) < frame.Length ? null : frame;
        }

        public void Dispose()
        {
            lock (gate)
            {
                client?.Dispose();
                client = null;
            }
        }
    }
}

// Stand-in for a drive, which is not available here: a plain program that listens on 127.0.0.1
// and answers the session library stand-in (stubs/OMSPlus.Managed) from its own state, by the
// layouts of the drive session layer's messages (007). Start: dotnet run --project
// stubs/DriveStandIn -- [port] [data file]; the port defaults to OMSPLUS_PORT, else 50740, and the
// data file to drive-data.txt beside the program. Tests start it in-process with port 0.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.OMSPlus.Managed;

namespace DriveStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0])
                : int.TryParse(Environment.GetEnvironmentVariable(ClientSession.PortVariable), out int setting) ? setting : ClientSession.DefaultPort;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "drive-data.txt");
            StandInDrive drive = StandInDrive.Load(dataFile);
            Console.WriteLine("drive stand-in listening on 127.0.0.1:" + drive.Start(port));
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public sealed partial class StandInDrive : IDisposable
    {
        private TcpListener listener;

        /// <summary>Listens on 127.0.0.1 at the port (0 = a free one) and returns the port.</summary>
        public int Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(AcceptAsync);
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        /// <summary>One client session: each frame is answered in a frame of the same kind.</summary>
        private void Serve(TcpClient client)
        {
            Peer peer = new Peer();
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    byte[] frame;
                    while ((frame = ClientSession.ReadFrame(stream)) != null)
                    {
                        byte[] body = frame.AsSpan(1).ToArray();
                        byte[] answer;
                        lock (this)
                        {
                            answer = frame[0] switch
                            {
                                ClientSession.HelloFrame => new[] { (byte)(LegitimationRequired ? 1 : 0) },
                                ClientSession.LegitimateFrame => new[] { (byte)(Legitimate(body) ? 1 : 0) },
                                _ => Answer(peer, body),
                            };
                        }
                        byte[] reply = new byte[5 + answer.Length];
                        BitConverter.GetBytes(answer.Length + 1).CopyTo(reply, 0);
                        reply[4] = frame[0];
                        answer.CopyTo(reply, 5);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
            lock (this)
            {
                if (masterControl == peer)
                    masterControl = null;
            }
        }

        public void Dispose()
        {
            listener?.Stop();
        }

        private sealed class Peer
        {
            internal bool LoggedIn;
            internal byte[] Token;
        }
    }
}

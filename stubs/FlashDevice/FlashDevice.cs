// Stand-in for the device that kflasher flashes (the real one is not here). It listens on
// 127.0.0.1 at the port given, takes each HTTP PUT and writes its body at the offset of the
// request's Range header into the output file, and answers 200; a piece it can't store gets 500.
//   usage: FlashDevice PORT OUTPUT_FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace FlashDevice
{
    public class FlashDevice : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_output;

        /// <summary>The inclusive byte ranges of the pieces received, in order.</summary>
        public List<(long From, long To)> Ranges { get; } = new List<(long From, long To)>();

        public FlashDevice(int port, string output)
        {
            m_output = output;
            m_listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            m_listener.Start();
            m_listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = m_listener.EndGetContext(ar);
                m_listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            context.Response.StatusCode = Store(context.Request);
            context.Response.Close();
        }

        private int Store(HttpListenerRequest request)
        {
            var match = Regex.Match(request.Headers["Range"] ?? "", @"^bytes=(\d+)-(\d+)$");
            if (request.HttpMethod != "PUT" || !match.Success)
            {
                return 400;
            }
            long from = long.Parse(match.Groups[1].Value), to = long.Parse(match.Groups[2].Value);
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            if (body.Length != to - from + 1)
            {
                return 400;
            }
            try
            {
                lock (Ranges)
                {
                    using (var file = new FileStream(m_output, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        file.Seek(from, SeekOrigin.Begin);
                        body.WriteTo(file);
                    }
                    Ranges.Add((from, to));
                }
                Console.WriteLine($"PUT bytes {from}-{to}");
                return 200;
            }
            catch (Exception e)
            {
                Console.WriteLine($"PUT bytes {from}-{to} failed: {e.Message}");
                return 500;
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out var port))
            {
                Console.WriteLine("usage: FlashDevice PORT OUTPUT_FILE");
                return;
            }
            using (new FlashDevice(port, args[1]))
            {
                Console.WriteLine($"listening on http://127.0.0.1:{port}/, writing to {args[1]}; Ctrl+C ends");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}

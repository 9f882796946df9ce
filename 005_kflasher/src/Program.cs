/*
 * Uploads a local file to an HTTP URL as a series of PUT requests of up to 1024 bytes each, every
 * request carrying a Range header with that piece's byte offsets. A percentage is printed in place
 * after each piece. A "-v" argument anywhere prints the version instead. Any failure stops the
 * upload and prints its message.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace kflasher
{
  class Program
  {
    public const string g_version = "1.0.3";
    public const string g_build = "20201006";
    public const int PUT_CHUNK_SIZE = 1024 * 1;
    public static bool g_showVersion = false;

    static void Main(string[] args)
    {
      for (int i = 0; i < args.Length; i++)
      {
        // Case-sensitive prefix test, so "-version" also matches.
        if (args[i].StartsWith("-v", false, null))
        {
          g_showVersion = true;
        }
      }

      if (g_showVersion)
      {
        Console.WriteLine("version: " + g_version);
        Console.WriteLine("build:   " + g_build);
        return;
      }

      if ((args.Length < 2) || string.IsNullOrEmpty(args[0]) || string.IsNullOrEmpty(args[1]))
      {
        Console.WriteLine("usage: kflasher xxx http://192.168.0.80/yyy");
        return;
      }

      Console.Write("flash " + args[0] + " to " + args[1] + ": ");

      try
      {
        using (var client = new HttpClient())
        {
          client.Timeout = TimeSpan.FromMilliseconds(10000);
          client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(new ProductHeaderValue("kflasher", "1.0")));
          client.DefaultRequestHeaders.Connection.Add("Keep-Alive");
          client.DefaultRequestHeaders.ExpectContinue = true;

          // https://docs.microsoft.com/en-us/dotnet/api/system.io.filemode?view=netframework-4.6.1
          // Specifies that the operating system should open an existing file. A System.IO.FileNotFoundException is thrown
          // if the file does not exist. Requires System.Security.Permissions.FileIOPermissionAccess.Read permission.
          using (var fs = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
          using (var br = new BinaryReader(fs))
          {
            long start = 0, end;
            string last = null;
            var buf = br.ReadBytes(PUT_CHUNK_SIZE);
            while (buf.Length > 0)
            {
              // For a 3000-byte file the pieces get ranges 0-1023, 1024-2047 and 2048-2999.
              end = start + buf.Length - 1;
              // Changing the shared default headers gives each following request the new range.
              client.DefaultRequestHeaders.Range = new RangeHeaderValue(start, end);
              var content = new ByteArrayContent(buf);
              var response = client.PutAsync(args[1], content);
              // Blocking wait; a failed send surfaces as an AggregateException.
              response.Wait();
              response.Result.EnsureSuccessStatusCode();
              start = end + 1;
              // Backspaces erase the previously printed percentage so the new one overwrites it.
              Console.Write(new string('\b', (last == null) ? 0 : last.Length));
              // Integer division: after the first piece of a 3000-byte file, 1024*100/3000 gives
              // 34. An empty file never enters the loop, so there is no division by zero.
              last = string.Format("{0}%", ((int)(start * 100 / fs.Length)));
              Console.Write(last);
              buf = br.ReadBytes(PUT_CHUNK_SIZE);
            }
          }
        }
      }
      catch (Exception e)
      {
        Console.WriteLine();
        Console.WriteLine("flash exception: " + e.Message);
        return;
      }

      Console.WriteLine();
      Console.WriteLine("flash success !!!");
    }
  }
}

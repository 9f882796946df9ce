/*
 * Parses command-line switches into static settings that FileNode and Utility read, then packs the
 * source directory into one output file. The steps run in a fixed order. First Setup builds the
 * node tree, then the root is renamed and content offsets are assigned, followed by name offsets.
 * The total is checked against the optional limit, and only then is the output created and written
 * with Build. Any failure prints a message and leaves Main through the same plain return as
 * success.
 */
using System;
using System.IO;

namespace evsatix
{
    internal class Program
    {
        /// <summary>
        /// These values are read by the node classes and Utility during Setup, Build and the
        /// shortcut checks.
        /// </summary>
        public static string g_src = null;
        public static string g_dst = null;
        public static Int64 g_maxSize = 0;
        public static bool g_gzip = false;
        public static bool g_bigEndian = false;
        public static bool g_showVersion = false;
        public static bool g_noLink = false;
        /// <summary>
        /// 版本
        /// </summary>
        public const string g_version = "1.0.7";
        /// <summary>
        /// 编译时间
        /// </summary>
        public const string g_build = "20220318";

        /// <summary>
        /// The Shell32 objects used by Utility are created on this thread, which runs in a
        /// single-threaded COM apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            #region 解析参数
            // -s, -t and -m take their value glued to the switch, e.g. -sweb gives source "web".
            // The other switches must match whole, ignoring case, unknown arguments are ignored,
            // and a repeated switch keeps its last value.
            for (var i = 0; i < args.Length; ++i)
            {
                if (args[i].StartsWith("-s", true, null))
                {
                    g_src = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-t", true, null))
                {
                    g_dst = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-m", true, null))
                {
                    // An unparsable limit falls back to 0, which turns the size check off.
                    if (!Int64.TryParse(args[i].Substring(2), out g_maxSize))
                    {
                        g_maxSize = 0;
                    }
                }
                else if (String.Compare(args[i], "-z", true) == 0)
                {
                    g_gzip = true;
                }
                else if (String.Compare(args[i], "-b", true) == 0)
                {
                    g_bigEndian = true;
                }
                else if (String.Compare(args[i], "-v", true) == 0)
                {
                    g_showVersion = true;
                }
                else if (String.Compare(args[i], "-nl", true) == 0)
                {
                    g_noLink = true;
                }
                else
                {
                }
            }
            // -v overrides everything else, and a missing -s or -t prints usage; neither case
            // writes output.
            if (g_showVersion)
            {//显示版本信息
                Console.WriteLine($"version: {g_version}");
                Console.WriteLine($"build:   {g_build}");
                goto success;
            }
            else if (String.IsNullOrEmpty(g_src) || String.IsNullOrEmpty(g_dst))
            {
                Console.WriteLine("usage: evsatix -swebApp -tweb.bin -mmaxSize -z -b -v");
                Console.WriteLine("-s: web application directory.");
                Console.WriteLine("-t: output file path name.");
                Console.WriteLine("-m: (optional)with max size check.");
                Console.WriteLine("-z: (optional)use gzip compression.");
                Console.WriteLine("-b: (optional)use big endian.");
                Console.WriteLine("-v: (optional)show version only.");
                goto success;
            }
            #endregion

            #region 分析目录
            var rootDirectory = new DirectoryNode(g_src);
            if (!rootDirectory.Setup())
            {
                Console.WriteLine("setup fail !!!");
                goto end;
            }
            #endregion

            #region 定位
            // The root is renamed before the locate passes so that its name slot is sized for this
            // name.
            rootDirectory.PathName = "elvorio";
            // Content offsets come first and names are packed after all content, so the value
            // LocateName returns is the total output size.
            var fileSize = rootDirectory.Locate(0);
            fileSize = rootDirectory.LocateName(fileSize);
            // E.g. -m1000 with a 1200-byte layout stops here, before the output file is created.
            if (g_maxSize != 0 && fileSize > g_maxSize)
            {// 文件大小超出上限
                Console.WriteLine($"output is too big (max_size: {g_maxSize}, cur_size: {fileSize})");
                goto end;
            }
            #endregion

            #region 写出文件
            try
            {
                // FileMode.Create truncates any existing output file.
                using (var fileWriter = new FileStream(g_dst, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    using (var bw = new BinaryWriter(fileWriter))
                    {
                        // Build seeks to each precomputed offset, so the whole image goes through
                        // this one writer.
                        if (!rootDirectory.Build(bw))
                        {
                            Console.WriteLine("build fail !!!");
                            goto end;
                        }
                    }
                }
            }catch(Exception ex)
            {
                Console.WriteLine($"write file exception: {ex.Message}");
                goto end;
            }
            Console.WriteLine("make success !!!");
            #endregion

        success:
            return;
        end:
            return;
        }
    }
}

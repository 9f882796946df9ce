/*
 * Loads GSD files into one shared MicrWinGsdQuery registry and validates them before install.
 * InitializeGsdsFromDirectory finds GSDML*.xml files, records the directory and passes them to
 * InitializeGsds, which validates, installs and registers them in parallel. ValidateGsdFileByXsd
 * checks the file-name convention and then the GSDML content, and ImportGSD in the query class
 * reuses it. DefaulLanguage is static and set by each InitializeGsds call, so later imports use
 * the language of the most recent initialization.
 */
using GSDMLCtrl.xsd2003_05_26;
using PnConfigLib.Consistency;
using PnConfigLib.GSDImport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;


namespace PnConfigLib.MicroWin.GSD
{
    public class MicroWinGsdMgr
    {
        /// <summary>
        /// 获取目录下所有的GSD文件
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        public static List<string> GetDirectoryAllGsdFiles(string directoryPath)
        {
            // A null, empty or missing directory gives an empty list, not an exception.
            if (string.IsNullOrEmpty(directoryPath) || !System.IO.Directory.Exists(directoryPath))
                return new List<string>();

            // search directory for GSD files, whatever the case of their names (as the name check)
            var gsdFiles = System.IO.Directory.GetFiles(directoryPath, "GSDML*.xml", new System.IO.EnumerationOptions { MatchCasing = System.IO.MatchCasing.CaseInsensitive });

            if (gsdFiles == null)
                return null;

            return gsdFiles.ToList();
        }

        public List<string> InitializeGsdsFromDirectory(string directoryPath, HashSet<string> validFiles, string language = "zh")
        {
            List<string> gsdFileList = GetDirectoryAllGsdFiles(directoryPath);

            if (gsdFileList == null || gsdFileList.Count == 0)
                return new List<string>();

            // The directory is recorded only when it holds at least one matching file.
            _curMWGsdQuery.AddGsdInstallPath(directoryPath);

            return InitializeGsds(gsdFileList.ToList(), validFiles, language);
        }


        public List<string> InitializeGsds(List<string> gsdFiles, HashSet<string> validFiles, string language = "zh")
        {
            DefaulLanguage = language;//设置默认语言
            List<string> gsdLines = new List<string>();
            var lockObj = new object();
            Parallel.ForEach(gsdFiles, (gsdfile) =>
            {
                // Files whose bare file name is in validFiles skip validation, using the set's own
                // comparer; every other file is validated first and skipped if it fails.
                if (!validFiles.Contains(Path.GetFileName(gsdfile)))
                {
                    // Validation holds the lock, so only one file is validated at a time while
                    // installs run in parallel; each validation resets the static
                    // ConsistencyManager state.
                    lock (lockObj)
                    {
                        var errList = new List<string>();
                        if (!ValidateGsdFileByXsd(gsdfile, ref errList))
                            return;
                    }

                }
                GsdWrapper gsdWrapper = new GsdWrapper(gsdfile, language);
                if (gsdWrapper.Install(gsdfile))
                {
                    // The registry is a plain Dictionary, so registration uses the same lock; the
                    // returned list follows completion order, not input order.
                    lock (lockObj)
                    {
                        if (_curMWGsdQuery.AddInstalledGsd(gsdWrapper.GsdName, gsdWrapper.GsdPath, gsdWrapper))
                        {
                            gsdLines.Add(gsdfile);
                        }
                    }
                }
            });
            return gsdLines;
        }


        /// <summary>
        /// Shared by all instances; ImportGSD reads it when building a wrapper.
        /// </summary>
        public static string DefaulLanguage { get; private set; } = "zh";

        private MicrWinGsdQuery _curMWGsdQuery = new MicrWinGsdQuery();
        public IMicroWinGSDQuery GsdQuery => _curMWGsdQuery;
        private static MicroWinGsdMgr _defaultInstance = new MicroWinGsdMgr();
        public static MicroWinGsdMgr Instance => _defaultInstance;

        /// <summary>
        /// 检验GSD文件名是否为指定的是别样式
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsValidGsdFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            try
            {
                // Example: 'GSDML-V2.3-a-b-12345678.xml' matches as 'GSDML-V', '2.3', '-a', '-b',
                // '-12345678', with no optional six-digit group, then '.xml' under IgnoreCase;
                // seven digits in the last group fail, and a match exceeding 500 ms times out and
                // returns false.
                System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex("^(GSDML-V){1}[0-9]+\\.[0-9]+-.+-.+(-[0-9]{8})(-[0-9]{6}){0,1}\\.XML$", System.Text.RegularExpressions.RegexOptions.IgnoreCase
                , TimeSpan.FromMilliseconds(500));
                return rex.IsMatch(fileName);

            }
            catch (Exception)
            {

            }
            return false;
        }

        public static bool ValidateGsdFileByXsd(string gsdFilePath, ref List<string> errList)
        {
            errList = errList ?? new List<string>();
            // A missing file returns false without adding a message.
            if (string.IsNullOrEmpty(gsdFilePath) || !File.Exists(gsdFilePath))
                return false;

            string gsdFileName = Path.GetFileName(gsdFilePath);

            // check GSD file name convention
            if (!IsValidGsdFileName(gsdFileName))
            {
                errList.Add("Name of GSDML does not match the claimed naming convention. E.g. 'GSDML-Vx.y-vendorname-modelname-jjjjmmdd.xml'");
                return false;
            }


            // Only the lower-cased file name is passed, so the version comes from the name alone
            // and not from the file's location.
            GsdmlIntegrationTarget gsdMLInfo = new GsdmlIntegrationTarget(new System.IO.FileInfo(gsdFileName.ToLowerInvariant()));

            string version = gsdMLInfo.Version;
            ConsistencyManager.Reset();

            ConsistencyManager fileChecker = new ConsistencyManager();
            bool bRet = fileChecker.ValidateGSDML(version, gsdFilePath);
            if (!bRet)
            {
                var tmpLogs = fileChecker.GetAllMessages();
                foreach (var log in tmpLogs)
                {
                    // Messages are added only on failure, each as 'Severity -- Message'; a passing
                    // file leaves errList as it was.
                    errList.Add($"{log.Severity} -- {log.Message}");
                }
            }
            return bRet;
        }

    }

}

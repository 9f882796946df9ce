/*
 * Drives traces on the connected device through communication.Connection.TraceService: configure,
 * start, poll, stop, upload, parse and reset. TraceSetConfig produces a handle. TraceStart,
 * TraceStop, GetTraceStatus and TraceGetData act only if that handle is among the handles the
 * device currently reports. The isTracing flag is set by TraceStart and cleared by TraceStop and
 * TraceReset, and WaitForTraceEnded reads it, so a stop or reset ends a pending wait. Local work
 * files live under TraceFolder. Exceptions are caught and logged, and callers get false, -1, an
 * empty string or null instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AcxParserWrapper;
using PcTool.Communication.Abstractions;
using PcTool.Communication.Drives;
using Siemens.ES.DataHandler;
using Siemens.ES.OmsPlus;

namespace Communication.Services
{
    internal class TraceService : PcTool.Communication.Abstractions.ITraceService
    {
        /// <summary>
        /// This is created once, when the type is first used. The environment variable must be set,
        /// because Path.Combine throws on null and the type would then fail to initialize.
        /// CreateDirectory leaves an existing folder as it is.
        /// </summary>
        private static readonly string TraceFolder = Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable(Messages.wo()), Messages.wp())).FullName;

        private bool isTracing;
        private readonly ICommunication communication;
        private readonly ILogger logger;

        public TraceService(ICommunication communication, ILogger logger)
        {
            this.communication = communication;
            this.logger = logger;
        }

        /// <summary>
        /// The archive is unpacked into a sibling folder named after it. The chosen entry is
        /// converted from ACX to an XML file beside it, and TraceFileAccess fills tracedData from
        /// that XML. The method returns false when no matching entry exists.
        /// </summary>
        private bool ReadTraceData(string traceUploadFile, ref List<List<double>> tracedData)
        {
            var arg = Path.Combine(Path.GetDirectoryName(traceUploadFile),
                                   Path.GetFileNameWithoutExtension(traceUploadFile) + Messages.ve());

            var unzipTraceFiles = ITraceInterface.Decompress(traceUploadFile, arg);

            var text = string.Empty;
            // If several entries match, the last one wins.
            foreach (var item in unzipTraceFiles)
            {
                if (!item.EndsWith(Messages.vf(), StringComparison.OrdinalIgnoreCase) &&
                    item.EndsWith(Messages.vg(), StringComparison.OrdinalIgnoreCase))
                {
                    text = item;
                }
            }

            if (string.IsNullOrEmpty(text) || !File.Exists(text))
                return false;

            var fileName = Path.GetFileNameWithoutExtension(text) + Messages.vh();
            var xmlFilePath = Path.Combine(Path.GetDirectoryName(text), fileName);
            // Any earlier XML output is removed so the conversion writes a fresh file.
            if (File.Exists(xmlFilePath))
                File.Delete(xmlFilePath);

            AcxTool.AcxToXmlFile(text, xmlFilePath);
            var result = TraceFileAccess.GetInstance(logger).ReadTraceDataFromXml(xmlFilePath, ref tracedData);
            if (Directory.Exists(arg))
                Directory.Delete(arg, true);

            return result;
        }

        /// <summary>
        /// This returns null rather than an empty list when nothing could be read.
        /// </summary>
        public List<List<double>> TraceGetData(uint handle)
        {
            var list = new List<List<double>>();
            Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);

            var text = Path.Combine(TraceFolder, Messages.vi());

            try
            {
                // A stale upload is removed first, so the later File.Exists check reflects only
                // this call's upload.
                if (File.Exists(text))
                    File.Delete(text);

                var traceService = communication.Connection.TraceService;
                var handles      = traceService.GetHandles(eTraceType.TraceTypeAny);
                foreach (var item in handles)
                {
                    if (item != handle)
                        continue;

                    // Data is uploaded only when the state is CompletedTePa and the upload
                    // succeeds. Only then is the trace stopped. If the handle is not listed,
                    // nothing is uploaded.
                    var (traceStatus, percentage) = traceService.GetState(item);

                    logger.Debug(string.Format(Messages.vj(), item, traceStatus, percentage));

                    // Upload trace data only if trace data is completed
                    if (traceStatus != eTraceStatus.CompletedTePa ||
                        !traceService.UploadTraceDataToLocal(text, handle, 1))
                        break;

                    traceService.Stop(handle);
                    break;
                }

                // The file exists only if the upload above wrote it.
                if (File.Exists(text))
                {
                    list.Clear();
                    ReadTraceData(text, ref list);
                }
            }
            catch (Exception arg)
            {
                logger.Debug(Messages.vk() + arg.Message);
                list.Clear();
            }

            // An exception clears the list, so read errors and "no data" both give null.
            if (list.Count == 0)
                return default;

            return list;
        }

        /// <summary>
        /// Every handle is reset even after a failure, and the result is false if any reset fails.
        /// The isTracing flag is cleared in all cases, which ends WaitForTraceEnded.
        /// </summary>
        public bool TraceReset()
        {
            var result = true;
            try
            {
                var traceService = communication.Connection.TraceService;
                var handles      = traceService.GetHandles(eTraceType.TraceTypeAny);
                foreach (var item in handles)
                {
                    var flag = traceService.Reset(item);
                    logger.Debug(string.Format(Messages.vl(), item, flag));
                    if (!flag)
                        result = false;
                }
            }
            catch (Exception arg)
            {
                logger.Debug(Messages.vm() + arg.Message);
                result = false;
            }

            isTracing = false;
            return result;
        }

        /// <summary>
        /// This unpacks an existing trace archive and replaces its configuration with configFile
        /// converted to ACX. It re-zips the inner settings folder and packs three files into
        /// TraceFolder under the zip's name plus a suffix. It returns that path, or an empty string
        /// on failure.
        /// </summary>
        public string GenTraceConfigZip(string zipFile, string configFile)
        {
            var tracingFileName = Path.GetFileNameWithoutExtension(zipFile) + Messages.vn();

            // Get the trace folder
            var currentDir = TraceFolder;

            // Construct the output trace file path
            var outputTraceFile = Path.Combine(currentDir, tracingFileName);

            // Check if the zip file exists
            if (!File.Exists(zipFile))
                return string.Empty;

            // create a destination folder to unzip files
            var destinationFolder = Path.Combine(currentDir, Path.GetFileNameWithoutExtension(zipFile) + Messages.ve());

            // avoid data is dirty, remove the directory firstly
            var subDirFolder = Path.Combine(destinationFolder, Messages.vo());
            // Earlier extraction output is deleted so leftovers are not packed into the new
            // archive.
            if (Directory.Exists(destinationFolder))
                Directory.Delete(destinationFolder, true);

            // create a folder
            Directory.CreateDirectory(destinationFolder);
            Directory.CreateDirectory(subDirFolder);

            // unzip .tcz file 
            var unzipTceFiles = ITraceInterface.Decompress(zipFile, destinationFolder);

            var temp = string.Empty;
            // An entry ending in the first suffix is remembered and later replaced by the
            // converted configuration. An entry ending in the other suffix, and not in the
            // excluded one, is itself unpacked into subDirFolder.
            foreach (var item in unzipTceFiles)
                if (item.EndsWith(Messages.vf(), StringComparison.OrdinalIgnoreCase))
                {
                    temp = item;
                }
                else if (!item.EndsWith(Messages.vp(), StringComparison.OrdinalIgnoreCase) &&
                         item.EndsWith(Messages.vq(), StringComparison.OrdinalIgnoreCase))
                {
                    var decompress = ITraceInterface.Decompress(item, subDirFolder);
                    foreach (var item2 in decompress)
                    {
                        if (item.EndsWith(Messages.vr(), StringComparison.OrdinalIgnoreCase))
                            break;
                    }
                }

            // Without the configuration entry there is nothing to replace, so the method gives up
            // and leaves the extraction folder in place.
            if (string.IsNullOrEmpty(temp) || !File.Exists(temp))
                return string.Empty;

            File.Delete(temp);

            // These paths assume the extracted entries sit directly in destinationFolder under
            // these names.
            var targetTmpXmlFile = Path.Combine(destinationFolder, Messages.vs());
            var targetAcxFile    = Path.Combine(destinationFolder, Messages.vf());
            var targetZipFile    = Path.Combine(destinationFolder, Messages.vp());
            var tceZipFile       = Path.Combine(destinationFolder, Messages.vq());
            var tceIniFile       = Path.Combine(subDirFolder, Messages.vr());

            // new tcz path
            var newTczFile = Path.Combine(destinationFolder, tracingFileName);
            var outputTczFile = outputTraceFile;

            try
            {
                // remove tmp.xml firstly
                if (File.Exists(targetTmpXmlFile))
                    File.Delete(targetTmpXmlFile);

                // copy the configuration file and convert it to an .acx file
                File.Copy(configFile, targetTmpXmlFile, true);
                // configFile is expected to be XML. It is copied to a temporary name, and that
                // copy is converted to the ACX file that takes the old entry's place.
                AcxTool.XmlToAcxFile(targetTmpXmlFile, targetAcxFile, false);

                // delete tmp.xml
                File.Delete(targetTmpXmlFile);

                // remove old tceZipPath
                // zip the tce.ini
                if (File.Exists(tceZipFile))
                    File.Delete(tceZipFile);

                // CreateFromDirectory throws if the target already exists, which is why the old
                // zip is deleted first. The subfolder is then removed, leaving only the three
                // files to pack.
                System.IO.Compression.ZipFile.CreateFromDirectory(subDirFolder, tceZipFile);
                Directory.Delete(subDirFolder, true);

                // compress following files to a .tcz file
                // targetAcxFile, targetZipFile, tceZipFile
                ITraceInterface.CompressFiles(new List<string>
                {
                    targetAcxFile,
                    targetZipFile,
                    tceZipFile
                }, newTczFile);

                // replace the file
                if (File.Exists(outputTczFile))
                    File.Delete(outputTczFile);

                // File.Move fails when the target exists, which is why the old output is deleted
                // just before.
                File.Move(newTczFile, outputTczFile);

                // remove destination folder
                Directory.Delete(destinationFolder, true);

                return outputTczFile;
            }
            catch (Exception arg4)
            {
                logger.Debug(Messages.vt() + arg4.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// The file must exist before anything is sent. The handle is written only on success and
        /// stays unchanged otherwise.
        /// </summary>
        public bool TraceSetConfig(string configFilePath, ref uint traceHandle)
        {
            var result = false;

            logger.Debug(Messages.vu() + configFilePath);

            if (string.IsNullOrEmpty(configFilePath) || !File.Exists(configFilePath))
            {
                logger.Debug(Messages.vv() + configFilePath + Messages.vw());
                return result;
            }

            try
            {
                var traceService = communication.Connection.TraceService;

                // find a trace that is still running
                var runningHandle = uint.MaxValue;
                var handles = traceService.GetHandles(eTraceType.TraceTypeAny);
                foreach (var item in handles)
                {
                    var traceStatus = traceService.GetState(item).Item1;

                    logger.Debug(string.Format(Messages.vx(), item, traceStatus));

                    if (traceStatus != eTraceStatus.InTrace)
                        continue;

                    runningHandle = item;
                    break;
                }

                // uint.MaxValue marks that no trace was found running. Only in that case is
                // Reset(0) called before loading the new configuration.
                if (runningHandle == uint.MaxValue)
                {
                    var resetResult = traceService.Reset(0);
                    logger.Debug(string.Format(Messages.vy(), resetResult));
                }

                // Set the configuration file
                var setConfigResult = traceService.SetConfigWithLocalFile(configFilePath);
                if (setConfigResult.Item2.Succeeded)
                {
                    traceHandle = setConfigResult.Item1;
                    logger.Debug(string.Format(Messages.vz(), configFilePath, traceHandle));
                }
                else if (setConfigResult.Item2.ErrorType != eCCIErrorType.OK)
                {
                    var enumerable = setConfigResult.Item2.ResponseArguments.ToList();
                    logger.Debug(string.Format(Messages.wa(), enumerable.First()));
                    // Worked example: with arguments [r, 2, n1, v1, n2, v2], errorCount is 2. On
                    // i=0 the loop logs element 3 (v1) with the number 2. On i=1 it logs element 5
                    // (v2) with the number 4.
                    var errorCount = enumerable.Count > 1 ? enumerable.ElementAt(1) : 0;

                    // index 0 : request return value
                    // index 1 : number of error entries 
                    // [EntryNo1 , EntryValue1, EntryNo2 , EntryValue2 ...]
                    for (var i = 0; i < errorCount; i++)
                        logger.Debug(string.Format(Messages.wb(), enumerable.ElementAt((i + 1) * 2 + 1), (i + 1) * 2));
                }

                result = setConfigResult.Item2.Succeeded;
            }
            catch (Exception arg4)
            {
                logger.Debug(Messages.wc() + arg4.Message);
                result = false;
            }

            logger.Debug(Messages.wd());

            return result;
        }

        /// <summary>
        /// The trace starts only if the handle is currently listed. The isTracing flag is set only
        /// on success.
        /// </summary>
        public bool TraceStart(uint handle)
        {
            var result = false;
            try
            {
                var traceService = communication.Connection.TraceService;
                var handles      = traceService.GetHandles(eTraceType.TraceTypeAny);
                logger.Debug(string.Format(Messages.we(), handles.Count));
                foreach (var item in handles)
                {
                    if (item != handle)
                        continue;

                    logger.Debug(string.Format(Messages.wf(), item));

                    result = traceService.Start(item);
                    logger.Debug(string.Format(Messages.wg(), item, result));
                    break;
                }
            }
            catch (Exception arg)
            {
                logger.Debug(Messages.wh() + arg.Message);
                result = false;
            }

            if (result)
                isTracing = true;

            return result;
        }

        /// <summary>
        /// Passing uint.MaxValue stops the first handle the device lists. Any other value stops
        /// only that handle. At most one trace is stopped per call.
        /// </summary>
        public bool TraceStop(uint handle)
        {
            var result = false;
            try
            {
                var traceService = communication.Connection.TraceService;
                var handles      = traceService.GetHandles(eTraceType.TraceTypeAny);
                foreach (var item in handles)
                {
                    if (handle != uint.MaxValue && item != handle)
                        continue;

                    result = traceService.Stop(item);
                    logger.Debug(string.Format(Messages.wi(), item, result));
                    break;
                }
            }
            catch (Exception arg)
            {
                logger.Debug(Messages.wj() + arg.Message);
                result = false;
            }

            if (result)
                isTracing = false;

            return result;
        }

        /// <summary>
        /// This blocks the calling thread and polls once per second with no time limit. It returns
        /// true at TRACE_FINISHED. It returns false once isTracing is cleared or the status is -1.
        /// Any other status keeps it looping.
        /// </summary>
        public bool WaitForTraceEnded(uint handle)
        {
            var result = false;
            while (true)
            {
                if (!isTracing)
                {
                    result = false;
                    break;
                }

                var status = GetTraceStatus(handle);
                if (status == -1)
                {
                    result = false;
                    break;
                }

                if (status == (int)eTraceStatus.TRACE_FINISHED)
                {
                    result = true;
                    break;
                }

                System.Threading.Thread.Sleep(1000);
            }

            return result;
        }

        /// <summary>
        /// This returns the eTraceStatus value as an int, or -1 when the handle is not listed or
        /// the call throws.
        /// </summary>
        public int GetTraceStatus(uint handle)
        {
            logger.Debug(Messages.wk());

            var result = -1;
            try
            {
                var traceService = communication.Connection.TraceService;
                var handles      = traceService.GetHandles(eTraceType.TraceTypeAny);
                foreach (var item in handles)
                {
                    if (item != handle)
                        continue;

                    var (traceStatus, percentage) = traceService.GetState(item);

                    logger.Debug(string.Format(Messages.wl(), item, traceStatus, percentage));

                    result = (int)traceStatus;
                    break;
                }
            }
            catch (Exception arg)
            {
                logger.Debug(Messages.wm() + arg.Message);
                result = -1;
            }

            logger.Debug(Messages.wn());

            return result;
        }
    }

}

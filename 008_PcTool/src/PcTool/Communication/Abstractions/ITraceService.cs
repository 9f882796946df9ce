/*
 * Interface for drive traces: set a config file to obtain a handle, start and stop by that handle,
 * wait for the end, then read the data as a list of lists of doubles.
 */
using System.Collections.Generic;

namespace PcTool.Communication.Abstractions
{
    public interface ITraceService
    {
        List<List<double>> TraceGetData(uint handle);

        bool TraceReset();

        string GenTraceConfigZip(string zipFile, string configFile);

        /// <summary>
        /// The handle is passed by ref, so the caller supplies a variable the call can set for
        /// later calls.
        /// </summary>
        bool TraceSetConfig(string configFilePath, ref uint handle);

        bool TraceStart(uint handle);

        bool TraceStop(uint handle);

        bool WaitForTraceEnded(uint handle);
    }
}

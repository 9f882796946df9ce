/*
 * Interface for reading and changing links between drive parameters, where a sink takes its value
 * from a source, either per bit or through an index.
 */
using OMSPlus.Keywords;
using System.Collections.Generic;

namespace PcTool.Communication.Abstractions
{
    public interface IBICOService
    {
        BICOHandler.Param GetIndexSource(BICOHandler.Param sink);

        /// <summary>
        /// One source can feed several sinks, so the result is a list.
        /// </summary>
        List<BICOHandler.Param> GetSinks(BICOHandler.Param source);

        /// <summary>
        /// Bit-based members default to bit 0 when no bit is given.
        /// </summary>
        BICOHandler.Param GetSource(BICOHandler.Param sink, int bit = 0);

        void ResetConnection(BICOHandler.Param bico, int value, int bit = 0);

        void ResetIndexConnection(BICOHandler.Param bico, int value);

        void CreateConnection(BICOHandler.Param sink, BICOHandler.Param source, int bit = 0);

        void CreateIndexConnection(BICOHandler.Param sink, BICOHandler.Param source);
    }
}

/*
 * Lets callers work with BICOHandler.Param values against the connected drive. Each public method
 * turns its Params into IBicoParameter descriptors through ToBico and sends them through
 * ReadSource, Connect or the drive's interconnection list. Answers come back through ToParam. The
 * connection is looked up on _communication at each call rather than kept. Failures are logged and
 * swallowed: reads give null or an empty list, and writes only log.
 */
using OMSPlus.Keywords;
using PcTool.Communication.Abstractions;
using Siemens.ES.CDParser.BICO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Communication.Services
{
    /// <summary>
    /// Reads and sets BICO interconnections of the connected drive. A bit interconnection
    /// addresses the sink at the bit given; an index interconnection addresses the sink's whole
    /// index (bit 0xFFFF). Resetting gives the sink a fixed value instead of a source.
    /// </summary>
    internal class BicoService : IBICOService
    {
        /// <summary>
        /// Index variants pass this to ToBico as an int, and casting it back to ushort keeps 65535
        /// unchanged.
        /// </summary>
        private const ushort NoBit = ushort.MaxValue;
        private readonly ICommunication _communication;
        private readonly ILogger _logger;

        public BicoService(ICommunication communication, ILogger logger)
        {
            _communication = communication;
            _logger = logger;
        }

        /// <summary>
        /// param.Bit is ignored here, because the bit comes from the argument. Each int is narrowed
        /// to ushort unchecked, so a negative value wraps; for example, -1 becomes 65535, the NoBit
        /// value.
        /// </summary>
        private static IBicoParameter ToBico(BICOHandler.Param param, int bit, eBicoDataType type)
        {
            return IBicoParameter.NewBicoParameter((ushort)param.DO, (ushort)param.Number, (ushort)param.Index, (ushort)bit, 0, 0, type);
        }

        /// <summary>
        /// DO, Number, Index and Bit are the only fields copied back into the new Param.
        /// </summary>
        private static BICOHandler.Param ToParam(IBicoParameter bico)
        {
            return new BICOHandler.Param { DO = bico.DO, Number = bico.Number, Index = bico.Index, Bit = bico.Bit };
        }

        /// <summary>
        /// The source the drive gives for the sink, or null when it has none or the read fails.
        /// </summary>
        private BICOHandler.Param ReadSource(IBicoParameter sink)
        {
            try
            {
                // The raw response words are decoded by the parser. A null parse is logged at
                // debug level and an exception at error level, and both end in the null return
                // below.
                var words = _communication.Connection.BicoService.GetBico(sink.ToCCIArgument());
                var connection = IBicoParser.NewInstance.FromCCIResponse(words);
                if (connection != null)
                {
                    return ToParam(connection.Source);
                }
                _logger.Debug("GetSource failed: p" + sink.Number);
            }
            catch (Exception ex)
            {
                _logger.Error("GetSource failed.", ex);
            }
            return null;
        }

        private void Connect(IBicoParameter sink, IBicoParameter source, List<uint> spareValue)
        {
            try
            {
                // The result of SetBico is only written to the debug log, so the public callers
                // get no success or failure back.
                var done = _communication.Connection.BicoService.SetBico(sink.ToCCIArgument(), source.ToCCIArgument(), spareValue);
                _logger.Debug(string.Format("SetBico p{0}: {1}", sink.Number, done));
            }
            catch (Exception ex)
            {
                _logger.Error("SetBico failed.", ex);
            }
        }

        public BICOHandler.Param GetIndexSource(BICOHandler.Param sink)
        {
            // INVALID paired with NoBit is the descriptor this class uses for every index read and
            // write.
            return ReadSource(ToBico(sink, NoBit, eBicoDataType.INVALID));
        }

        public BICOHandler.Param GetSource(BICOHandler.Param sink, int bit = 0)
        {
            // The bit argument, not sink.Bit, picks the bit that is read; it defaults to bit 0.
            return ReadSource(ToBico(sink, bit, eBicoDataType.BOOL));
        }

        /// <summary>
        /// The sinks that the drive's interconnection list connects to the source.
        /// </summary>
        public List<BICOHandler.Param> GetSinks(BICOHandler.Param source)
        {
            try
            {
                // The whole interconnection list is fetched and filtered in memory. source.Bit is
                // compared after a ushort cast, so 65535 matches sources of index interconnections
                // and 0, 1 and so on match single bits.
                return Siemens.ES.DataHandler.IOmsInterface.GetAllBicoConnections(_communication.Connection)
                    .Where(c => c.Source.DO == source.DO && c.Source.Number == source.Number && c.Source.Index == source.Index && c.Source.Bit == (ushort)source.Bit)
                    .Select(c => ToParam(c.Sink))
                    .ToList();
            }
            catch (Exception ex)
            {
                _logger.Error("GetSinks failed.", ex);
            }
            // This line is reached only after an exception, because a successful query returns
            // from inside the try even when nothing matches.
            return new List<BICOHandler.Param>();
        }

        public void ResetConnection(BICOHandler.Param bico, int value, int bit = 0)
        {
            // The source descriptor has zero for all four fields, and the spare words carry 0 and
            // then the value. For example, value 5 sends {0, 5}, and -1 is cast to 0xFFFFFFFF.
            Connect(ToBico(bico, bit, eBicoDataType.BOOL), IBicoParameter.NewBicoParameter(0, 0, 0, 0), new List<uint> { 0, (uint)value });
        }

        public void ResetIndexConnection(BICOHandler.Param bico, int value)
        {
            Connect(ToBico(bico, NoBit, eBicoDataType.INVALID), IBicoParameter.NewBicoParameter(0, 0, 0, 0), new List<uint> { 0, (uint)value });
        }

        public void CreateConnection(BICOHandler.Param sink, BICOHandler.Param source, int bit = 0)
        {
            // The sink bit comes from the argument and the source bit from source.Bit, with both
            // spare words zero.
            Connect(ToBico(sink, bit, eBicoDataType.BOOL), ToBico(source, source.Bit, eBicoDataType.BOOL), new List<uint> { 0, 0 });
        }

        public void CreateIndexConnection(BICOHandler.Param sink, BICOHandler.Param source)
        {
            // Both ends use NoBit with INVALID, so whole indexes are linked rather than single
            // bits.
            Connect(ToBico(sink, NoBit, eBicoDataType.INVALID), ToBico(source, NoBit, eBicoDataType.INVALID), new List<uint> { 0, 0 });
        }
    }
}

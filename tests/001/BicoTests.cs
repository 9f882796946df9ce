using System.Collections.Generic;
using System.Linq;
using Siemens.ES.CDParser.BICO;
using Xunit;

namespace Tests.Part001
{
    public class BicoTests
    {
        // Eight byte tokens, lowest byte first.
        private static string Bytes(params string[] tokens) => string.Join(Table.ByteSeparator, tokens);

        // Sink DO 3 / p3101[2].5, source DO 4 / p2050[0].bit 0xFFFF, spare 01..08,
        // flags 0x21A: quality 10, inversion 1, data type BYTE.
        private static readonly string Line = string.Join(Table.FieldSeparator,
            Bytes("05", "00", "02", "00", "1D", "0C", "03", "00"),
            Bytes("FF", "FF", "00", "00", "02", "08", "04", "00"),
            Bytes("01", "02", "03", "04", "05", "06", "07", "08"),
            Bytes("1A", "02", "00", "00", "00", "00", "00", "00"));

        [Fact]
        public void TextLinesBecomeConnectionsAndBack()
        {
            // Both CRLF and LF end a line, and the trailing line break adds no third connection.
            var connections = IBicoParser.NewInstance.ToESVersion(Line + "\r\n" + Line + "\n");

            Assert.Equal(2, connections.Count);
            var c = connections[0];
            // Each field holds four 16-bit words, low byte first, in the order bit, index, number,
            // DO: 1D 0C gives 0x0C1D = 3101.
            Assert.Equal(new ushort[] { 3, 3101, 2, 5 }, new[] { c.Sink.DO, c.Sink.Number, c.Sink.Index, c.Sink.Bit });
            Assert.Equal(new ushort[] { 4, 2050, 0, 0xFFFF }, new[] { c.Source.DO, c.Source.Number, c.Source.Index, c.Source.Bit });
            Assert.Equal(0, c.Sink.InversionFlag);
            // Flag byte 0x1A is quality 10 plus 0x10, which shows up as the source's inversion
            // while the sink stays uninverted.
            Assert.Equal(1, c.Source.InversionFlag);
            Assert.Equal(eBicoDataType.BYTE, c.Sink.DataType);
            Assert.Equal(eBicoDataType.BYTE, c.Source.DataType);
            // Spare bytes 01..08 split into two little-endian words, with bytes 5 to 8 first.
            Assert.Equal(new uint[] { 0x08070605, 0x04030201 }, c.SpareValueToCCI());
            Assert.Equal(Line, c.ToBinary());
        }

        [Fact]
        public void MalformedLinesAreSkipped()
        {
            var fields = Line.Split(Table.FieldSeparator);
            string threeFields = string.Join(Table.FieldSeparator, fields.Take(3));
            // A spare field of nine bytes also makes the line malformed.
            string nineSpareBytes = string.Join(Table.FieldSeparator, fields[0], fields[1], fields[2] + Table.ByteSeparator + "09", fields[3]);

            var connections = IBicoParser.NewInstance.ToESVersion(
                string.Join("\n", threeFields, nineSpareBytes, Line));

            // Malformed lines are dropped without an exception, and only the complete line
            // survives.
            Assert.Equal(Line, Assert.Single(connections).ToBinary());
        }

        [Fact]
        public void ParameterAndSpareValueBecomeCommandWords()
        {
            var sink = IBicoParameter.NewBicoParameter(2, 3101, 1, 5, 0x11, 1, eBicoDataType.DWORD);
            var source = IBicoParameter.NewBicoParameter(7, 840, 0, 0);
            var connection = IBicoConnection.NewInstance(sink, source, "01" + Table.ByteSeparator + "FF", 10);

            // The top byte of the first word carries the data type, then the inversion, with 0x11
            // in the low half. DO 2 and 3101 share the second word, and index 1 and bit 5 the
            // third.
            Assert.Equal(new uint[] { 0x04010011, 0x00020C1D, 0x00010005 }, sink.ToCCIArgument());
            // Two spare bytes fill the low word, low byte first, and the high word stays zero.
            Assert.Equal(new uint[] { 0, 0x0000FF01 }, connection.SpareValueToCCI());
        }

        [Fact]
        public void ResponseOfNineWordsBecomesConnection()
        {
            // 0x00070348 carries source DO 7 and 0x348 = 840.
            var words = new List<uint> { 0x11000104, 0x00020C1D, 0x00010005, 0x00000003, 0x00070348, 0x0000FFFF, 10, 0x08070605, 0x04030201 };

            var c = IBicoParser.NewInstance.FromCCIResponse(words);

            Assert.Equal(new ushort[] { 2, 3101, 1, 5 }, new[] { c.Sink.DO, c.Sink.Number, c.Sink.Index, c.Sink.Bit });
            Assert.Equal(1, c.Sink.InversionFlag);
            Assert.Equal(eBicoDataType.DWORD, c.Sink.DataType);
            Assert.Equal(new ushort[] { 7, 840, 0, 0xFFFF }, new[] { c.Source.DO, c.Source.Number, c.Source.Index, c.Source.Bit });
            Assert.Equal(eBicoDataType.WORD, c.Source.DataType);
            Assert.Equal(new uint[] { 0x08070605, 0x04030201 }, c.SpareValueToCCI());
            // With the source uninverted, the flag byte is quality 10 alone, even though the sink
            // is inverted.
            Assert.EndsWith(Bytes("0A", "04", "00", "00", "00", "00", "00", "00"), c.ToBinary());

            // Only exactly nine words make a connection; eight or ten give null.
            Assert.Null(IBicoParser.NewInstance.FromCCIResponse(words.Take(8).ToList()));
            Assert.Null(IBicoParser.NewInstance.FromCCIResponse(words.Append(0u).ToList()));
        }
    }
}

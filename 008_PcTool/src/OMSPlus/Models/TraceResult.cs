using System.Collections.Generic;

namespace OMSPlus.Models
{
    /// <summary>
    /// The recorded data of a trace: one entry per recorder.
    /// </summary>
    public class TraceResult
    {
        public List<TraceResultData> TraceResultDataList { get; } = new List<TraceResultData>();
    }

    /// <summary>
    /// One recorder: its ID, its array length and its values in recorded order.
    /// </summary>
    public class TraceResultData
    {
        public string ID { get; set; }

        public string ArrayLength { get; set; }

        public List<TraceResultDataValue> ValueList { get; } = new List<TraceResultDataValue>();
    }

    /// <summary>
    /// One recorded value as text, with the data type its element names.
    /// </summary>
    public class TraceResultDataValue
    {
        public string Value { get; set; }

        public string DataType { get; set; }
    }

    /// <summary>
    /// Names in the recorded data file.
    /// </summary>
    public static class ValueCons
    {
        /// <summary>The attribute of a value element that holds its data type.</summary>
        public const string STRING_TYPE = "TYPE";
    }
}

namespace OMSPlus.Keywords
{
    /// <summary>
    /// Names the ends of a BICO interconnection.
    /// </summary>
    public static class BICOHandler
    {
        /// <summary>
        /// A parameter of the drive as one end of an interconnection: drive object, number,
        /// index and bit.
        /// </summary>
        public class Param
        {
            public int DO { get; set; } = PcTool.Communication.Util.DRIVEOBJECT_CU;

            public int Number { get; set; }

            public int Index { get; set; }

            public int Bit { get; set; }
        }
    }
}

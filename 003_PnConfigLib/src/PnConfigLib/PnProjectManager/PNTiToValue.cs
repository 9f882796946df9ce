namespace PnConfigLib.PnProjectManager
{
    /// <summary>
    /// The isochronous input and output times (Ti, To) of an IO device's interface, with the
    /// limits they are checked against and their raster, in milliseconds.
    /// </summary>
    public class PNTiToValue
    {
        public decimal Ti { get; set; }

        public decimal To { get; set; }

        public decimal TiMin { get; set; }

        public decimal TiMax { get; set; }

        public decimal ToMin { get; set; }

        public decimal ToMax { get; set; }

        public decimal TiToBase { get; set; }
    }
}

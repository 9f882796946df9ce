/*
 * Holds five string fields of an IM record: tag function, tag location, date, descriptor and
 * signature.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class IMRecord
    {
        public string IM_Tag_Function { get; set; }
        public string IM_Tag_Location { get; set; }
        public string IM_Date { get; set; }
        public string IM_Descripor { get; set; }
        public string IM_Signature { get; set; }
    }
}

using OMSPlus.Models;
using System.Collections.Generic;

namespace OMSPlus.Keywords
{
    /// <summary>
    /// One component of the drive from its device information: its number, its type and its
    /// named values.
    /// </summary>
    public class Component
    {
        public int ID { get; set; }

        public int TypeID { get; set; }

        public List<ParamInfo> Consts { get; set; } = new List<ParamInfo>();
    }
}

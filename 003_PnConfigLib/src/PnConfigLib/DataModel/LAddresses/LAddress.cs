using System.Collections.Generic;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.DataModel.LAddresses
{
    /// <summary>
    /// The logical address (hardware identifier) of an object.
    /// </summary>
    public class LAddress
    {
        public LAddress(int lAddressValue)
        {
            LAddressValue = lAddressValue;
        }

        public int LAddressValue { get; }
    }

    /// <summary>
    /// The logical addresses given out in a run, with their objects.
    /// </summary>
    public static class LAddressContainer
    {
        public static Dictionary<LAddress, PclObject> UsedAddresses { get; set; } = new Dictionary<LAddress, PclObject>();
    }
}

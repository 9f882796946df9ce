using System.Collections.Generic;

namespace PnConfigLib.DataModel
{
    /// <summary>
    /// The IO addresses of the devices whose module values are filled, handed on from one device
    /// to the next.
    /// </summary>
    internal class IOAddressManager
    {
        /// <summary>
        /// The input and output address elements of the configuration, in the order filled.
        /// </summary>
        public List<object> IOAddresses { get; } = new List<object>();
    }

    /// <summary>
    /// IO addresses per IO system ID, for the check that none exceeds the largest address.
    /// </summary>
    internal class InputOutputAddressMap
    {
        public InputOutputAddressMap(Dictionary<string, List<uint>> ioAddresses)
        {
            StartIOAddressesForOutput = ioAddresses;
        }

        public Dictionary<string, List<uint>> StartIOAddressesForOutput { get; }
    }
}

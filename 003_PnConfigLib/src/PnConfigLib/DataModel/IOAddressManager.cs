using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.DataModel
{
    /// <summary>
    /// The IO addresses of the devices whose module values are filled, handed on from one device
    /// to the next.
    /// </summary>
    internal class IOAddressManager
    {
        private readonly Dictionary<string, SortedSet<uint>> m_Used = new Dictionary<string, SortedSet<uint>>();

        /// <summary>
        /// Marks length bytes as used in the IO system's input or output range, from the start
        /// given, else from the lowest start where they are all free; returns the start.
        /// </summary>
        internal uint Reserve(string ioSystemId, bool isInput, uint? start, int length)
        {
            string key = (isInput ? "I:" : "Q:") + ioSystemId;
            if (!m_Used.TryGetValue(key, out SortedSet<uint> used))
            {
                m_Used[key] = used = new SortedSet<uint>();
            }

            uint first = start ?? 0;
            while (!start.HasValue && Enumerable.Range(0, length).Any(offset => used.Contains(first + (uint)offset)))
            {
                first++;
            }

            for (uint address = first; address < first + length; address++)
            {
                used.Add(address);
            }

            return first;
        }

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

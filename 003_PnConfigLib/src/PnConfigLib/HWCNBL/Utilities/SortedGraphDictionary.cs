/*
 * Holds a sorted dictionary from strings to string lists, stored by reference in a get-only
 * property.
 */
namespace PnConfigLib.HWCNBL.Utilities
{
    using System.Collections.Generic;

    public class SortedGraphDictionary
    {
        public SortedGraphDictionary(SortedDictionary<string, List<string>> graphDictionary)
        {
            GraphDictionary = graphDictionary;
        }

        public SortedDictionary<string, List<string>> GraphDictionary { get; }
    }
}

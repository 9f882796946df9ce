/*
 * Holds a list of string lists behind a get-only property set in the constructor.
 */
namespace PnConfigLib.HWCNBL.Utilities
{
    using System.Collections.Generic;

    public class ListOfList
    {
        public ListOfList(IList<List<string>> listInList)
        {
            ListInList = listInList;
        }

        public IList<List<string>> ListInList { get; }
    }
}

using System.Linq;

namespace App.Users
{
    partial class CdClassData
    {
        /// <summary>
        /// Writes the values as text through SetGroupDataString, in the current culture that the
        /// typed getters parse with.
        /// </summary>
        private bool SetGroupData<T>(string groupName, string dataName, T[] values, int? groupId)
        {
            return this.SetGroupDataString(groupName, dataName, values.Select(v => v.ToString()).ToArray(), groupId);
        }
    }
}

using System;
using System.IO;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel;

namespace Tests003
{
    /// <summary>
    /// A test of part 003 that starts from an empty consistency log and catalogue (static in the
    /// part) and works in a temporary folder of its own, removed afterwards.
    /// </summary>
    public abstract class PartState : IDisposable
    {
        protected readonly string m_Folder;

        protected PartState(string folderPrefix)
        {
            m_Folder = Directory.CreateTempSubdirectory(folderPrefix).FullName;
            ConsistencyManager.Reset();
            Catalog.DeviceList.Clear();
            Catalog.ModuleList.Clear();
            Catalog.SubmoduleList.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
            ConsistencyManager.Reset();
        }
    }
}

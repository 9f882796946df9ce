using System.IO;

namespace PnConfigLib.MicroWin.PnData
{
    /// <summary>
    /// A binary record that writes itself, its body and its child records.
    /// </summary>
    interface IPnObjectSerialization
    {
        void Serialize(BinaryWriter binaryWriter);
    }
}

using System.Text;

namespace App.ParameterBlocks
{
    /// <summary>
    /// Turns a command name into its 16-bit command code without reading the name: an FNV-1a hash
    /// of its bytes, folded to 16 bits. Codes 0, 0x1000 (channel open) and 0x8000 (response poll)
    /// belong to CciCommandMessage and are skipped. Real drives number their commands otherwise.
    /// </summary>
    internal static class OpCodeResolver
    {
        internal static uint ResolveOpCode(string commandName)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(commandName))
            {
                hash = (hash ^ b) * 16777619;
            }
            uint code = (hash >> 16) ^ (hash & 0xFFFF);
            return code == 0 || code == 0x1000 || code == 0x8000 ? code + 1 : code;
        }
    }
}

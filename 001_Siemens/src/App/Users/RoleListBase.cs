using Siemens.ES.CDParser;
using System.IO;
using System.Text;

namespace App.Users
{
    /// <summary>
    /// Base of the role list: turns the text form (see Utils.ParseBinaryString) into the binary
    /// records that ReadRoles reads.
    /// </summary>
    internal abstract class RoleListBase
    {
        protected abstract bool ReadRoles(BinaryReader reader);

        /// <summary>
        /// Empty text is an empty list, as Serialize gives for one.
        /// </summary>
        public bool ReadRolesFromText(string text)
        {
            byte[] bytes = Utils.ParseBinaryString(text);
            using (var reader = new BinaryReader(new MemoryStream(bytes.Length == 0 ? new byte[2] : bytes)))
            {
                return ReadRoles(reader);
            }
        }

        /// <summary>
        /// Reads a string written as a 16-bit byte length and UTF-8.
        /// </summary>
        internal static string ReadUtf8String(BinaryReader reader)
        {
            ushort length = reader.ReadUInt16();
            return Encoding.UTF8.GetString(reader.ReadBytes(length));
        }
    }
}

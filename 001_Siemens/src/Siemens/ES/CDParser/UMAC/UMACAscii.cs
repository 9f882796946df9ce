using System;
using System.Collections.Generic;
using System.IO;

namespace Siemens.ES.CDParser.UMAC
{
    /// <summary>
    /// Base of the user list: turns the text form (see Utils.ParseBinaryString) into the binary
    /// records that ReadFrom reads. Strings are a 16-bit byte length and UTF-8, hex fields a 16-bit
    /// byte length and raw bytes.
    /// </summary>
    internal abstract class UMACAscii
    {
        protected List<User> m_users = new List<User>();

        protected abstract bool ReadFrom(BinaryReader reader);

        /// <summary>
        /// Empty text is an empty list, as the writers give for one.
        /// </summary>
        public bool ReadFromText(string text)
        {
            byte[] bytes = Utils.ParseBinaryString(text);
            using (var reader = new BinaryReader(new MemoryStream(bytes.Length == 0 ? new byte[4] : bytes)))
            {
                return ReadFrom(reader);
            }
        }

        protected static string ReadString(BinaryReader reader)
        {
            return App.Users.RoleListBase.ReadUtf8String(reader);
        }

        protected static string ReadHexString(BinaryReader reader)
        {
            ushort length = reader.ReadUInt16();
            return Convert.ToHexString(reader.ReadBytes(length));
        }
    }
}

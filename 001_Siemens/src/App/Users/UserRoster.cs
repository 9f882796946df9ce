namespace App.Users
{
    using Resources;
    using Siemens.ES.CDParser;
    using Siemens.ES.CDParser.UMAC;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    internal class UserRoster : UMACAscii
    {
        public List<User> Users => this.m_users;

        internal IEnumerable<string> FindRoles(string username)
        {
            var user = (m_users)?.Find(u =>
                u.Name == username
            );

            if (user == null)
            {
                return Array.Empty<string>();
            }

            return user.Roles;
        }

        protected override bool ReadFrom(BinaryReader reader)
        {
            m_users = new List<User>();

            // The file opens with a 32-bit user count followed by that many user records; a
            // truncated stream makes BinaryReader throw rather than return a short list.
            uint userCount = reader.ReadUInt32();

            for (uint u = 0; u < userCount; u++)
            {
                m_users.Add(ProcessUser(reader));
            }

            return true;
        }

        private User ProcessUser(BinaryReader reader)
        {
            // Field order mirrors ToBinaryString: name, two hex fields, a U32, three strings, two
            // U16s, then the role list. Only the name and roles are kept.
            string userName = ReadString(reader);

            ReadHexString(reader);
            ReadHexString(reader);
            reader.ReadUInt32();

            ReadString(reader);
            ReadString(reader);
            ReadString(reader);

            reader.ReadUInt16();
            reader.ReadUInt16();

            // The role count is 16-bit, so a user holds at most 65535 roles; zero gives an empty
            // array.
            var rolesCount = reader.ReadUInt16();
            var roles = new string[rolesCount];

            for (ushort r = 0; r < rolesCount; r++)
            {
                roles[r] = ReadString(reader);
            }

            return new(userName, roles);
           
        }

        public string ToBinaryString()
        {
            // An empty roster produces a fixed string from the table instead of a listing with a
            // zero count.
            if (this.m_users.Count() == 0)
            {
                return StringTable.GetString110();
            }

            List<byte> bytes = [];

            uint userCount = (uint)this.m_users.Count();

            // Counts and lengths are written with BitConverter, so byte order follows the machine;
            // on little-endian hosts this matches a BinaryReader reading the record back.
            bytes.AddRange(BitConverter.GetBytes(userCount));

            foreach (var user in this.m_users)
            {
                // First we store the name, then 2 empty hex fields, an unused U32 and 3 empty name-like fields
                WriteString(bytes, user.Name);
                WriteHexString(bytes, String.Empty);
                WriteHexString(bytes, String.Empty);
                bytes.AddRange(BitConverter.GetBytes((uint)0));
                for (int i = 0; i < 3; ++i)
                {
                    WriteString(bytes, String.Empty);
                }

                // Two unknown 16-bit fields
                for (int r = 0; r < 2; ++r)
                {
                    bytes.AddRange(BitConverter.GetBytes((ushort)0));
                }

                WriteString(bytes, user.Roles);
            }

            return Utils.FormatBinaryString(
                bytes.Select(
                    (b) => b.ToString(StringTable.GetString139()))
                    .ToList());
        }

        private static void WriteString(List<byte> bytes, string str)
        {
            // A null string is written as an empty one.
            byte[] stringBuff = Encoding.UTF8.GetBytes(str ?? String.Empty);
            // The cast keeps only the low 16 bits, so a UTF-8 name over 65535 bytes would write a
            // wrong length prefix.
            ushort strSize = (ushort)stringBuff.Length;
            bytes.AddRange(BitConverter.GetBytes(strSize));
            bytes.AddRange(stringBuff);
        }

        private static void WriteHexString(List<byte> bytes, string str)
        {
            byte[] strBytes;

            if (String.IsNullOrEmpty(str))
            {
                strBytes = [];
            }
            else
            {
                // This should not be needed, but just in case we make sure that 
                // there are no partial bytes remaining that would throw an Exception below
                if (str.Length % 2 != 0)
                {
                    // Dropping the last character means "ABC" is written as the single byte 0xAB.
                    str = str.Substring(0, str.Length - 1);
                }

                const int BASE = 16;
                strBytes = Enumerable.Range(0, str.Length / 2)
                    .Select(x => Convert.ToByte(str.Substring(x * 2, 2), BASE)).ToArray();
            }

            // Two hex characters make one byte, so "0A1B" gives length 2 and bytes 0A 1B.
            ushort strSize = (ushort)strBytes.Length;
            bytes.AddRange(BitConverter.GetBytes(strSize));
            bytes.AddRange(strBytes);
        }

        private static void WriteString(List<byte> bytes, IEnumerable<string> roles)
        {
            roles ??= Array.Empty<string>();

            // Roles are enumerated twice, once for the count and once for the loop, so the
            // sequence must give the same items both times.
            ushort rolesCount = (ushort)roles.Count();

            bytes.AddRange(BitConverter.GetBytes(rolesCount));

            foreach (var r in roles)
            {
                WriteString(bytes, r);
            }
        }
    }
}

/*
 * Holds a fixed table of 81 text entries stored as scrambled UTF-8 bytes and hands each one out by
 * index. The static constructor unscrambles the whole byte array in place once, before any member
 * is used. Each ResourceTextN accessor then returns its cached string, or on first use decodes a
 * fixed byte range through GetRS and stores the result in DecodedStrings. Ranges are laid end to
 * end in index order, each starting where the previous one ends, so changing one entry's byte
 * length shifts the offset of every later entry. TraceConfigStore uses entries 52 to 58 as path
 * parts, a suffix check and archive entry names, and entry 5 as its export failure result.
 */
using System.Runtime.InteropServices;

namespace Resources
{
    /// <summary>
    /// The layout attribute only governs instance fields, and the class declares none; every member
    /// is static.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
    {
        #region static local variables

        /// <summary>
        /// These bytes become UTF-8 text only after each one is XORed with its own index and 0xAA.
        /// The static constructor rewrites the array in place instead of copying it, so after type
        /// initialisation it holds the decoded bytes, and a second XOR pass would scramble them
        /// again.
        /// </summary>
        internal static byte[] EncodedData = new byte[] { 133, 232, 236, 134, 233, 221, 195, 216, 210, 248, 238, 192, 203, 194, 132, 152, 154, 156, 159, 228, 145, 251, 221, 201, 211, 232, 254, 208, 219, 210, 148, 136, 170, 172, 175, 212, 161, 217, 237, 225, 247, 230, 167, 161, 231, 233, 224, 165, 180, 180, 220, 248, 234, 254, 199, 211, 243, 254, 245, 177, 171, 183, 179, 211, 191, 165, 171, 189, 167, 160, 162, 166, 167, 186, 199, 193, 135, 137, 128, 197, 172, 154, 148, 140, 155, 223, 193, 221, 213, 212, 173, 172, 217, 179, 149, 129, 171, 144, 134, 168, 163, 170, 236, 240, 226, 228, 239, 130, 130, 232, 131, 183, 181, 174, 168, 130, 144, 190, 177, 184, 242, 238, 240, 246, 155, 152, 144, 156, 108, 98, 107, 104, 122, 102, 99, 99, 5, 3, 65, 79, 66, 7, 10, 10, 126, 90, 76, 88, 101, 113, 93, 80, 87, 19, 13, 17, 17, 113, 97, 123, 73, 95, 65, 70, 64, 68, 73, 84, 37, 35, 97, 111, 98, 39, 82, 100, 118, 110, 125, 57, 35, 63, 59, 88, 66, 92, 67, 54, 75, 74, 59, 81, 11, 31, 9, 50, 32, 14, 1, 8, 66, 94, 64, 70, 39, 36, 48, 44, 44, 62, 95, 36, 81, 41, 29, 17, 7, 22, 64, 64, 89, 52, 48, 90, 13, 57, 39, 60, 62, 20, 2, 44, 47, 38, 96, 124, 102, 96, 23, 18, 5, 26, 28, 29, 17, 17, 123, 125, 51, 61, 52, 113, 120, 120, 16, 52, 222, 202, 243, 231, 207, 194, 201, 141, 159, 131, 135, 231, 243, 233, 231, 241, 243, 244, 246, 242, 251, 230, 155, 157, 211, 221, 212, 145, 224, 214, 216, 192, 239, 171, 181, 169, 169, 202, 220, 194, 209, 164, 221, 220, 169, 195, 229, 241, 251, 192, 214, 248, 243, 250, 188, 160, 178, 180, 209, 210, 194, 222, 194, 208, 205, 182, 199, 191, 143, 131, 153, 136, 205, 160, 164, 206, 161, 149, 139, 144, 138, 160, 182, 152, 147, 154, 220, 192, 210, 212, 163, 166, 169, 182, 176, 177, 133, 133, 239, 233, 175, 161, 168, 237, 236, 236, 132, 160, 178, 166, 159, 139, 187, 182, 189, 249, 227, 255, 251, 155, 135, 157, 147, 133, 159, 152, 154, 158, 111, 114, 15, 9, 79, 65, 72, 13, 116, 66, 76, 84, 67, 7, 25, 5, 29, 119, 106, 30, 99, 98, 19, 121, 83, 71, 81, 106, 120, 86, 89, 80, 42, 54, 40, 46, 79, 76, 88, 68, 84, 70, 39, 92, 41, 81, 101, 105, 111, 126, 55, 90, 90, 48, 91, 111, 125, 102, 96, 74, 88, 118, 121, 112, 74, 86, 72, 78, 61, 56, 51, 44, 38, 39, 47, 47, 65, 71, 5, 11, 30, 91, 86, 86, 58, 30, 8, 28, 41, 61, 17, 28, 19, 87, 73, 85, 109, 13, 29, 7, 13, 27, 5, 2, 12, 8, 5, 24, 97, 103, 37, 43, 62, 123, 14, 56, 50, 42, 57, 125, 111, 115, 119, 29, 4, 8, 21, 5, 233, 244, 229, 236, 237, 231, 239, 235, 229, 132, 253, 252, 137, 227, 197, 209, 219, 224, 246, 216, 211, 218, 156, 128, 146, 148, 241, 242, 226, 254, 226, 240, 173, 214, 167, 223, 239, 227, 249, 232, 173, 192, 196, 174, 193, 245, 235, 240, 234, 192, 214, 248, 243, 250, 188, 160, 178, 180, 195, 198, 201, 214, 208, 209, 165, 165, 207, 201, 143, 129, 136, 205, 204, 204, 164, 128, 146, 134, 191, 171, 155, 150, 157, 217, 195, 223, 219, 187, 167, 189, 179, 165, 191, 184, 186, 190, 143, 146, 239, 233, 175, 161, 168, 237, 148, 162, 172, 180, 163, 231, 249, 229, 253, 158, 136, 150, 141, 128, 145, 153, 155, 244, 141, 140, 249, 147, 181, 161, 75, 112, 102, 72, 67, 74, 12, 16, 2, 4, 97, 98, 114, 110, 114, 96, 29, 102, 23, 111, 95, 83, 73, 88, 29, 112, 116, 30, 113, 69, 91, 64, 122, 80, 70, 104, 99, 106, 44, 48, 34, 36, 77, 78, 66, 78, 66, 76, 89, 90, 76, 80, 81, 81, 59, 61, 115, 125, 116, 49, 56, 56, 80, 116, 30, 10, 51, 39, 15, 2, 9, 77, 95, 67, 71, 39, 51, 41, 39, 49, 51, 52, 54, 50, 59, 38, 91, 93, 19, 29, 20, 81, 32, 22, 24, 0, 47, 107, 117, 105, 105, 29, 3, 25, 29, 15, 9, 15, 25, 2, 20, 10, 9, 124, 5, 4, 113, 27, 61, 41, 51, 8, 30, 48, 59, 50, 116, 104, 138, 140, 233, 234, 250, 230, 250, 232, 133, 254, 143, 247, 199, 203, 209, 192, 217, 218, 214, 215, 209, 203, 156, 209, 221, 210, 212, 145, 206, 218, 216, 143, 170, 219, 233, 251, 239, 226, 233, 249, 231, 241, 227, 224, 232, 233, 235, 241, 186, 253, 241, 247, 250, 191, 236, 252, 224, 242, 253, 244, 226, 242, 230, 181, 145, 219, 149, 191, 143, 131, 153, 136, 178, 130, 146, 128, 139, 130, 144, 128, 136, 219, 131, 201, 131, 223, 152, 146, 151, 128, 208, 159, 153, 131, 212, 157, 171, 189, 173, 233, 175, 239, 154, 172, 174, 182, 165, 225, 168, 168, 160, 160, 250, 186, 172, 249, 183, 177, 184, 184, 170, 243, 171, 224, 171, 249, 244, 129, 66, 78, 90, 76, 14, 78, 94, 72, 2, 88, 18, 92, 6, 113, 69, 73, 79, 94, 24, 87, 81, 91, 89, 78, 18, 90, 94, 17, 66, 88, 64, 84, 102, 37, 124, 112, 126, 106, 126, 104, 99, 103, 32, 113, 103, 117, 101, 104, 127, 111, 125, 107, 62, 100, 44, 96, 50, 117, 113, 120, 122, 114, 112, 47, 74, 16, 89, 20, 62, 14, 30, 12, 15, 6, 20, 4, 20, 71, 18, 4, 22, 14, 29, 42, 10, 13, 21, 19, 21, 83, 19, 16, 24, 25, 27, 1, 106, 41, 45, 105, 43, 34, 60, 57, 59, 53, 33, 45, 51, 34, 23, 49, 40, 50, 54, 62, 23, 49, 40, 101, 7, 26, 62, 37, 110, 30, 58, 33, 155, 157, 225, 199, 218, 156, 158, 228, 204, 215, 150, 149, 243, 238, 202, 209, 139, 141, 237, 240, 208, 203, 143, 143, 231, 250, 222, 197, 128, 131, 240, 218, 255, 233, 228, 236, 204, 230, 226, 236, 240, 250, 211, 245, 244, 238, 234, 226, 220, 247, 247, 248, 234, 172, 174, 223, 253, 252, 252, 244, 247, 249, 215, 244, 132, 133, 135, 157, 206, 140, 131, 131, 148, 134, 146, 149, 198, 145, 133, 137, 143, 158, 216, 222, 217, 223, 212, 137, 139, 131, 149, 203, 214, 222, 206, 213, 229, 130, 166, 175, 161, 224, 143, 162, 175, 179, 175, 175, 163, 169, 176, 182, 150, 178, 171, 173, 241, 156, 179, 176, 162, 188, 190, 180, 184, 163, 157, 145, 126, 82, 88, 76, 103, 107, 111, 66, 76, 80, 84, 111, 71, 74, 65, 96, 72, 73, 87, 75, 30, 79, 93, 79, 65, 90, 94, 86, 22, 84, 91, 88, 122, 100, 102, 108, 96, 123, 127, 55, 34, 68, 114, 110, 115, 119, 64, 100, 110, 122, 91, 118, 107, 113, 104, 61, 125, 117, 48, 103, 119, 123, 97, 112, 25, 75, 1, 26, 78, 6, 2, 14, 13, 17, 18, 4, 5, 19, 72, 69, 31, 3, 8, 28, 29, 11, 92, 6, 66, 14, 92, 81, 31, 25, 4, 0, 62, 107, 33, 58, 110, 52, 125, 48, 49, 44, 53, 51, 37, 34, 23, 49, 40, 62, 57, 52, 13, 48, 41, 47, 49, 54, 112, 34, 34, 37, 49, 52, 199, 139, 203, 200, 192, 193, 195, 217, 130, 193, 197, 129, 200, 210, 200, 201, 252, 210, 212, 220, 158, 209, 221, 208, 215, 147, 217, 223, 150, 237, 253, 229, 170, 232, 233, 231, 224, 224, 248, 173, 224, 230, 160, 239, 243, 235, 232, 165, 245, 233, 184, 252, 243, 239, 232, 228, 244, 250, 252, 244, 216, 246, 249, 240, 163, 133, 178, 128, 158, 187, 190, 174, 210, 211, 208, 209, 214, 201, 165, 166, 162, 185, 185, 186, 181, 175, 189, 190, 185, 167, 162, 178, 180, 167, 176, 180, 158, 138, 230, 145, 131, 131, 142, 140, 129, 136, 144, 128, 133, 140, 234, 159, 147, 139, 140, 139, 157, 138, 143, 152, 128, 253, 138, 152, 134, 141, 157, 133, 126, 121, 80, 25, 30, 31, 28, 84, 12, 98, 67, 89, 104, 82, 73, 71, 95, 73, 109, 116, 127, 124, 99, 111, 102, 99, 101, 124, 119, 116, 107, 96, 89, 78, 90, 90, 91, 92, 73, 95, 93, 71, 65, 85, 71, 85, 80, 85, 69, 86, 89, 73, 78, 86, 82, 90, 70, 86, 92, 84, 81, 69, 85, 88, 53, 40, 39, 39, 40, 38, 43, 57, 7, 15, 5, 6, 20, 6, 9, 75, 59, 56, 32, 59, 55, 60, 51, 57, 51, 39, 49, 50, 50, 71, 68, 69, 122, 123, 121, 103, 15, 12, 20, 3, 3, 14, 5, 30, 9, 1, 27, 22, 14, 26, 12, 16, 17, 17, 114, 20, 2, 12, 17, 21, 18, 5, 17, 6, 249, 230, 231, 237, 231, 233, 229, 238, 227, 247, 233, 238, 232, 226, 244, 234, 233, 250, 251, 237, 247, 233, 249, 239, 253, 231, 239, 253, 255, 249, 235, 240, 218, 196, 219, 218, 217, 208, 205, 201, 198, 204, 206, 196, 214, 200, 215, 218, 215, 223, 209, 223, 215, 218, 208, 217, 208, 198, 195, 206, 223, 217, 192, 208, 184, 173, 169, 170, 171, 171, 169, 171, 163, 182, 172, 181, 185, 160, 165, 177, 191, 172, 185, 160, 173, 170, 190, 179, 183, 167, 175, 188, 183, 164, 191 };

        /// <summary>
        /// There is one cache slot per accessor, for indices 0 to 80; a slot stays null until its
        /// accessor first runs and GetRS fills it.
        /// </summary>
        internal static string[] DecodedStrings = new string[81];

        #endregion

        /// <summary>
        /// The runtime runs this once, after the static field initialisers and before the first
        /// access to any static member, so EncodedData is fully populated when the loop starts and
        /// every accessor reads decoded bytes.
        /// </summary>
        static StringTable()
        {
            // The XOR is computed in int and then cast to byte, so only the low 8 bits of the
            // index matter: at i = 300 (0x12C), the byte is XORed with 0x2C and then 0xAA, the
            // same mask as at i = 44.
            for (int i = 0; i < EncodedData.Length; i++)
                EncodedData[i] = (byte)(EncodedData[i] ^ i ^ 0xAA);
        }

        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8, stores the result in slot index and
        /// returns it. Length counts bytes, not characters, so an entry with multi-byte characters
        /// yields a string shorter than its length. If offset and length fall outside EncodedData,
        /// GetString throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetRS(int index, int offset, int length)
        {
            string result = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            // Storing the result before returning it lets the accessor's null-coalescing check
            // skip GetRS on every later call.
            DecodedStrings[index] = result;
            return result;
        }

        #region properties

        /// <summary>
        /// Every accessor has this shape: it returns the cached slot if that slot is set, and
        /// otherwise decodes its fixed byte range. Entry 0 covers bytes 0 to 17.
        /// </summary>
        public static string ResourceText0()
        {
            return DecodedStrings[0] ?? GetRS(0, 0, 18);
        }

        /// <summary>
        /// Offset 18 is entry 0's offset plus its length (0 + 18), the end-to-end rule that each
        /// later entry follows.
        /// </summary>
        public static string ResourceText1()
        {
            return DecodedStrings[1] ?? GetRS(1, 18, 16);
        }

        /// <summary>
        /// This entry starts at 34 = 18 + 16 and covers bytes 34 to 41.
        /// </summary>
        public static string ResourceText2()
        {
            return DecodedStrings[2] ?? GetRS(2, 34, 8);
        }

        /// <summary>
        /// A 47-byte entry such as this one, covering bytes 42 to 88, is still read in a single
        /// GetString call.
        /// </summary>
        public static string ResourceText3()
        {
            return DecodedStrings[3] ?? GetRS(3, 42, 47);
        }

        /// <summary>
        /// This entry covers bytes 89 to 105, so entry 5 starts at 106.
        /// </summary>
        public static string ResourceText4()
        {
            return DecodedStrings[4] ?? GetRS(4, 89, 17);
        }

        /// <summary>
        /// A zero length reads no bytes. BuildConfigArchive returns this entry when an export
        /// fails.
        /// </summary>
        public static string ResourceText5()
        {
            return DecodedStrings[5] ?? GetRS(5, 106, 0);
        }

        /// <summary>
        /// This entry also starts at 106 because entry 5 consumed no bytes; its 112 bytes run to
        /// 217.
        /// </summary>
        public static string ResourceText6()
        {
            return DecodedStrings[6] ?? GetRS(6, 106, 112);
        }

        public static string ResourceText7()
        {
            // Entries 7 and 8 are single bytes, at 218 and 219.
            return DecodedStrings[7] ?? GetRS(7, 218, 1);
        }

        public static string ResourceText8()
        {
            return DecodedStrings[8] ?? GetRS(8, 219, 1);
        }

        public static string ResourceText9()
        {
            // This entry covers bytes 220 to 327, and entry 10 follows at 328.
            return DecodedStrings[9] ?? GetRS(9, 220, 108);
        }

        public static string ResourceText10()
        {
            return DecodedStrings[10] ?? GetRS(10, 328, 106);
        }

        public static string ResourceText11()
        {
            return DecodedStrings[11] ?? GetRS(11, 434, 118);
        }

        public static string ResourceText12()
        {
            // Entries 9 to 13 are each over 100 bytes; this one covers bytes 552 to 663.
            return DecodedStrings[12] ?? GetRS(12, 552, 112);
        }

        public static string ResourceText13()
        {
            return DecodedStrings[13] ?? GetRS(13, 664, 120);
        }

        public static string ResourceText14()
        {
            // This entry starts at 784 = 664 + 120, after the 120-byte entry 13.
            return DecodedStrings[14] ?? GetRS(14, 784, 17);
        }

        public static string ResourceText15()
        {
            return DecodedStrings[15] ?? GetRS(15, 801, 9);
        }

        public static string ResourceText16()
        {
            return DecodedStrings[16] ?? GetRS(16, 810, 25);
        }

        public static string ResourceText17()
        {
            return DecodedStrings[17] ?? GetRS(17, 835, 5);
        }

        public static string ResourceText18()
        {
            // This entry covers bytes 840 to 929, which is 90 bytes.
            return DecodedStrings[18] ?? GetRS(18, 840, 90);
        }

        public static string ResourceText19()
        {
            return DecodedStrings[19] ?? GetRS(19, 930, 4);
        }

        public static string ResourceText20()
        {
            return DecodedStrings[20] ?? GetRS(20, 934, 30);
        }

        public static string ResourceText21()
        {
            return DecodedStrings[21] ?? GetRS(21, 964, 37);
        }

        public static string ResourceText22()
        {
            return DecodedStrings[22] ?? GetRS(22, 1001, 11);
        }

        public static string ResourceText23()
        {
            // Entries 23 to 33 are short, 4 to 6 bytes each, packed from 1012 to 1071.
            return DecodedStrings[23] ?? GetRS(23, 1012, 4);
        }

        public static string ResourceText24()
        {
            return DecodedStrings[24] ?? GetRS(24, 1016, 5);
        }

        public static string ResourceText25()
        {
            return DecodedStrings[25] ?? GetRS(25, 1021, 5);
        }

        public static string ResourceText26()
        {
            return DecodedStrings[26] ?? GetRS(26, 1026, 5);
        }

        public static string ResourceText27()
        {
            // This entry covers bytes 1031 to 1035.
            return DecodedStrings[27] ?? GetRS(27, 1031, 5);
        }

        public static string ResourceText28()
        {
            return DecodedStrings[28] ?? GetRS(28, 1036, 6);
        }

        public static string ResourceText29()
        {
            return DecodedStrings[29] ?? GetRS(29, 1042, 6);
        }

        public static string ResourceText30()
        {
            return DecodedStrings[30] ?? GetRS(30, 1048, 6);
        }

        public static string ResourceText31()
        {
            return DecodedStrings[31] ?? GetRS(31, 1054, 6);
        }

        public static string ResourceText32()
        {
            return DecodedStrings[32] ?? GetRS(32, 1060, 6);
        }

        public static string ResourceText33()
        {
            return DecodedStrings[33] ?? GetRS(33, 1066, 6);
        }

        public static string ResourceText34()
        {
            // Entries 34 and 35 are 7 bytes each, at 1072 and 1079.
            return DecodedStrings[34] ?? GetRS(34, 1072, 7);
        }

        public static string ResourceText35()
        {
            return DecodedStrings[35] ?? GetRS(35, 1079, 7);
        }

        public static string ResourceText36()
        {
            // This entry covers bytes 1086 to 1107.
            return DecodedStrings[36] ?? GetRS(36, 1086, 22);
        }

        public static string ResourceText37()
        {
            return DecodedStrings[37] ?? GetRS(37, 1108, 9);
        }

        public static string ResourceText38()
        {
            // This three-byte entry covers bytes 1117 to 1119.
            return DecodedStrings[38] ?? GetRS(38, 1117, 3);
        }

        public static string ResourceText39()
        {
            return DecodedStrings[39] ?? GetRS(39, 1120, 30);
        }

        public static string ResourceText40()
        {
            // Two bytes, at 1150 and 1151.
            return DecodedStrings[40] ?? GetRS(40, 1150, 2);
        }

        public static string ResourceText41()
        {
            return DecodedStrings[41] ?? GetRS(41, 1152, 6);
        }

        public static string ResourceText42()
        {
            return DecodedStrings[42] ?? GetRS(42, 1158, 5);
        }

        public static string ResourceText43()
        {
            return DecodedStrings[43] ?? GetRS(43, 1163, 4);
        }

        public static string ResourceText44()
        {
            // This entry covers bytes 1167 to 1192, which is 26 bytes.
            return DecodedStrings[44] ?? GetRS(44, 1167, 26);
        }

        public static string ResourceText45()
        {
            return DecodedStrings[45] ?? GetRS(45, 1193, 5);
        }

        public static string ResourceText46()
        {
            return DecodedStrings[46] ?? GetRS(46, 1198, 4);
        }

        public static string ResourceText47()
        {
            // This entry covers bytes 1202 to 1255, which is 54 bytes; entry 48 follows at 1256.
            return DecodedStrings[47] ?? GetRS(47, 1202, 54);
        }

        public static string ResourceText48()
        {
            return DecodedStrings[48] ?? GetRS(48, 1256, 12);
        }

        public static string ResourceText49()
        {
            return DecodedStrings[49] ?? GetRS(49, 1268, 28);
        }

        public static string ResourceText50()
        {
            // This entry covers bytes 1296 to 1335, which is 40 bytes.
            return DecodedStrings[50] ?? GetRS(50, 1296, 40);
        }

        public static string ResourceText51()
        {
            return DecodedStrings[51] ?? GetRS(51, 1336, 13);
        }

        /// <summary>
        /// BuildConfigArchive joins this 12-byte entry to its work folder as the axa file path, and
        /// ReadConfigArchive uses it as the entry name to load from the archive.
        /// </summary>
        public static string ResourceText52()
        {
            return DecodedStrings[52] ?? GetRS(52, 1349, 12);
        }

        /// <summary>
        /// This entry names the subfolder that BuildConfigArchive creates and zips into the inner
        /// archive.
        /// </summary>
        public static string ResourceText53()
        {
            return DecodedStrings[53] ?? GetRS(53, 1361, 8);
        }

        /// <summary>
        /// This is the file name of the empty file created inside that subfolder.
        /// </summary>
        public static string ResourceText54()
        {
            return DecodedStrings[54] ?? GetRS(54, 1369, 13);
        }

        /// <summary>
        /// This is the name of the inner archive built from that subfolder, placed directly in the
        /// work folder.
        /// </summary>
        public static string ResourceText55()
        {
            return DecodedStrings[55] ?? GetRS(55, 1382, 12);
        }

        /// <summary>
        /// BuildConfigArchive uses this entry twice: as the outer archive's name inside the work
        /// folder, and as its final name in destDir.
        /// </summary>
        public static string ResourceText56()
        {
            return DecodedStrings[56] ?? GetRS(56, 1394, 11);
        }

        public static string ResourceText57()
        {
            // This three-byte suffix is required by ReadConfigArchive and ReadTraceDataArchive,
            // compared case-insensitively, before either opens a path.
            return DecodedStrings[57] ?? GetRS(57, 1405, 3);
        }

        public static string ResourceText58()
        {
            // This is the entry name that ReadTraceDataArchive loads from a trace data archive.
            return DecodedStrings[58] ?? GetRS(58, 1408, 12);
        }

        public static string ResourceText59()
        {
            return DecodedStrings[59] ?? GetRS(59, 1420, 6);
        }

        public static string ResourceText60()
        {
            return DecodedStrings[60] ?? GetRS(60, 1426, 8);
        }

        public static string ResourceText61()
        {
            return DecodedStrings[61] ?? GetRS(61, 1434, 10);
        }

        public static string ResourceText62()
        {
            return DecodedStrings[62] ?? GetRS(62, 1444, 9);
        }

        public static string ResourceText63()
        {
            return DecodedStrings[63] ?? GetRS(63, 1453, 11);
        }

        public static string ResourceText64()
        {
            // This entry covers bytes 1464 to 1478, which is 15 bytes.
            return DecodedStrings[64] ?? GetRS(64, 1464, 15);
        }

        public static string ResourceText65()
        {
            return DecodedStrings[65] ?? GetRS(65, 1479, 12);
        }

        public static string ResourceText66()
        {
            return DecodedStrings[66] ?? GetRS(66, 1491, 4);
        }

        public static string ResourceText67()
        {
            return DecodedStrings[67] ?? GetRS(67, 1495, 4);
        }

        public static string ResourceText68()
        {
            return DecodedStrings[68] ?? GetRS(68, 1499, 12);
        }

        public static string ResourceText69()
        {
            return DecodedStrings[69] ?? GetRS(69, 1511, 15);
        }

        public static string ResourceText70()
        {
            // A single byte, at 1526.
            return DecodedStrings[70] ?? GetRS(70, 1526, 1);
        }

        public static string ResourceText71()
        {
            return DecodedStrings[71] ?? GetRS(71, 1527, 10);
        }

        public static string ResourceText72()
        {
            return DecodedStrings[72] ?? GetRS(72, 1537, 12);
        }

        public static string ResourceText73()
        {
            return DecodedStrings[73] ?? GetRS(73, 1549, 4);
        }

        public static string ResourceText74()
        {
            // This entry covers bytes 1553 to 1558.
            return DecodedStrings[74] ?? GetRS(74, 1553, 6);
        }

        public static string ResourceText75()
        {
            return DecodedStrings[75] ?? GetRS(75, 1559, 12);
        }

        public static string ResourceText76()
        {
            return DecodedStrings[76] ?? GetRS(76, 1571, 8);
        }

        public static string ResourceText77()
        {
            return DecodedStrings[77] ?? GetRS(77, 1579, 8);
        }

        public static string ResourceText78()
        {
            // This entry covers bytes 1587 to 1604, which is 18 bytes.
            return DecodedStrings[78] ?? GetRS(78, 1587, 18);
        }

        public static string ResourceText79()
        {
            return DecodedStrings[79] ?? GetRS(79, 1605, 15);
        }

        public static string ResourceText80()
        {
            // The last entry ends at byte 1630 (1620 + 11 - 1), so accessors read only offsets 0
            // to 1630.
            return DecodedStrings[80] ?? GetRS(80, 1620, 11);
        }

        #endregion
    }
}

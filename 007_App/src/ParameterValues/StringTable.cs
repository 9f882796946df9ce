/*
 * Holds 113 UTF-8 strings packed back to back in one byte array, masked so the raw bytes differ
 * from the text, and hands each one out through its own numbered getter. The static constructor
 * unmasks the whole array once, in place, before any getter can run. Each getter first checks its
 * slot in CachedStrings and, only when that slot is still null, calls DecodeString with its slot
 * number, byte offset and byte length. DecodeString builds the string from that slice and stores
 * it in the slot, so later calls return the stored instance without reading the bytes again.
 */
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace ParameterValues
{
	/// <summary>
	/// The class has no instance fields, so this layout attribute has no effect on the two static
	/// arrays below.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// The runtime runs this once, before the first access to any member of the class and after
		/// the static field initializers below, so EncodedStrings is already filled when the loop
		/// starts. The pass works in place and is one-way: running the array through this loop a
		/// second time would mask every byte again and every later decode would produce wrong text.
		/// </summary>
		static StringTable()
		{
			// The loop covers every byte of the array, including bytes of slices no getter is ever
			// asked for, so all unmasking happens here and none happens inside the getters.
			for (int i = 0; i < StringTable.EncodedStrings.Length; i++)
			{
				// Each byte is XORed with its own index and with 170, and the cast keeps only the
				// low 8 bits, so indexes above 255 wrap and the effective mask is (i mod 256) XOR
				// 170. Example: for i = 300 the low byte of 300 is 44, and 44 XOR 170 = 134, so
				// the byte at index 300 is XORed with 134. XOR undoes itself, so applying the same
				// mask twice gives back the original byte.
				StringTable.EncodedStrings[i] = (byte)(StringTable.EncodedStrings[i] ^ i ^ 170);
			}
		}

		/// <summary>
		/// Every getter follows this pattern: a non-null cached entry is returned as is, otherwise
		/// the slice is decoded and cached. Slot 0 reads bytes 0 through 28 (offset 0, length 29),
		/// and each later slice begins exactly where the previous one ends.
		/// </summary>
		public static string GetString0()
		{
			return StringTable.CachedStrings[0] ?? StringTable.DecodeString(0, 0, 29);
		}

		public static string GetString1()
		{
			// Offset 29 = 0 + 29, the end of slot 0's slice; these 30 bytes end at 59, where
			// GetString2 begins.
			return StringTable.CachedStrings[1] ?? StringTable.DecodeString(1, 29, 30);
		}

		public static string GetString2()
		{
			// These 31 bytes run from 59 through 89; GetString3 and GetString4 also take 31 bytes
			// each, starting at 90 and 121.
			return StringTable.CachedStrings[2] ?? StringTable.DecodeString(2, 59, 31);
		}

		public static string GetString3()
		{
			return StringTable.CachedStrings[3] ?? StringTable.DecodeString(3, 90, 31);
		}

		public static string GetString4()
		{
			return StringTable.CachedStrings[4] ?? StringTable.DecodeString(4, 121, 31);
		}

		public static string GetString5()
		{
			return StringTable.CachedStrings[5] ?? StringTable.DecodeString(5, 152, 32);
		}

		public static string GetString6()
		{
			return StringTable.CachedStrings[6] ?? StringTable.DecodeString(6, 184, 32);
		}

		public static string GetString7()
		{
			// Slot 7's 27 bytes run from 216 through 242, so GetString8 starts at 243.
			return StringTable.CachedStrings[7] ?? StringTable.DecodeString(7, 216, 27);
		}

		public static string GetString8()
		{
			return StringTable.CachedStrings[8] ?? StringTable.DecodeString(8, 243, 28);
		}

		public static string GetString9()
		{
			// 34 bytes from 271 end at 305, the start of GetString10's 2-byte slice.
			return StringTable.CachedStrings[9] ?? StringTable.DecodeString(9, 271, 34);
		}

		public static string GetString10()
		{
			// Length counts UTF-8 bytes, not characters, so this 2-byte slice yields at most two
			// characters; the same byte-versus-character rule applies to every getter.
			return StringTable.CachedStrings[10] ?? StringTable.DecodeString(10, 305, 2);
		}

		public static string GetString11()
		{
			return StringTable.CachedStrings[11] ?? StringTable.DecodeString(11, 307, 24);
		}

		public static string GetString12()
		{
			return StringTable.CachedStrings[12] ?? StringTable.DecodeString(12, 331, 21);
		}

		public static string GetString13()
		{
			return StringTable.CachedStrings[13] ?? StringTable.DecodeString(13, 352, 26);
		}

		public static string GetString14()
		{
			// The longest slice in the table: 128 bytes from 378 through 505, ending where
			// GetString15 begins at 506.
			return StringTable.CachedStrings[14] ?? StringTable.DecodeString(14, 378, 128);
		}

		public static string GetString15()
		{
			// A 2-byte slice at 506, right after GetString14's long one; GetString16 follows at
			// 508 with 11 bytes ending at 518.
			return StringTable.CachedStrings[15] ?? StringTable.DecodeString(15, 506, 2);
		}

		public static string GetString16()
		{
			return StringTable.CachedStrings[16] ?? StringTable.DecodeString(16, 508, 11);
		}

		public static string GetString17()
		{
			// Length 0 at offset 519, so DecodeString reads no bytes from the array, and
			// GetString18 starts at the same offset 519 because this slice takes up no room.
			return StringTable.CachedStrings[17] ?? StringTable.DecodeString(17, 519, 0);
		}

		public static string GetString18()
		{
			// Starts at 519 because GetString17's slice is empty; its 3 bytes end at 521, so
			// GetString19 starts at 522.
			return StringTable.CachedStrings[18] ?? StringTable.DecodeString(18, 519, 3);
		}

		public static string GetString19()
		{
			return StringTable.CachedStrings[19] ?? StringTable.DecodeString(19, 522, 14);
		}

		public static string GetString20()
		{
			return StringTable.CachedStrings[20] ?? StringTable.DecodeString(20, 536, 5);
		}

		public static string GetString21()
		{
			return StringTable.CachedStrings[21] ?? StringTable.DecodeString(21, 541, 6);
		}

		public static string GetString22()
		{
			return StringTable.CachedStrings[22] ?? StringTable.DecodeString(22, 547, 4);
		}

		public static string GetString23()
		{
			return StringTable.CachedStrings[23] ?? StringTable.DecodeString(23, 551, 10);
		}

		public static string GetString24()
		{
			return StringTable.CachedStrings[24] ?? StringTable.DecodeString(24, 561, 5);
		}

		public static string GetString25()
		{
			return StringTable.CachedStrings[25] ?? StringTable.DecodeString(25, 566, 38);
		}

		public static string GetString26()
		{
			// 52 bytes from 604 through 655; GetString27 starts at 656.
			return StringTable.CachedStrings[26] ?? StringTable.DecodeString(26, 604, 52);
		}

		public static string GetString27()
		{
			return StringTable.CachedStrings[27] ?? StringTable.DecodeString(27, 656, 4);
		}

		public static string GetString28()
		{
			return StringTable.CachedStrings[28] ?? StringTable.DecodeString(28, 660, 28);
		}

		public static string GetString29()
		{
			return StringTable.CachedStrings[29] ?? StringTable.DecodeString(29, 688, 9);
		}

		public static string GetString30()
		{
			return StringTable.CachedStrings[30] ?? StringTable.DecodeString(30, 697, 26);
		}

		public static string GetString31()
		{
			return StringTable.CachedStrings[31] ?? StringTable.DecodeString(31, 723, 7);
		}

		public static string GetString32()
		{
			return StringTable.CachedStrings[32] ?? StringTable.DecodeString(32, 730, 30);
		}

		public static string GetString33()
		{
			// A single byte at 760, so the result is one character; GetString34 starts right after
			// it at 761.
			return StringTable.CachedStrings[33] ?? StringTable.DecodeString(33, 760, 1);
		}

		public static string GetString34()
		{
			// 70 bytes from 761 through 830, the second longest slice after GetString14's 128.
			return StringTable.CachedStrings[34] ?? StringTable.DecodeString(34, 761, 70);
		}

		public static string GetString35()
		{
			return StringTable.CachedStrings[35] ?? StringTable.DecodeString(35, 831, 2);
		}

		public static string GetString36()
		{
			return StringTable.CachedStrings[36] ?? StringTable.DecodeString(36, 833, 17);
		}

		public static string GetString37()
		{
			return StringTable.CachedStrings[37] ?? StringTable.DecodeString(37, 850, 5);
		}

		public static string GetString38()
		{
			return StringTable.CachedStrings[38] ?? StringTable.DecodeString(38, 855, 36);
		}

		public static string GetString39()
		{
			return StringTable.CachedStrings[39] ?? StringTable.DecodeString(39, 891, 36);
		}

		public static string GetString40()
		{
			return StringTable.CachedStrings[40] ?? StringTable.DecodeString(40, 927, 5);
		}

		public static string GetString41()
		{
			return StringTable.CachedStrings[41] ?? StringTable.DecodeString(41, 932, 33);
		}

		public static string GetString42()
		{
			return StringTable.CachedStrings[42] ?? StringTable.DecodeString(42, 965, 38);
		}

		public static string GetString43()
		{
			return StringTable.CachedStrings[43] ?? StringTable.DecodeString(43, 1003, 42);
		}

		public static string GetString44()
		{
			return StringTable.CachedStrings[44] ?? StringTable.DecodeString(44, 1045, 7);
		}

		public static string GetString45()
		{
			return StringTable.CachedStrings[45] ?? StringTable.DecodeString(45, 1052, 26);
		}

		public static string GetString46()
		{
			return StringTable.CachedStrings[46] ?? StringTable.DecodeString(46, 1078, 15);
		}

		public static string GetString47()
		{
			return StringTable.CachedStrings[47] ?? StringTable.DecodeString(47, 1093, 3);
		}

		public static string GetString48()
		{
			return StringTable.CachedStrings[48] ?? StringTable.DecodeString(48, 1096, 2);
		}

		public static string GetString49()
		{
			// A single byte at 1098; GetString33, GetString52 and GetString56 are the other
			// one-byte slices.
			return StringTable.CachedStrings[49] ?? StringTable.DecodeString(49, 1098, 1);
		}

		public static string GetString50()
		{
			return StringTable.CachedStrings[50] ?? StringTable.DecodeString(50, 1099, 4);
		}

		public static string GetString51()
		{
			return StringTable.CachedStrings[51] ?? StringTable.DecodeString(51, 1103, 4);
		}

		public static string GetString52()
		{
			return StringTable.CachedStrings[52] ?? StringTable.DecodeString(52, 1107, 1);
		}

		public static string GetString53()
		{
			// 67 bytes from 1108 end at 1174, so GetString54 begins at 1175.
			return StringTable.CachedStrings[53] ?? StringTable.DecodeString(53, 1108, 67);
		}

		public static string GetString54()
		{
			return StringTable.CachedStrings[54] ?? StringTable.DecodeString(54, 1175, 19);
		}

		public static string GetString55()
		{
			return StringTable.CachedStrings[55] ?? StringTable.DecodeString(55, 1194, 26);
		}

		public static string GetString56()
		{
			return StringTable.CachedStrings[56] ?? StringTable.DecodeString(56, 1220, 1);
		}

		public static string GetString57()
		{
			return StringTable.CachedStrings[57] ?? StringTable.DecodeString(57, 1221, 28);
		}

		public static string GetString58()
		{
			return StringTable.CachedStrings[58] ?? StringTable.DecodeString(58, 1249, 28);
		}

		public static string GetString59()
		{
			return StringTable.CachedStrings[59] ?? StringTable.DecodeString(59, 1277, 26);
		}

		public static string GetString60()
		{
			return StringTable.CachedStrings[60] ?? StringTable.DecodeString(60, 1303, 36);
		}

		public static string GetString61()
		{
			return StringTable.CachedStrings[61] ?? StringTable.DecodeString(61, 1339, 40);
		}

		public static string GetString62()
		{
			return StringTable.CachedStrings[62] ?? StringTable.DecodeString(62, 1379, 37);
		}

		public static string GetString63()
		{
			return StringTable.CachedStrings[63] ?? StringTable.DecodeString(63, 1416, 33);
		}

		public static string GetString64()
		{
			return StringTable.CachedStrings[64] ?? StringTable.DecodeString(64, 1449, 29);
		}

		public static string GetString65()
		{
			return StringTable.CachedStrings[65] ?? StringTable.DecodeString(65, 1478, 33);
		}

		public static string GetString66()
		{
			return StringTable.CachedStrings[66] ?? StringTable.DecodeString(66, 1511, 25);
		}

		public static string GetString67()
		{
			return StringTable.CachedStrings[67] ?? StringTable.DecodeString(67, 1536, 25);
		}

		public static string GetString68()
		{
			return StringTable.CachedStrings[68] ?? StringTable.DecodeString(68, 1561, 30);
		}

		public static string GetString69()
		{
			return StringTable.CachedStrings[69] ?? StringTable.DecodeString(69, 1591, 28);
		}

		public static string GetString70()
		{
			return StringTable.CachedStrings[70] ?? StringTable.DecodeString(70, 1619, 30);
		}

		public static string GetString71()
		{
			return StringTable.CachedStrings[71] ?? StringTable.DecodeString(71, 1649, 19);
		}

		public static string GetString72()
		{
			// GetString71 and GetString72 each take 19 bytes, starting at 1649 and 1668, so this
			// slice ends at 1686 and GetString73 starts at 1687.
			return StringTable.CachedStrings[72] ?? StringTable.DecodeString(72, 1668, 19);
		}

		public static string GetString73()
		{
			return StringTable.CachedStrings[73] ?? StringTable.DecodeString(73, 1687, 12);
		}

		public static string GetString74()
		{
			return StringTable.CachedStrings[74] ?? StringTable.DecodeString(74, 1699, 27);
		}

		public static string GetString75()
		{
			return StringTable.CachedStrings[75] ?? StringTable.DecodeString(75, 1726, 20);
		}

		public static string GetString76()
		{
			return StringTable.CachedStrings[76] ?? StringTable.DecodeString(76, 1746, 20);
		}

		public static string GetString77()
		{
			return StringTable.CachedStrings[77] ?? StringTable.DecodeString(77, 1766, 19);
		}

		public static string GetString78()
		{
			return StringTable.CachedStrings[78] ?? StringTable.DecodeString(78, 1785, 16);
		}

		public static string GetString79()
		{
			return StringTable.CachedStrings[79] ?? StringTable.DecodeString(79, 1801, 15);
		}

		public static string GetString80()
		{
			return StringTable.CachedStrings[80] ?? StringTable.DecodeString(80, 1816, 16);
		}

		public static string GetString81()
		{
			return StringTable.CachedStrings[81] ?? StringTable.DecodeString(81, 1832, 21);
		}

		public static string GetString82()
		{
			return StringTable.CachedStrings[82] ?? StringTable.DecodeString(82, 1853, 12);
		}

		public static string GetString83()
		{
			return StringTable.CachedStrings[83] ?? StringTable.DecodeString(83, 1865, 22);
		}

		public static string GetString84()
		{
			return StringTable.CachedStrings[84] ?? StringTable.DecodeString(84, 1887, 22);
		}

		public static string GetString85()
		{
			return StringTable.CachedStrings[85] ?? StringTable.DecodeString(85, 1909, 23);
		}

		public static string GetString86()
		{
			return StringTable.CachedStrings[86] ?? StringTable.DecodeString(86, 1932, 31);
		}

		public static string GetString87()
		{
			return StringTable.CachedStrings[87] ?? StringTable.DecodeString(87, 1963, 23);
		}

		public static string GetString88()
		{
			return StringTable.CachedStrings[88] ?? StringTable.DecodeString(88, 1986, 18);
		}

		public static string GetString89()
		{
			return StringTable.CachedStrings[89] ?? StringTable.DecodeString(89, 2004, 18);
		}

		public static string GetString90()
		{
			return StringTable.CachedStrings[90] ?? StringTable.DecodeString(90, 2022, 17);
		}

		public static string GetString91()
		{
			return StringTable.CachedStrings[91] ?? StringTable.DecodeString(91, 2039, 21);
		}

		public static string GetString92()
		{
			return StringTable.CachedStrings[92] ?? StringTable.DecodeString(92, 2060, 20);
		}

		public static string GetString93()
		{
			return StringTable.CachedStrings[93] ?? StringTable.DecodeString(93, 2080, 22);
		}

		public static string GetString94()
		{
			return StringTable.CachedStrings[94] ?? StringTable.DecodeString(94, 2102, 32);
		}

		public static string GetString95()
		{
			return StringTable.CachedStrings[95] ?? StringTable.DecodeString(95, 2134, 21);
		}

		public static string GetString96()
		{
			return StringTable.CachedStrings[96] ?? StringTable.DecodeString(96, 2155, 18);
		}

		public static string GetString97()
		{
			return StringTable.CachedStrings[97] ?? StringTable.DecodeString(97, 2173, 36);
		}

		public static string GetString98()
		{
			return StringTable.CachedStrings[98] ?? StringTable.DecodeString(98, 2209, 40);
		}

		public static string GetString99()
		{
			return StringTable.CachedStrings[99] ?? StringTable.DecodeString(99, 2249, 14);
		}

		public static string GetString100()
		{
			// 59 bytes from 2263 through 2321; GetString101 continues at 2322.
			return StringTable.CachedStrings[100] ?? StringTable.DecodeString(100, 2263, 59);
		}

		public static string GetString101()
		{
			return StringTable.CachedStrings[101] ?? StringTable.DecodeString(101, 2322, 39);
		}

		public static string GetString102()
		{
			return StringTable.CachedStrings[102] ?? StringTable.DecodeString(102, 2361, 4);
		}

		public static string GetString103()
		{
			// 52 bytes from 2365 through 2416, the same length as GetString26's slice.
			return StringTable.CachedStrings[103] ?? StringTable.DecodeString(103, 2365, 52);
		}

		public static string GetString104()
		{
			return StringTable.CachedStrings[104] ?? StringTable.DecodeString(104, 2417, 9);
		}

		public static string GetString105()
		{
			return StringTable.CachedStrings[105] ?? StringTable.DecodeString(105, 2426, 38);
		}

		public static string GetString106()
		{
			// 50 bytes from 2464 end at 2513; the five short slices of GetString107 through
			// GetString111 (4, 3, 2, 2 and 3 bytes) fill 2514 through 2527.
			return StringTable.CachedStrings[106] ?? StringTable.DecodeString(106, 2464, 50);
		}

		public static string GetString107()
		{
			return StringTable.CachedStrings[107] ?? StringTable.DecodeString(107, 2514, 4);
		}

		public static string GetString108()
		{
			return StringTable.CachedStrings[108] ?? StringTable.DecodeString(108, 2518, 3);
		}

		public static string GetString109()
		{
			return StringTable.CachedStrings[109] ?? StringTable.DecodeString(109, 2521, 2);
		}

		public static string GetString110()
		{
			return StringTable.CachedStrings[110] ?? StringTable.DecodeString(110, 2523, 2);
		}

		public static string GetString111()
		{
			// 3 bytes from 2525 end at 2527, leaving 2528 for the final slice.
			return StringTable.CachedStrings[111] ?? StringTable.DecodeString(111, 2525, 3);
		}

		public static string GetString112()
		{
			// The last getter and the last cache slot: index 112 is the highest valid index of the
			// 113-entry CachedStrings, and its 8 bytes from 2528 end at 2536, the total span of
			// all 113 slices. A new string would take the next index and start at 2536, and
			// CachedStrings would have to grow to match, or the store in DecodeString throws
			// IndexOutOfRangeException.
			return StringTable.CachedStrings[112] ?? StringTable.DecodeString(112, 2528, 8);
		}

		/// <summary>
		/// Decodes one slice and fills its cache slot. The arguments come from the getters above,
		/// each of which pairs its own index with a fixed offset and length. The slot is not
		/// checked here, so a caller that skips the null check decodes again and replaces the
		/// cached instance.
		/// </summary>
		private static string DecodeString(int index, int offset, int length)
		{
			// Encoding.UTF8.GetString throws ArgumentOutOfRangeException when offset plus length
			// runs past the end of EncodedStrings, and it turns bytes that are not valid UTF-8
			// into replacement characters instead of throwing. The result is only correct because
			// the static constructor has already unmasked the array.
			string value = Encoding.UTF8.GetString(EncodedStrings, offset, length);
			// Storing before returning is what lets the ?? in each getter short-circuit on later
			// calls. Two threads that both find the slot null will both decode and both store; the
			// strings have equal content and the later write wins, so callers may receive
			// different but equal instances.
			StringTable.CachedStrings[index] = value;
			return value;
		}

		/// <summary>
		/// Holds all slices back to back. After the static constructor has run, it holds the plain
		/// UTF-8 bytes, which replace the masked values in place. The field is internal and
		/// writable, so any write to it from elsewhere in the assembly changes what every getter
		/// that has not yet cached its value will return.
		/// </summary>
		internal static byte[] EncodedStrings = new byte[]
		{
			233, 202, 198, 199, 193, 219, 140, 206, 205, 205,
			214, 196, 212, 211, 132, 222, 138, 198, 152, 205,
			209, 159, 254, 242, 253, 255, 245, 240, 248, 244,
			213, 219, 228, 228, 252, 169, 237, 224, 226, 251,
			231, 241, 244, 161, 253, 183, 249, 165, 238, 244,
			184, 208, 208, 203, 217, 218, 215, 193, 168, 210,
			247, 249, 250, 250, 158, 203, 139, 134, 128, 153,
			137, 159, 150, 195, 155, 209, 155, 199, 144, 138,
			218, 178, 182, 173, 187, 184, 185, 175, 195, 197,
			179, 144, 152, 153, 155, 129, 234, 168, 167, 167,
			184, 170, 190, 185, 226, 184, 240, 188, 230, 179,
			171, 229, 147, 149, 140, 156, 153, 154, 142, 238,
			224, 144, 177, 191, 184, 184, 160, 245, 73, 68,
			70, 95, 75, 93, 88, 13, 89, 19, 93, 1,
			82, 72, 4, 112, 116, 104, 113, 126, 112, 122,
			120, 5, 113, 82, 94, 95, 89, 67, 20, 86,
			101, 101, 126, 108, 124, 123, 44, 118, 50, 126,
			32, 117, 105, 39, 81, 75, 73, 82, 95, 87,
			91, 91, 45, 43, 81, 114, 126, 127, 121, 99,
			52, 118, 5, 5, 30, 12, 28, 27, 76, 22,
			82, 30, 64, 21, 9, 71, 49, 43, 41, 50,
			63, 55, 59, 59, 79, 79, 49, 18, 30, 31,
			25, 3, 84, 22, 37, 37, 62, 44, 60, 59,
			108, 54, 114, 62, 96, 53, 41, 103, 2, 9,
			21, 26, 12, 26, 63, 49, 50, 50, 38, 115,
			51, 62, 56, 33, 49, 39, 222, 139, 211, 153,
			211, 143, 216, 194, 130, 231, 239, 244, 228, 235,
			225, 227, 219, 210, 212, 220, 218, 159, 200, 210,
			146, 212, 213, 197, 150, 216, 196, 214, 229, 239,
			237, 169, 232, 224, 254, 173, 241, 230, 242, 247,
			239, 228, 225, 165, 189, 188, 182, 220, 236, 237,
			243, 239, 168, 179, 214, 248, 250, 242, 180, 251,
			133, 159, 200, 143, 129, 154, 130, 137, 194, 206,
			192, 162, 148, 158, 148, 145, 149, 156, 138, 152,
			142, 151, 149, 158, 210, 150, 130, 131, 153, 133,
			206, 213, 140, 170, 161, 165, 171, 171, 236, 185,
			173, 227, 167, 164, 178, 231, 176, 173, 175, 182,
			186, 169, 172, 182, 178, 169, 232, 243, 230, 231,
			239, 150, 226, 147, 24, 24, 107, 30, 30, 105,
			26, 25, 99, 27, 97, 96, 99, 97, 19, 103,
			124, 126, 11, 125, 12, 7, 13, 127, 2, 2,
			9, 7, 115, 0, 2, 116, 73, 51, 60, 56,
			77, 58, 58, 59, 50, 49, 67, 50, 52, 62,
			49, 68, 91, 42, 47, 46, 40, 94, 37, 45,
			42, 43, 81, 40, 34, 36, 37, 86, 88, 92,
			92, 42, 40, 88, 94, 43, 91, 80, 37, 35,
			85, 94, 82, 35, 75, 63, 74, 76, 74, 58,
			56, 62, 68, 75, 65, 53, 69, 54, 69, 77,
			120, 126, 9, 10, 15, 121, 120, 127, 118, 112,
			120, 3, 0, 114, 1, 114, 108, 106, 109, 31,
			110, 26, 104, 100, 100, 107, 40, 99, 30, 4,
			4, 10, 248, 206, 217, 220, 203, 220, 216, 238,
			225, 234, 227, 201, 199, 201, 195, 192, 234, 218,
			203, 202, 201, 208, 206, 217, 254, 220, 215, 216,
			216, 251, 219, 210, 229, 254, 252, 219, 235, 238,
			232, 216, 239, 226, 227, 210, 242, 230, 240, 240,
			233, 204, 234, 240, 234, 250, 200, 228, 226, 246,
			176, 234, 166, 234, 180, 250, 140, 203, 188, 191,
			143, 131, 153, 136, 194, 138, 147, 193, 136, 136,
			144, 197, 147, 150, 136, 149, 155, 146, 153, 147,
			134, 150, 148, 208, 176, 152, 134, 152, 171, 191,
			232, 170, 161, 189, 190, 168, 177, 179, 175, 175,
			162, 174, 170, 162, 250, 175, 183, 249, 165, 239,
			161, 253, 177, 188, 165, 189, 178, 247, 186, 186,
			94, 11, 74, 76, 14, 70, 72, 72, 76, 87,
			73, 71, 79, 66, 64, 4, 78, 66, 72, 92,
			95, 92, 68, 89, 83, 71, 81, 69, 79, 71,
			81, 21, 99, 120, 40, 103, 97, 123, 44, 126,
			119, 115, 112, 110, 116, 115, 97, 97, 85, 118,
			107, 95, 113, 109, 113, 124, 102, 124, 125, 98,
			80, 120, 102, 120, 11, 31, 72, 0, 29, 79,
			2, 2, 22, 67, 19, 20, 22, 23, 11, 23,
			14, 30, 28, 9, 31, 11, 8, 24, 0, 29,
			61, 4, 5, 3, 84, 29, 43, 61, 45, 105,
			43, 55, 45, 46, 54, 47, 57, 97, 41, 41,
			33, 101, 56, 50, 44, 121, 45, 58, 40, 124,
			10, 22, 34, 35, 57, 37, 0, 44, 218, 206,
			146, 137, 213, 159, 209, 150, 130, 240, 208, 196,
			197, 206, 194, 204, 217, 248, 215, 212, 211, 222,
			210, 217, 229, 193, 217, 197, 211, 242, 198, 199,
			229, 249, 178, 169, 245, 190, 241, 182, 162, 209,
			229, 242, 246, 232, 234, 246, 255, 218, 234, 254,
			235, 242, 249, 243, 230, 224, 170, 177, 237, 165,
			233, 185, 202, 203, 197, 201, 149, 223, 145, 205,
			202, 211, 152, 154, 214, 221, 188, 221, 135, 210,
			136, 152, 140, 158, 145, 173, 147, 129, 145, 156,
			147, 131, 145, 135, 234, 170, 171, 170, 171, 188,
			191, 237, 171, 183, 165, 172, 230, 164, 165, 171,
			180, 180, 172, 249, 188, 186, 252, 179, 167, 191,
			188, 129, 183, 165, 181, 184, 79, 95, 77, 91,
			14, 75, 73, 94, 65, 81, 73, 81, 82, 78,
			75, 75, 26, 88, 89, 87, 80, 80, 72, 29,
			80, 86, 16, 95, 67, 91, 88, 99, 107, 103,
			125, 108, 88, 110, 96, 120, 103, 35, 99, 96,
			104, 105, 107, 113, 58, 121, 125, 57, 112, 106,
			112, 113, 50, 117, 127, 99, 54, 99, 109, 101,
			15, 75, 19, 89, 19, 57, 13, 1, 23, 6,
			64, 12, 19, 20, 16, 69, 24, 30, 88, 24,
			94, 12, 8, 15, 27, 29, 23, 81, 16, 24,
			6, 85, 25, 31, 26, 0, 0, 8, 108, 57,
			59, 51, 37, 23, 39, 43, 49, 32, 122, 54,
			45, 42, 42, 127, 62, 56, 114, 50, 112, 51,
			47, 35, 49, 117, 203, 217, 218, 200, 215, 143,
			202, 194, 208, 131, 226, 232, 232, 230, 246, 252,
			154, 207, 193, 201, 219, 254, 223, 197, 230, 202,
			192, 212, 227, 217, 199, 192, 250, 251, 231, 251,
			250, 234, 232, 173, 230, 226, 244, 224, 166, 243,
			253, 245, 255, 161, 184, 226, 174, 226, 213, 241,
			254, 246, 247, 240, 250, 183, 245, 246, 137, 142,
			155, 154, 207, 217, 194, 221, 216, 217, 218, 208,
			220, 221, 222, 170, 183, 168, 211, 166, 174, 158,
			142, 156, 159, 189, 133, 156, 148, 146, 134, 207,
			234, 176, 248, 180, 238, 226, 236, 157, 163, 177,
			161, 172, 143, 169, 160, 160, 162, 225, 248, 162,
			239, 162, 252, 240, 242, 145, 185, 165, 152, 162,
			185, 183, 79, 89, 18, 9, 85, 29, 81, 13,
			15, 3, 100, 64, 82, 70, 112, 92, 74, 94,
			2, 25, 69, 12, 65, 127, 83, 64, 89, 82,
			101, 82, 70, 67, 99, 104, 109, 39, 91, 127,
			96, 98, 99, 103, 66, 96, 117, 110, 103, 86,
			127, 105, 110, 112, 125, 122, 50, 77, 115, 97,
			100, 120, 119, 123, 65, 101, 6, 4, 9, 13,
			85, 45, 13, 30, 11, 0, 51, 4, 20, 17,
			13, 6, 31, 85, 40, 24, 12, 11, 21, 28,
			30, 55, 31, 6, 24, 27, 27, 20, 46, 9,
			41, 58, 39, 44, 31, 40, 48, 53, 41, 34,
			35, 105, 3, 32, 46, 31, 55, 46, 48, 51,
			51, 60, 54, 3, 49, 37, 62, 21, 53, 38,
			195, 200, 251, 204, 220, 217, 197, 206, 199, 141,
			227, 236, 239, 248, 224, 247, 236, 228, 235, 237,
			255, 237, 232, 255, 211, 192, 217, 210, 229, 210,
			198, 195, 227, 232, 237, 167, 201, 234, 248, 206,
			237, 238, 237, 232, 245, 244, 237, 234, 244, 242,
			246, 254, 221, 240, 242, 233, 224, 252, 252, 211,
			247, 228, 253, 246, 185, 142, 154, 159, 135, 140,
			137, 195, 176, 134, 140, 132, 135, 148, 129, 166,
			149, 150, 149, 144, 141, 140, 149, 146, 156, 154,
			158, 150, 181, 152, 154, 129, 184, 164, 164, 139,
			175, 188, 165, 174, 145, 166, 178, 183, 175, 164,
			161, 235, 155, 185, 183, 171, 170, 156, 179, 176,
			191, 160, 163, 184, 185, 185, 189, 187, 77, 104,
			71, 71, 90, 93, 67, 65, 96, 66, 83, 72,
			69, 116, 65, 87, 76, 82, 91, 92, 16, 109,
			89, 78, 70, 82, 66, 69, 112, 69, 91, 88,
			78, 121, 97, 127, 107, 73, 101, 97, 103, 65,
			97, 114, 111, 100, 87, 96, 104, 109, 113, 122,
			123, 49, 91, 120, 102, 94, 113, 98, 98, 114,
			102, 86, 5, 5, 28, 27, 1, 3, 46, 12,
			17, 10, 3, 50, 3, 21, 18, 12, 25, 30,
			86, 43, 27, 19, 25, 28, 1, 22, 61, 16,
			5, 3, 17, 7, 9, 36, 38, 61, 60, 32,
			32, 15, 35, 48, 41, 34, 21, 34, 54, 51,
			51, 56, 61, 119, 13, 58, 40, 25, 32, 58,
			38, 52, 18, 54, 32, 52, 232, 202, 219, 192,
			205, 252, 201, 223, 212, 202, 195, 196, 136, 225,
			197, 198, 206, 212, 202, 192, 236, 218, 207, 216,
			198, 241, 209, 194, 223, 212, 231, 208, 248, 253,
			225, 234, 235, 161, 223, 236, 244, 230, 193, 237,
			234, 215, 229, 247, 251, 246, 253, 237, 251, 237,
			239, 223, 243, 224, 249, 242, 197, 242, 230, 227,
			131, 136, 141, 199, 169, 138, 152, 164, 140, 133,
			143, 167, 143, 139, 129, 181, 155, 143, 144, 187,
			159, 140, 149, 158, 161, 150, 130, 135, 159, 148,
			145, 219, 139, 168, 163, 167, 161, 184, 160, 168,
			166, 164, 165, 135, 167, 178, 168, 177, 169, 153,
			177, 186, 177, 140, 185, 175, 164, 186, 179, 180,
			248, 132, 177, 161, 104, 66, 75, 70, 108, 70,
			79, 66, 113, 70, 82, 87, 79, 68, 65, 11,
			125, 94, 76, 123, 87, 92, 83, 123, 121, 116,
			0, 1, 6, 7, 4, 27, 75, 72, 80, 79,
			69, 72, 95, 104, 112, 117, 105, 98, 99, 41,
			67, 96, 110, 93, 83, 94, 93, 112, 114, 123,
			123, 116, 64, 112, 98, 127, 82, 94, 45, 56,
			13, 27, 24, 6, 15, 8, 76, 36, 5, 21,
			37, 8, 10, 3, 19, 28, 62, 50, 57, 44,
			25, 15, 4, 26, 19, 20, 88, 36, 17, 1,
			9, 36, 38, 47, 39, 40, 10, 6, 5, 16,
			37, 51, 48, 46, 39, 32, 116, 28, 61, 45,
			13, 43, 61, 41, 55, 21, 27, 22, 5, 50,
			38, 35, 195, 200, 205, 135, 253, 219, 205, 223,
			214, 229, 235, 230, 245, 194, 214, 211, 211, 216,
			221, 151, 237, 203, 211, 205, 244, 248, 247, 226,
			211, 197, 194, 220, 233, 238, 166, 219, 235, 252,
			233, 249, 196, 200, 199, 210, 227, 245, 242, 236,
			249, 254, 182, 222, 251, 235, 212, 252, 252, 247,
			252, 244, 229, 195, 198, 214, 218, 219, 216, 217,
			222, 193, 182, 164, 178, 183, 146, 128, 133, 130,
			183, 128, 136, 141, 145, 154, 155, 209, 175, 152,
			134, 176, 159, 159, 144, 158, 147, 161, 184, 170,
			171, 172, 157, 170, 190, 187, 171, 160, 165, 239,
			129, 162, 176, 134, 181, 181, 190, 176, 185, 139,
			174, 188, 177, 182, 131, 180, 164, 161, 189, 182,
			79, 5, 111, 76, 90, 103, 77, 67, 70, 79,
			69, 82, 114, 85, 69, 70, 95, 104, 93, 75,
			72, 86, 95, 88, 28, 116, 85, 69, 98, 69,
			85, 86, 111, 72, 103, 103, 104, 102, 107, 93,
			99, 119, 104, 85, 116, 102, 103, 96, 73, 126,
			106, 111, 119, 124, 121, 51, 85, 118, 100, 85,
			119, 99, 117, 92, 46, 56, 60, 27, 15, 12,
			9, 62, 7, 17, 22, 8, 5, 2, 74, 55,
			31, 8, 29, 13, 42, 13, 29, 30, 23, 32,
			21, 3, 0, 30, 23, 16, 100, 24, 60, 40,
			60, 59, 24, 63, 35, 32, 37, 18, 35, 53,
			50, 44, 57, 62, 118, 10, 42, 48, 44, 9,
			32, 50, 51, 52, 5, 50, 38, 35, 195, 200,
			205, 135, 233, 202, 216, 254, 214, 194, 212, 196,
			242, 213, 197, 198, 223, 232, 221, 203, 200, 214,
			223, 216, 156, 244, 213, 197, 242, 214, 192, 212,
			222, 249, 233, 234, 235, 220, 233, 255, 244, 234,
			227, 228, 168, 192, 225, 241, 222, 250, 236, 248,
			200, 173, 200, 239, 243, 240, 245, 194, 243, 229,
			226, 252, 137, 142, 198, 174, 139, 155, 170, 140,
			145, 151, 133, 146, 146, 164, 157, 134, 150, 158,
			172, 144, 147, 154, 168, 156, 128, 148, 149, 133,
			214, 145, 157, 153, 175, 235, 166, 166, 186, 239,
			170, 162, 183, 173, 164, 155, 143, 151, 228, 163,
			179, 183, 189, 249, 176, 176, 168, 253, 180, 188,
			165, 191, 178, 131, 181, 167, 77, 78, 92, 9,
			72, 70, 64, 72, 2, 77, 79, 85, 6, 65,
			75, 80, 84, 95, 24, 80, 80, 31, 102, 116,
			98, 19, 81, 67, 85, 95, 93, 67, 111, 95,
			105, 123, 105, 106, 120, 45, 100, 106, 108, 100,
			38, 105, 101, 104, 127, 59, 123, 120, 112, 113,
			115, 105, 50, 113, 117, 49, 120, 98, 120, 121,
			74, 4, 26, 73, 11, 2, 28, 25, 27, 23,
			1, 19, 1, 2, 16, 35, 19, 23, 29, 55,
			31, 18, 25, 41, 26, 22, 80, 1, 4, 24,
			2, 28, 46, 46, 44, 105, 61, 59, 62, 40,
			35, 46, 96, 37, 41, 34, 55, 101, 52, 52,
			44, 121, 61, 48, 50, 41, 51, 58, 62, 113,
			32, 54, 56, 60, 206, 139, 242, 224, 254, 143,
			205, 223, 193, 203, 201, 215, 195, 135, 192, 196,
			206, 218, 235, 201, 219, 220, 213, 219, 219, 214,
			212, 145, 208, 222, 216, 208, 170, 229, 231, 253,
			174, 233, 227, 248, 236, 231, 160, 232, 232, 167,
			222, 204, 202, 187, 249, 235, 253, 247, 245, 235,
			247, 189, 234, 248, 230, 196, 224, 231, 143, 138,
			133, 201, 141, 128, 130, 153, 135, 141, 148, 193,
			143, 148, 196, 145, 149, 148, 216, 138, 150, 144,
			142, 137, 210, 135, 159, 209, 146, 146, 128, 144,
			184, 166, 161, 167, 171, 239, 139, 151, 139, 147,
			224, 167, 169, 181, 169, 164, 174, 153, 177, 173,
			144, 170, 177, 191, 183, 161, 128, 190, 165, 190,
			160, 188, 69, 69, 8, 68, 91, 92, 88, 13,
			64, 70, 0, 86, 79, 83, 76, 76, 84, 27,
			76, 81, 91, 31, 94, 84, 70, 19, 66, 80,
			88, 80, 81, 27, 90, 106, 122, 104, 99, 106,
			120, 104, 112, 71, 97, 117, 103, 80, 118, 108,
			110, 126, 81, 119, 120, 112, 38, 61, 105, 35,
			109, 61, 54, 65, 117, 121, 31, 14, 82, 73,
			21, 94, 17, 65, 66, 38, 18, 19, 9, 21,
			94, 30, 72, 6, 22, 12, 18, 19, 56, 50,
			82, 73, 80, 74, 86, 87, 73, 85, 122, 51,
			51, 121, 116, 23, 126, 48
		};

		/// <summary>
		/// One slot per getter, indexed 0 through 112, where null means not decoded yet. Nothing in
		/// this class clears an entry, so once a getter has run, its value stays fixed even if
		/// EncodedStrings changes afterwards.
		/// </summary>
		internal static string[] CachedStrings = new string[113];
	}
}

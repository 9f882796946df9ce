/*
 * Keeps 140 strings packed in one byte array, which the static constructor unscrambles in place by
 * XOR with a key that depends on position. After that, each getter decodes its own UTF-8 slice on
 * first call and caches it. The getters share cachedStrings and encodedBytes, so both must be
 * ready before any getter runs, and the static constructor sees to that. The remaining types
 * describe value formats, privileges and the lookups for CD class and info class files, selected
 * by group name, data name and an optional group id. RoleList fills Roles from a little-endian
 * stream of length-prefixed role records, answers privilege queries by role name, and writes the
 * same layout back as formatted text. Serialize takes entry 110 for an empty list and entry 139 as
 * the per-byte format string, so those two entries must keep their index and offset.
 */
namespace Resources {
    using System.Runtime.InteropServices;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    
    /// <summary>
    /// Holds a set of strings packed into one byte array, decoded on first use and cached per
    /// index.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Auto, CharSet=CharSet.Auto)]
    internal class StringTable {
        
        /// <summary>
        /// All strings sit back to back in this array. Each getter's offset equals the previous
        /// offset plus the previous count, so changing one length shifts every later offset.
        /// </summary>
        internal static byte[] encodedBytes;
        
        /// <summary>
        /// This has one slot per getter (140 in all). A null slot means the string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] cachedStrings;
        
        /// <summary>
        /// Decodes count bytes from offset as UTF-8 and stores the result at index, so later calls
        /// skip decoding. A count of zero decodes to a zero-length string. Two threads racing here
        /// both decode the same bytes and store equal results.
        /// </summary>
        private static string GetStringFromBytes(int index, int offset, int count) {
            // Encoding.UTF8 puts U+FFFD in place of malformed sequences instead of throwing, so a
            // segment boundary that splits a multi-byte character yields replacement characters.
            // An offset or count that reaches past the array end throws
            // ArgumentOutOfRangeException.
            string s = System.Text.UTF8Encoding.UTF8.GetString(StringTable.encodedBytes, offset, count);
            // If GetString throws, this store never happens and the slot stays null, so the next
            // call tries the decode again.
            StringTable.cachedStrings[index] = s;
            // The caller gets the same instance that was just cached, so later calls through the
            // null-coalescing check return that very object.
            return s;
        }

        /// <summary>
        /// The null-coalescing operator calls the decoder only while slot 0 is null. After that,
        /// the cached reference comes back with no UTF-8 work at all.
        /// </summary>
        public static string GetString0() {
            // Every getter follows the same pattern: it returns the cached value, or decodes and
            // caches it. Entry 0 starts at offset 0 and is 28 bytes long, so entry 1 starts at 0 +
            // 28 = 28.
            return StringTable.cachedStrings[0] ?? (StringTable.GetStringFromBytes(0, 0, 28));
        }
        
        /// <summary>
        /// Entry 1 covers positions 28 through 30, so entry 2 begins at 31. The key at position 28
        /// is 28 ^ 170 = 182.
        /// </summary>
        public static string GetString1() {
            return StringTable.cachedStrings[1] ?? (StringTable.GetStringFromBytes(1, 28, 3));
        }
        
        /// <summary>
        /// A single byte at 31 forms one character only if it is below 128 once unscrambled. Any
        /// higher value decodes to a replacement character, not an exception.
        /// </summary>
        public static string GetString2() {
            return StringTable.cachedStrings[2] ?? (StringTable.GetStringFromBytes(2, 31, 1));
        }
        
        /// <summary>
        /// Entry 3 is the lone byte at 32, which leaves 33 as the start of entry 4. Like entry 2,
        /// it can hold at most one character.
        /// </summary>
        public static string GetString3() {
            return StringTable.cachedStrings[3] ?? (StringTable.GetStringFromBytes(3, 32, 1));
        }
        
        /// <summary>
        /// Entry 4 runs from 33 to 67, 35 bytes, so entry 5 starts at 33 + 35 = 68. It can hold
        /// fewer than 35 characters when multi-byte sequences occur.
        /// </summary>
        public static string GetString4() {
            return StringTable.cachedStrings[4] ?? (StringTable.GetStringFromBytes(4, 33, 35));
        }

        /// <summary>
        /// Entry 5 spans 68 to 105 and hands off at 106. The key at its first byte is 68 ^ 170 =
        /// 238.
        /// </summary>
        public static string GetString5() {
            return StringTable.cachedStrings[5] ?? (StringTable.GetStringFromBytes(5, 68, 38));
        }

        /// <summary>
        /// Two bytes from 106, ending at 107. The key at 106 is 106 ^ 170 = 192.
        /// </summary>
        public static string GetString6() {
            return StringTable.cachedStrings[6] ?? (StringTable.GetStringFromBytes(6, 106, 2));
        }

        /// <summary>
        /// Positions 108 to 113 belong to entry 7, and 108 + 6 = 114 starts entry 8.
        /// </summary>
        public static string GetString7() {
            return StringTable.cachedStrings[7] ?? (StringTable.GetStringFromBytes(7, 108, 6));
        }

        /// <summary>
        /// Entry 8 ends at 118. Its first key is 114 ^ 170 = 216.
        /// </summary>
        public static string GetString8() {
            return StringTable.cachedStrings[8] ?? (StringTable.GetStringFromBytes(8, 114, 5));
        }

        /// <summary>
        /// Four bytes, 119 to 122, so entry 10 begins at 123.
        /// </summary>
        public static string GetString9() {
            return StringTable.cachedStrings[9] ?? (StringTable.GetStringFromBytes(9, 119, 4));
        }
        
        /// <summary>
        /// Entry 10 takes 123 to 127, and entry 11 picks up at 128.
        /// </summary>
        public static string GetString10() {
            return StringTable.cachedStrings[10] ?? (StringTable.GetStringFromBytes(10, 123, 5));
        }

        /// <summary>
        /// Positions 128 and 129 form entry 11. A 2-byte segment holds one or two characters,
        /// depending on whether the pair is a single UTF-8 sequence.
        /// </summary>
        public static string GetString11() {
            return StringTable.cachedStrings[11] ?? (StringTable.GetStringFromBytes(11, 128, 2));
        }
        
        /// <summary>
        /// Entry 12 is 130 and 131, which places entry 13 at 132.
        /// </summary>
        public static string GetString12() {
            return StringTable.cachedStrings[12] ?? (StringTable.GetStringFromBytes(12, 130, 2));
        }
        
        /// <summary>
        /// Three bytes, 132 to 134. Then 132 + 3 = 135 opens entry 14.
        /// </summary>
        public static string GetString13() {
            return StringTable.cachedStrings[13] ?? (StringTable.GetStringFromBytes(13, 132, 3));
        }

        /// <summary>
        /// Entry 14 spans 135 to 158 and starts with key 135 ^ 170 = 45. Entry 15 begins at 159.
        /// </summary>
        public static string GetString14() {
            return StringTable.cachedStrings[14] ?? (StringTable.GetStringFromBytes(14, 135, 24));
        }

        /// <summary>
        /// Two bytes, 159 and 160, so entry 16 starts at 161.
        /// </summary>
        public static string GetString15() {
            return StringTable.cachedStrings[15] ?? (StringTable.GetStringFromBytes(15, 159, 2));
        }

        /// <summary>
        /// Entry 16 runs 161 to 174, and 161 + 14 = 175 is the next start.
        /// </summary>
        public static string GetString16() {
            return StringTable.cachedStrings[16] ?? (StringTable.GetStringFromBytes(16, 161, 14));
        }

        /// <summary>
        /// Entry 17 takes 175 to 179 and hands off at 180.
        /// </summary>
        public static string GetString17() {
            return StringTable.cachedStrings[17] ?? (StringTable.GetStringFromBytes(17, 175, 5));
        }

        /// <summary>
        /// Positions 180 to 185 belong here, and entry 19 follows at 186.
        /// </summary>
        public static string GetString18() {
            return StringTable.cachedStrings[18] ?? (StringTable.GetStringFromBytes(18, 180, 6));
        }
        
        /// <summary>
        /// Four bytes from 186 end at 189, so entry 20 starts at 190.
        /// </summary>
        public static string GetString19() {
            return StringTable.cachedStrings[19] ?? (StringTable.GetStringFromBytes(19, 186, 4));
        }

        /// <summary>
        /// Entry 20 covers 190 to 194. Its first key is 190 ^ 170 = 20.
        /// </summary>
        public static string GetString20() {
            return StringTable.cachedStrings[20] ?? (StringTable.GetStringFromBytes(20, 190, 5));
        }
        
        /// <summary>
        /// Eleven bytes, 195 to 205, then entry 22 at 206.
        /// </summary>
        public static string GetString21() {
            return StringTable.cachedStrings[21] ?? (StringTable.GetStringFromBytes(21, 195, 11));
        }

        /// <summary>
        /// Entry 22 ends at 212, since 206 + 7 = 213.
        /// </summary>
        public static string GetString22() {
            return StringTable.cachedStrings[22] ?? (StringTable.GetStringFromBytes(22, 206, 7));
        }

        /// <summary>
        /// Positions 213 to 218, with entry 24 next at 219.
        /// </summary>
        public static string GetString23() {
            return StringTable.cachedStrings[23] ?? (StringTable.GetStringFromBytes(23, 213, 6));
        }

        /// <summary>
        /// Entry 24 spans 219 to 231. The key at 219 is 219 ^ 170 = 113.
        /// </summary>
        public static string GetString24() {
            return StringTable.cachedStrings[24] ?? (StringTable.GetStringFromBytes(24, 219, 13));
        }

        /// <summary>
        /// Six bytes, 232 to 237, so entry 26 begins at 238.
        /// </summary>
        public static string GetString25() {
            return StringTable.cachedStrings[25] ?? (StringTable.GetStringFromBytes(25, 232, 6));
        }
        
        /// <summary>
        /// Entry 26 takes 238 to 243 and passes 244 to entry 27.
        /// </summary>
        public static string GetString26() {
            return StringTable.cachedStrings[26] ?? (StringTable.GetStringFromBytes(26, 238, 6));
        }

        /// <summary>
        /// Nine bytes from 244 end at 252, which makes 253 the next start.
        /// </summary>
        public static string GetString27() {
            return StringTable.cachedStrings[27] ?? (StringTable.GetStringFromBytes(27, 244, 9));
        }
        
        /// <summary>
        /// Entry 28 spans 253 to 271 and crosses position 256. The byte cast keeps only the low 8
        /// bits of 256 ^ 170 there, so the key is 170 again, as at position 0.
        /// </summary>
        public static string GetString28() {
            return StringTable.cachedStrings[28] ?? (StringTable.GetStringFromBytes(28, 253, 19));
        }
        
        /// <summary>
        /// Entry 29 is 272 to 275, and entry 30 starts at 276.
        /// </summary>
        public static string GetString29() {
            return StringTable.cachedStrings[29] ?? (StringTable.GetStringFromBytes(29, 272, 4));
        }

        /// <summary>
        /// Six bytes from 276, ending at 281. Their first key is 20 ^ 170 = 190, because only the
        /// low byte 20 of 276 survives the truncation.
        /// </summary>
        public static string GetString30() {
            return StringTable.cachedStrings[30] ?? (StringTable.GetStringFromBytes(30, 276, 6));
        }
        
        /// <summary>
        /// Positions 282 to 288, since 282 + 7 = 289.
        /// </summary>
        public static string GetString31() {
            return StringTable.cachedStrings[31] ?? (StringTable.GetStringFromBytes(31, 282, 7));
        }
        
        /// <summary>
        /// Entry 32 ends at 295 and hands 296 to entry 33.
        /// </summary>
        public static string GetString32() {
            return StringTable.cachedStrings[32] ?? (StringTable.GetStringFromBytes(32, 289, 7));
        }

        /// <summary>
        /// Thirteen bytes, 296 to 308, so entry 34 starts at 309.
        /// </summary>
        public static string GetString33() {
            return StringTable.cachedStrings[33] ?? (StringTable.GetStringFromBytes(33, 296, 13));
        }

        /// <summary>
        /// Entry 34 takes 309 to 314, and entry 35 begins at 315.
        /// </summary>
        public static string GetString34() {
            return StringTable.cachedStrings[34] ?? (StringTable.GetStringFromBytes(34, 309, 6));
        }

        /// <summary>
        /// Nine bytes from 315 reach 323, which places entry 36 at 324.
        /// </summary>
        public static string GetString35() {
            return StringTable.cachedStrings[35] ?? (StringTable.GetStringFromBytes(35, 315, 9));
        }

        /// <summary>
        /// The low byte of 324 is 68, so entry 36 starts with key 238, the same as entry 5. The
        /// keys repeat every 256 positions.
        /// </summary>
        public static string GetString36() {
            return StringTable.cachedStrings[36] ?? (StringTable.GetStringFromBytes(36, 324, 4));
        }
        
        /// <summary>
        /// Positions 328 to 334, and entry 38 begins at 335.
        /// </summary>
        public static string GetString37() {
            return StringTable.cachedStrings[37] ?? (StringTable.GetStringFromBytes(37, 328, 7));
        }

        /// <summary>
        /// Twelve bytes, 335 to 346, then entry 39 at 347.
        /// </summary>
        public static string GetString38() {
            return StringTable.cachedStrings[38] ?? (StringTable.GetStringFromBytes(38, 335, 12));
        }
        
        /// <summary>
        /// Entry 39 spans 347 to 359, since 347 + 13 = 360.
        /// </summary>
        public static string GetString39() {
            return StringTable.cachedStrings[39] ?? (StringTable.GetStringFromBytes(39, 347, 13));
        }

        /// <summary>
        /// Four bytes, 360 to 363, with entry 41 next at 364.
        /// </summary>
        public static string GetString40() {
            return StringTable.cachedStrings[40] ?? (StringTable.GetStringFromBytes(40, 360, 4));
        }
        
        /// <summary>
        /// Entry 41 covers 364 to 369 and passes 370 on.
        /// </summary>
        public static string GetString41() {
            return StringTable.cachedStrings[41] ?? (StringTable.GetStringFromBytes(41, 364, 6));
        }
        
        /// <summary>
        /// Positions 370 to 373, and entry 43 follows at 374.
        /// </summary>
        public static string GetString42() {
            return StringTable.cachedStrings[42] ?? (StringTable.GetStringFromBytes(42, 370, 4));
        }
        
        /// <summary>
        /// Six bytes end at 379, so entry 44 begins at 380.
        /// </summary>
        public static string GetString43() {
            return StringTable.cachedStrings[43] ?? (StringTable.GetStringFromBytes(43, 374, 6));
        }
        
        /// <summary>
        /// Entry 44 runs 380 to 388, and entry 45 starts at 389.
        /// </summary>
        public static string GetString44() {
            return StringTable.cachedStrings[44] ?? (StringTable.GetStringFromBytes(44, 380, 9));
        }

        /// <summary>
        /// Seven bytes, 389 to 395, which leaves 396 for entry 46.
        /// </summary>
        public static string GetString45() {
            return StringTable.cachedStrings[45] ?? (StringTable.GetStringFromBytes(45, 389, 7));
        }
        
        /// <summary>
        /// Entry 46 spans 396 to 412. Its key at 396 is 140 ^ 170 = 38, taken from the low byte
        /// 140.
        /// </summary>
        public static string GetString46() {
            return StringTable.cachedStrings[46] ?? (StringTable.GetStringFromBytes(46, 396, 17));
        }
        
        /// <summary>
        /// Sixteen bytes from 413 end at 428.
        /// </summary>
        public static string GetString47() {
            return StringTable.cachedStrings[47] ?? (StringTable.GetStringFromBytes(47, 413, 16));
        }
        
        /// <summary>
        /// Entry 48 covers 429 to 443, since 429 + 15 = 444.
        /// </summary>
        public static string GetString48() {
            return StringTable.cachedStrings[48] ?? (StringTable.GetStringFromBytes(48, 429, 15));
        }

        /// <summary>
        /// Twenty-three bytes, 444 to 466. The first key is 188 ^ 170 = 22, from the low byte of
        /// 444.
        /// </summary>
        public static string GetString49() {
            return StringTable.cachedStrings[49] ?? (StringTable.GetStringFromBytes(49, 444, 23));
        }
        
        /// <summary>
        /// Entry 50 runs 467 to 475, so entry 51 starts at 476.
        /// </summary>
        public static string GetString50() {
            return StringTable.cachedStrings[50] ?? (StringTable.GetStringFromBytes(50, 467, 9));
        }

        /// <summary>
        /// Five bytes, 476 to 480, with entry 52 at 481.
        /// </summary>
        public static string GetString51() {
            return StringTable.cachedStrings[51] ?? (StringTable.GetStringFromBytes(51, 476, 5));
        }

        /// <summary>
        /// Entry 52 takes 481 to 485 and hands 486 to entry 53.
        /// </summary>
        public static string GetString52() {
            return StringTable.cachedStrings[52] ?? (StringTable.GetStringFromBytes(52, 481, 5));
        }
        
        /// <summary>
        /// Positions 486 to 496, since 486 + 11 = 497.
        /// </summary>
        public static string GetString53() {
            return StringTable.cachedStrings[53] ?? (StringTable.GetStringFromBytes(53, 486, 11));
        }

        /// <summary>
        /// Entry 54 spans 497 to 507, and entry 55 begins at 508.
        /// </summary>
        public static string GetString54() {
            return StringTable.cachedStrings[54] ?? (StringTable.GetStringFromBytes(54, 497, 11));
        }

        /// <summary>
        /// Seven bytes from 508 end at 514.
        /// </summary>
        public static string GetString55() {
            return StringTable.cachedStrings[55] ?? (StringTable.GetStringFromBytes(55, 508, 7));
        }

        /// <summary>
        /// Entry 56 covers 515 to 526. The key at 515 is 3 ^ 170 = 169, from the low byte 3.
        /// </summary>
        public static string GetString56() {
            return StringTable.cachedStrings[56] ?? (StringTable.GetStringFromBytes(56, 515, 12));
        }
        
        /// <summary>
        /// Sixteen bytes, 527 to 542, then entry 58 at 543.
        /// </summary>
        public static string GetString57() {
            return StringTable.cachedStrings[57] ?? (StringTable.GetStringFromBytes(57, 527, 16));
        }

        /// <summary>
        /// Entry 58 runs 543 to 553, and entry 59 starts at 554.
        /// </summary>
        public static string GetString58() {
            return StringTable.cachedStrings[58] ?? (StringTable.GetStringFromBytes(58, 543, 11));
        }

        /// <summary>
        /// Sixteen bytes from 554 reach 569, which makes 570 the next start.
        /// </summary>
        public static string GetString59() {
            return StringTable.cachedStrings[59] ?? (StringTable.GetStringFromBytes(59, 554, 16));
        }
        
        /// <summary>
        /// Entry 60 spans 570 to 576. Its first key is 58 ^ 170 = 144.
        /// </summary>
        public static string GetString60() {
            return StringTable.cachedStrings[60] ?? (StringTable.GetStringFromBytes(60, 570, 7));
        }

        /// <summary>
        /// Eight bytes, 577 to 584, with entry 62 at 585.
        /// </summary>
        public static string GetString61() {
            return StringTable.cachedStrings[61] ?? (StringTable.GetStringFromBytes(61, 577, 8));
        }

        /// <summary>
        /// Entry 62 covers 585 to 593, since 585 + 9 = 594.
        /// </summary>
        public static string GetString62() {
            return StringTable.cachedStrings[62] ?? (StringTable.GetStringFromBytes(62, 585, 9));
        }

        /// <summary>
        /// Twelve bytes from 594, where the key is 82 ^ 170 = 248, ending at 605.
        /// </summary>
        public static string GetString63() {
            return StringTable.cachedStrings[63] ?? (StringTable.GetStringFromBytes(63, 594, 12));
        }

        /// <summary>
        /// Entry 64 takes 606 to 609, and entry 65 begins at 610.
        /// </summary>
        public static string GetString64() {
            return StringTable.cachedStrings[64] ?? (StringTable.GetStringFromBytes(64, 606, 4));
        }

        /// <summary>
        /// Positions 610 to 620, then entry 66 at 621.
        /// </summary>
        public static string GetString65() {
            return StringTable.cachedStrings[65] ?? (StringTable.GetStringFromBytes(65, 610, 11));
        }

        /// <summary>
        /// Entry 66 runs 621 to 631.
        /// </summary>
        public static string GetString66() {
            return StringTable.cachedStrings[66] ?? (StringTable.GetStringFromBytes(66, 621, 11));
        }
        
        /// <summary>
        /// Five bytes, 632 to 636, which leaves 637 for entry 68.
        /// </summary>
        public static string GetString67() {
            return StringTable.cachedStrings[67] ?? (StringTable.GetStringFromBytes(67, 632, 5));
        }

        /// <summary>
        /// Entry 68 spans 637 to 645.
        /// </summary>
        public static string GetString68() {
            return StringTable.cachedStrings[68] ?? (StringTable.GetStringFromBytes(68, 637, 9));
        }

        /// <summary>
        /// Thirteen bytes from 646 end at 658, since 646 + 13 = 659.
        /// </summary>
        public static string GetString69() {
            return StringTable.cachedStrings[69] ?? (StringTable.GetStringFromBytes(69, 646, 13));
        }

        /// <summary>
        /// Entry 70 covers 659 to 668.
        /// </summary>
        public static string GetString70() {
            return StringTable.cachedStrings[70] ?? (StringTable.GetStringFromBytes(70, 659, 10));
        }
        
        /// <summary>
        /// Ten bytes, 669 to 678, so entry 72 sits at 679.
        /// </summary>
        public static string GetString71() {
            return StringTable.cachedStrings[71] ?? (StringTable.GetStringFromBytes(71, 669, 10));
        }
        
        /// <summary>
        /// One byte at 679, with key 167 ^ 170 = 13. Like the other single-byte entries, it yields
        /// one character or one replacement character.
        /// </summary>
        public static string GetString72() {
            return StringTable.cachedStrings[72] ?? (StringTable.GetStringFromBytes(72, 679, 1));
        }
        
        /// <summary>
        /// Entry 73 runs 680 to 690.
        /// </summary>
        public static string GetString73() {
            return StringTable.cachedStrings[73] ?? (StringTable.GetStringFromBytes(73, 680, 11));
        }

        /// <summary>
        /// Ten bytes, 691 to 700, handing 701 to entry 75.
        /// </summary>
        public static string GetString74() {
            return StringTable.cachedStrings[74] ?? (StringTable.GetStringFromBytes(74, 691, 10));
        }

        /// <summary>
        /// Entry 75 spans 701 to 714.
        /// </summary>
        public static string GetString75() {
            return StringTable.cachedStrings[75] ?? (StringTable.GetStringFromBytes(75, 701, 14));
        }

        /// <summary>
        /// Fourteen bytes from 715 end at 728, since 715 + 14 = 729.
        /// </summary>
        public static string GetString76() {
            return StringTable.cachedStrings[76] ?? (StringTable.GetStringFromBytes(76, 715, 14));
        }

        /// <summary>
        /// Entry 77 covers 729 to 735.
        /// </summary>
        public static string GetString77() {
            return StringTable.cachedStrings[77] ?? (StringTable.GetStringFromBytes(77, 729, 7));
        }

        /// <summary>
        /// Twenty-four bytes, 736 to 759, so entry 79 begins at 760.
        /// </summary>
        public static string GetString78() {
            return StringTable.cachedStrings[78] ?? (StringTable.GetStringFromBytes(78, 736, 24));
        }

        /// <summary>
        /// Entry 79 takes 760 to 769. The key at 760 is 248 ^ 170 = 82.
        /// </summary>
        public static string GetString79() {
            return StringTable.cachedStrings[79] ?? (StringTable.GetStringFromBytes(79, 760, 10));
        }

        /// <summary>
        /// Ten bytes, 770 to 779, with entry 81 at 780.
        /// </summary>
        public static string GetString80() {
            return StringTable.cachedStrings[80] ?? (StringTable.GetStringFromBytes(80, 770, 10));
        }
        
        /// <summary>
        /// Entry 81 runs 780 to 790, with entry 82 at 791.
        /// </summary>
        public static string GetString81() {
            return StringTable.cachedStrings[81] ?? (StringTable.GetStringFromBytes(81, 780, 11));
        }

        /// <summary>
        /// Positions 791 to 802, then entry 83 at 803.
        /// </summary>
        public static string GetString82() {
            return StringTable.cachedStrings[82] ?? (StringTable.GetStringFromBytes(82, 791, 12));
        }

        /// <summary>
        /// Entry 83 spans 803 to 814, since 803 + 12 = 815.
        /// </summary>
        public static string GetString83() {
            return StringTable.cachedStrings[83] ?? (StringTable.GetStringFromBytes(83, 803, 12));
        }

        /// <summary>
        /// Thirteen bytes from 815 end at 827.
        /// </summary>
        public static string GetString84() {
            return StringTable.cachedStrings[84] ?? (StringTable.GetStringFromBytes(84, 815, 13));
        }

        /// <summary>
        /// Entry 85 covers 828 to 832. Its first key is 60 ^ 170 = 150.
        /// </summary>
        public static string GetString85() {
            return StringTable.cachedStrings[85] ?? (StringTable.GetStringFromBytes(85, 828, 5));
        }

        /// <summary>
        /// Thirteen bytes, 833 to 845.
        /// </summary>
        public static string GetString86() {
            return StringTable.cachedStrings[86] ?? (StringTable.GetStringFromBytes(86, 833, 13));
        }

        /// <summary>
        /// Entry 87 runs 846 to 857, then entry 88 at 858.
        /// </summary>
        public static string GetString87() {
            return StringTable.cachedStrings[87] ?? (StringTable.GetStringFromBytes(87, 846, 12));
        }

        /// <summary>
        /// Fifteen bytes, 858 to 872.
        /// </summary>
        public static string GetString88() {
            return StringTable.cachedStrings[88] ?? (StringTable.GetStringFromBytes(88, 858, 15));
        }
        
        /// <summary>
        /// Entry 89 is 873 to 875, so 876 starts entry 90.
        /// </summary>
        public static string GetString89() {
            return StringTable.cachedStrings[89] ?? (StringTable.GetStringFromBytes(89, 873, 3));
        }
        
        /// <summary>
        /// Five bytes from 876 end at 880.
        /// </summary>
        public static string GetString90() {
            return StringTable.cachedStrings[90] ?? (StringTable.GetStringFromBytes(90, 876, 5));
        }

        /// <summary>
        /// Entry 91 spans 881 to 886. The key at 881 is 113 ^ 170 = 219.
        /// </summary>
        public static string GetString91() {
            return StringTable.cachedStrings[91] ?? (StringTable.GetStringFromBytes(91, 881, 6));
        }
        
        /// <summary>
        /// Twenty-seven bytes, 887 to 913, which places entry 93 at 914.
        /// </summary>
        public static string GetString92() {
            return StringTable.cachedStrings[92] ?? (StringTable.GetStringFromBytes(92, 887, 27));
        }

        /// <summary>
        /// Entry 93 covers 914 to 923.
        /// </summary>
        public static string GetString93() {
            return StringTable.cachedStrings[93] ?? (StringTable.GetStringFromBytes(93, 914, 10));
        }

        /// <summary>
        /// Twenty-nine bytes from 924 end at 952, since 924 + 29 = 953.
        /// </summary>
        public static string GetString94() {
            return StringTable.cachedStrings[94] ?? (StringTable.GetStringFromBytes(94, 924, 29));
        }

        /// <summary>
        /// At 40 bytes, 953 to 992, this is the second-longest segment, and entry 96 begins at 993.
        /// </summary>
        public static string GetString95() {
            return StringTable.cachedStrings[95] ?? (StringTable.GetStringFromBytes(95, 953, 40));
        }

        /// <summary>
        /// Thirty-one bytes, 993 to 1023, ending just before position 1024.
        /// </summary>
        public static string GetString96() {
            return StringTable.cachedStrings[96] ?? (StringTable.GetStringFromBytes(96, 993, 31));
        }
        
        /// <summary>
        /// The low byte of 1024 is 0, so entry 97's first key is 170, the same as at position 0. It
        /// covers 1024 to 1027.
        /// </summary>
        public static string GetString97() {
            return StringTable.cachedStrings[97] ?? (StringTable.GetStringFromBytes(97, 1024, 4));
        }

        /// <summary>
        /// Four bytes, 1028 to 1031.
        /// </summary>
        public static string GetString98() {
            return StringTable.cachedStrings[98] ?? (StringTable.GetStringFromBytes(98, 1028, 4));
        }

        /// <summary>
        /// Entry 99 runs 1032 to 1036.
        /// </summary>
        public static string GetString99() {
            return StringTable.cachedStrings[99] ?? (StringTable.GetStringFromBytes(99, 1032, 5));
        }

        /// <summary>
        /// Five bytes from 1037, where the key is 13 ^ 170 = 167, ending at 1041.
        /// </summary>
        public static string GetString100() {
            return StringTable.cachedStrings[100] ?? (StringTable.GetStringFromBytes(100, 1037, 5));
        }

        /// <summary>
        /// Entry 101 covers 1042 to 1046.
        /// </summary>
        public static string GetString101() {
            return StringTable.cachedStrings[101] ?? (StringTable.GetStringFromBytes(101, 1042, 5));
        }

        /// <summary>
        /// Positions 1047 to 1051, since 1047 + 5 = 1052.
        /// </summary>
        public static string GetString102() {
            return StringTable.cachedStrings[102] ?? (StringTable.GetStringFromBytes(102, 1047, 5));
        }

        /// <summary>
        /// Entry 103 takes 1052 to 1057.
        /// </summary>
        public static string GetString103() {
            return StringTable.cachedStrings[103] ?? (StringTable.GetStringFromBytes(103, 1052, 6));
        }

        /// <summary>
        /// Six bytes, 1058 to 1063. The key at 1058 is 34 ^ 170 = 136.
        /// </summary>
        public static string GetString104() {
            return StringTable.cachedStrings[104] ?? (StringTable.GetStringFromBytes(104, 1058, 6));
        }

        /// <summary>
        /// Entry 105 spans 1064 to 1069.
        /// </summary>
        public static string GetString105() {
            return StringTable.cachedStrings[105] ?? (StringTable.GetStringFromBytes(105, 1064, 6));
        }

        /// <summary>
        /// Seven bytes, 1070 to 1076.
        /// </summary>
        public static string GetString106() {
            return StringTable.cachedStrings[106] ?? (StringTable.GetStringFromBytes(106, 1070, 7));
        }

        /// <summary>
        /// Entry 107 runs 1077 to 1083, so entry 108 begins at 1084.
        /// </summary>
        public static string GetString107() {
            return StringTable.cachedStrings[107] ?? (StringTable.GetStringFromBytes(107, 1077, 7));
        }

        /// <summary>
        /// Twenty bytes from 1084 end at 1103.
        /// </summary>
        public static string GetString108() {
            return StringTable.cachedStrings[108] ?? (StringTable.GetStringFromBytes(108, 1084, 20));
        }

        /// <summary>
        /// Entry 109 covers 1104 to 1108, and its first key is 80 ^ 170 = 250. Then 1104 + 5 = 1109
        /// is the start of both entry 110 and entry 111.
        /// </summary>
        public static string GetString109() {
            return StringTable.cachedStrings[109] ?? (StringTable.GetStringFromBytes(109, 1104, 5));
        }

        /// <summary>
        /// Serialize returns this entry when the role list is empty. With a count of zero it reads
        /// no byte values from encodedBytes.
        /// </summary>
        public static string GetString110() {
            // This segment has count 0, so it takes no bytes. Entry 111 therefore starts at the
            // same offset, 1109.
            return StringTable.cachedStrings[110] ?? (StringTable.GetStringFromBytes(110, 1109, 0));
        }

        /// <summary>
        /// One byte at 1109, where the key is 85 ^ 170 = 255.
        /// </summary>
        public static string GetString111() {
            return StringTable.cachedStrings[111] ?? (StringTable.GetStringFromBytes(111, 1109, 1));
        }

        /// <summary>
        /// The lone byte at 1110 has key 86 ^ 170 = 252.
        /// </summary>
        public static string GetString112() {
            return StringTable.cachedStrings[112] ?? (StringTable.GetStringFromBytes(112, 1110, 1));
        }

        /// <summary>
        /// At 52 bytes, 1111 to 1162, this is the longest segment. Its first key is 87 ^ 170 = 253.
        /// </summary>
        public static string GetString113() {
            return StringTable.cachedStrings[113] ?? (StringTable.GetStringFromBytes(113, 1111, 52));
        }

        /// <summary>
        /// Fourteen bytes, 1163 to 1176.
        /// </summary>
        public static string GetString114() {
            return StringTable.cachedStrings[114] ?? (StringTable.GetStringFromBytes(114, 1163, 14));
        }

        /// <summary>
        /// Entry 115 covers 1177 to 1185.
        /// </summary>
        public static string GetString115() {
            return StringTable.cachedStrings[115] ?? (StringTable.GetStringFromBytes(115, 1177, 9));
        }

        /// <summary>
        /// Two bytes, 1186 and 1187.
        /// </summary>
        public static string GetString116() {
            return StringTable.cachedStrings[116] ?? (StringTable.GetStringFromBytes(116, 1186, 2));
        }

        /// <summary>
        /// Entry 117 is 1188 and 1189, so entry 118 starts at 1190.
        /// </summary>
        public static string GetString117() {
            return StringTable.cachedStrings[117] ?? (StringTable.GetStringFromBytes(117, 1188, 2));
        }
        
        /// <summary>
        /// Nine bytes from 1190, with key 166 ^ 170 = 12, ending at 1198.
        /// </summary>
        public static string GetString118() {
            return StringTable.cachedStrings[118] ?? (StringTable.GetStringFromBytes(118, 1190, 9));
        }

        /// <summary>
        /// Entry 119 spans 1199 to 1204.
        /// </summary>
        public static string GetString119() {
            return StringTable.cachedStrings[119] ?? (StringTable.GetStringFromBytes(119, 1199, 6));
        }

        /// <summary>
        /// Eight bytes, 1205 to 1212.
        /// </summary>
        public static string GetString120() {
            return StringTable.cachedStrings[120] ?? (StringTable.GetStringFromBytes(120, 1205, 8));
        }

        /// <summary>
        /// Entry 121 runs 1213 to 1221, since 1213 + 9 = 1222.
        /// </summary>
        public static string GetString121() {
            return StringTable.cachedStrings[121] ?? (StringTable.GetStringFromBytes(121, 1213, 9));
        }

        /// <summary>
        /// Six bytes, 1222 to 1227.
        /// </summary>
        public static string GetString122() {
            return StringTable.cachedStrings[122] ?? (StringTable.GetStringFromBytes(122, 1222, 6));
        }

        /// <summary>
        /// Entry 123 covers 1228 to 1235.
        /// </summary>
        public static string GetString123() {
            return StringTable.cachedStrings[123] ?? (StringTable.GetStringFromBytes(123, 1228, 8));
        }

        /// <summary>
        /// Twelve bytes from 1236 end at 1247.
        /// </summary>
        public static string GetString124() {
            return StringTable.cachedStrings[124] ?? (StringTable.GetStringFromBytes(124, 1236, 12));
        }

        /// <summary>
        /// Entry 125 spans 1248 to 1252. The key at 1248 is 224 ^ 170 = 74.
        /// </summary>
        public static string GetString125() {
            return StringTable.cachedStrings[125] ?? (StringTable.GetStringFromBytes(125, 1248, 5));
        }

        /// <summary>
        /// Nine bytes, 1253 to 1261.
        /// </summary>
        public static string GetString126() {
            return StringTable.cachedStrings[126] ?? (StringTable.GetStringFromBytes(126, 1253, 9));
        }

        /// <summary>
        /// Entry 127 runs 1262 to 1273, so entry 128 begins at 1274.
        /// </summary>
        public static string GetString127() {
            return StringTable.cachedStrings[127] ?? (StringTable.GetStringFromBytes(127, 1262, 12));
        }

        /// <summary>
        /// Five bytes from 1274, with key 250 ^ 170 = 80, ending at 1278.
        /// </summary>
        public static string GetString128() {
            return StringTable.cachedStrings[128] ?? (StringTable.GetStringFromBytes(128, 1274, 5));
        }

        /// <summary>
        /// Entry 129 covers 1279 to 1287.
        /// </summary>
        public static string GetString129() {
            return StringTable.cachedStrings[129] ?? (StringTable.GetStringFromBytes(129, 1279, 9));
        }

        /// <summary>
        /// Seven bytes, 1288 to 1294.
        /// </summary>
        public static string GetString130() {
            return StringTable.cachedStrings[130] ?? (StringTable.GetStringFromBytes(130, 1288, 7));
        }

        /// <summary>
        /// Entry 131 spans 1295 to 1299. Its first key is 15 ^ 170 = 165.
        /// </summary>
        public static string GetString131() {
            return StringTable.cachedStrings[131] ?? (StringTable.GetStringFromBytes(131, 1295, 5));
        }

        /// <summary>
        /// Three bytes, 1300 to 1302.
        /// </summary>
        public static string GetString132() {
            return StringTable.cachedStrings[132] ?? (StringTable.GetStringFromBytes(132, 1300, 3));
        }

        /// <summary>
        /// Entry 133 takes 1303 to 1309.
        /// </summary>
        public static string GetString133() {
            return StringTable.cachedStrings[133] ?? (StringTable.GetStringFromBytes(133, 1303, 7));
        }

        /// <summary>
        /// Five bytes, 1310 to 1314.
        /// </summary>
        public static string GetString134() {
            return StringTable.cachedStrings[134] ?? (StringTable.GetStringFromBytes(134, 1310, 5));
        }

        /// <summary>
        /// Entry 135 is 1315 to 1317, so entry 136 starts at 1318.
        /// </summary>
        public static string GetString135() {
            return StringTable.cachedStrings[135] ?? (StringTable.GetStringFromBytes(135, 1315, 3));
        }

        /// <summary>
        /// Ten bytes, 1318 to 1327.
        /// </summary>
        public static string GetString136() {
            return StringTable.cachedStrings[136] ?? (StringTable.GetStringFromBytes(136, 1318, 10));
        }

        /// <summary>
        /// Entry 137 runs 1328 to 1337. The key at 1328 is 48 ^ 170 = 154.
        /// </summary>
        public static string GetString137() {
            return StringTable.cachedStrings[137] ?? (StringTable.GetStringFromBytes(137, 1328, 10));
        }

        /// <summary>
        /// The lone byte at 1338 leaves 1339 for the final entry.
        /// </summary>
        public static string GetString138() {
            return StringTable.cachedStrings[138] ?? (StringTable.GetStringFromBytes(138, 1338, 1));
        }

        /// <summary>
        /// Serialize uses this entry as the format for every output byte. It is called once per
        /// serialized byte but decodes only on the first call.
        /// </summary>
        public static string GetString139() {
            // This is the last segment: 1339 + 2 = 1341. That total must equal the array length,
            // or decoding throws ArgumentOutOfRangeException.
            return StringTable.cachedStrings[139] ?? (StringTable.GetStringFromBytes(139, 1339, 2));
        }
        
        /// <summary>
        /// The cache array and the byte array must both be ready before any getter runs. The static
        /// constructor guarantees this, because the runtime runs it before the first static member
        /// access.
        /// </summary>
        static StringTable() {
            // The size must match the number of getters. A getter whose index is past the end
            // throws IndexOutOfRangeException.
            StringTable.cachedStrings = new string[140];
            // The literal holds the scrambled form, and the loop below rewrites every element in
            // place. Both steps run inside the static constructor, so no getter can see the values
            // before they are unscrambled.
            StringTable.encodedBytes = new byte[] {
                    209,
                    208,
                    136,
                    193,
                    203,
                    215,
                    140,
                    144,
                    130,
                    216,
                    144,
                    220,
                    138,
                    135,
                    205,
                    203,
                    222,
                    222,
                    192,
                    153,
                    131,
                    159,
                    199,
                    140,
                    207,
                    147,
                    205,
                    204,
                    150,
                    151,
                    148,
                    191,
                    170,
                    207,
                    250,
                    224,
                    248,
                    234,
                    201,
                    245,
                    246,
                    230,
                    238,
                    242,
                    239,
                    232,
                    234,
                    214,
                    227,
                    232,
                    236,
                    252,
                    243,
                    205,
                    243,
                    241,
                    247,
                    213,
                    255,
                    227,
                    208,
                    254,
                    241,
                    249,
                    142,
                    137,
                    157,
                    154,
                    170,
                    157,
                    133,
                    155,
                    135,
                    166,
                    152,
                    149,
                    131,
                    137,
                    151,
                    140,
                    149,
                    149,
                    171,
                    128,
                    141,
                    139,
                    153,
                    144,
                    160,
                    156,
                    156,
                    148,
                    165,
                    147,
                    157,
                    166,
                    190,
                    170,
                    166,
                    173,
                    175,
                    189,
                    168,
                    140,
                    166,
                    181,
                    131,
                    133,
                    142,
                    162,
                    165,
                    161,
                    191,
                    169,
                    159,
                    171,
                    177,
                    170,
                    172,
                    153,
                    179,
                    167,
                    177,
                    132,
                    130,
                    145,
                    249,
                    237,
                    10,
                    11,
                    37,
                    35,
                    86,
                    66,
                    64,
                    91,
                    71,
                    81,
                    83,
                    72,
                    73,
                    73,
                    25,
                    7,
                    11,
                    21,
                    8,
                    27,
                    30,
                    90,
                    82,
                    94,
                    93,
                    87,
                    89,
                    95,
                    81,
                    10,
                    22,
                    23,
                    42,
                    72,
                    103,
                    100,
                    126,
                    96,
                    98,
                    104,
                    108,
                    119,
                    115,
                    77,
                    111,
                    116,
                    112,
                    70,
                    117,
                    117,
                    107,
                    109,
                    90,
                    80,
                    80,
                    116,
                    97,
                    103,
                    100,
                    104,
                    102,
                    114,
                    64,
                    103,
                    11,
                    8,
                    13,
                    61,
                    28,
                    14,
                    15,
                    8,
                    81,
                    17,
                    4,
                    38,
                    3,
                    9,
                    50,
                    0,
                    8,
                    8,
                    17,
                    22,
                    16,
                    42,
                    53,
                    19,
                    6,
                    64,
                    66,
                    55,
                    25,
                    5,
                    25,
                    20,
                    62,
                    29,
                    45,
                    59,
                    61,
                    38,
                    35,
                    35,
                    3,
                    54,
                    52,
                    41,
                    41,
                    53,
                    23,
                    49,
                    40,
                    50,
                    54,
                    62,
                    10,
                    54,
                    49,
                    56,
                    33,
                    39,
                    49,
                    60,
                    38,
                    46,
                    45,
                    44,
                    211,
                    134,
                    229,
                    228,
                    131,
                    203,
                    200,
                    141,
                    202,
                    203,
                    154,
                    204,
                    203,
                    157,
                    215,
                    214,
                    247,
                    212,
                    220,
                    220,
                    235,
                    246,
                    210,
                    201,
                    131,
                    133,
                    243,
                    222,
                    219,
                    218,
                    209,
                    219,
                    254,
                    221,
                    205,
                    219,
                    221,
                    198,
                    195,
                    195,
                    196,
                    204,
                    210,
                    204,
                    199,
                    211,
                    210,
                    192,
                    200,
                    200,
                    209,
                    214,
                    208,
                    222,
                    201,
                    201,
                    218,
                    220,
                    194,
                    197,
                    223,
                    218,
                    209,
                    198,
                    190,
                    170,
                    165,
                    185,
                    163,
                    160,
                    168,
                    168,
                    161,
                    172,
                    173,
                    172,
                    163,
                    169,
                    176,
                    177,
                    168,
                    186,
                    187,
                    188,
                    161,
                    172,
                    181,
                    186,
                    188,
                    178,
                    188,
                    164,
                    165,
                    178,
                    166,
                    165,
                    139,
                    153,
                    137,
                    132,
                    139,
                    155,
                    137,
                    159,
                    140,
                    162,
                    173,
                    164,
                    128,
                    168,
                    182,
                    168,
                    187,
                    175,
                    150,
                    152,
                    147,
                    154,
                    154,
                    146,
                    128,
                    158,
                    145,
                    133,
                    130,
                    133,
                    149,
                    150,
                    111,
                    111,
                    105,
                    125,
                    111,
                    107,
                    111,
                    110,
                    125,
                    115,
                    105,
                    111,
                    111,
                    105,
                    112,
                    96,
                    104,
                    117,
                    121,
                    117,
                    110,
                    126,
                    110,
                    124,
                    127,
                    118,
                    100,
                    116,
                    100,
                    126,
                    122,
                    97,
                    79,
                    89,
                    70,
                    72,
                    66,
                    89,
                    77,
                    95,
                    75,
                    66,
                    66,
                    77,
                    67,
                    68,
                    75,
                    72,
                    74,
                    84,
                    86,
                    92,
                    80,
                    75,
                    79,
                    84,
                    85,
                    93,
                    81,
                    93,
                    66,
                    69,
                    85,
                    86,
                    47,
                    52,
                    60,
                    59,
                    39,
                    40,
                    43,
                    40,
                    48,
                    60,
                    35,
                    46,
                    40,
                    35,
                    45,
                    49,
                    51,
                    52,
                    54,
                    48,
                    19,
                    18,
                    25,
                    25,
                    27,
                    18,
                    4,
                    20,
                    37,
                    3,
                    21,
                    7,
                    62,
                    29,
                    41,
                    37,
                    59,
                    42,
                    30,
                    36,
                    49,
                    42,
                    46,
                    38,
                    25,
                    2,
                    32,
                    34,
                    63,
                    24,
                    23,
                    20,
                    14,
                    0,
                    10,
                    60,
                    62,
                    38,
                    53,
                    96,
                    16,
                    59,
                    59,
                    52,
                    222,
                    152,
                    154,
                    239,
                    207,
                    195,
                    192,
                    196,
                    204,
                    196,
                    255,
                    228,
                    194,
                    192,
                    193,
                    224,
                    212,
                    207,
                    221,
                    203,
                    225,
                    247,
                    197,
                    206,
                    198,
                    214,
                    194,
                    212,
                    197,
                    222,
                    199,
                    246,
                    197,
                    198,
                    216,
                    214,
                    216,
                    238,
                    224,
                    248,
                    231,
                    177,
                    204,
                    228,
                    231,
                    241,
                    225,
                    218,
                    210,
                    226,
                    235,
                    237,
                    251,
                    237,
                    249,
                    238,
                    251,
                    224,
                    210,
                    248,
                    226,
                    250,
                    245,
                    230,
                    129,
                    173,
                    175,
                    182,
                    189,
                    155,
                    141,
                    159,
                    150,
                    165,
                    167,
                    190,
                    174,
                    134,
                    138,
                    129,
                    150,
                    158,
                    186,
                    144,
                    138,
                    146,
                    157,
                    142,
                    153,
                    172,
                    181,
                    149,
                    145,
                    146,
                    176,
                    180,
                    158,
                    138,
                    139,
                    134,
                    131,
                    159,
                    147,
                    155,
                    131,
                    143,
                    149,
                    132,
                    247,
                    132,
                    139,
                    136,
                    138,
                    132,
                    142,
                    152,
                    146,
                    138,
                    153,
                    239,
                    129,
                    135,
                    145,
                    131,
                    130,
                    145,
                    147,
                    138,
                    98,
                    106,
                    102,
                    109,
                    98,
                    106,
                    120,
                    127,
                    99,
                    96,
                    101,
                    126,
                    114,
                    117,
                    109,
                    98,
                    125,
                    126,
                    106,
                    109,
                    108,
                    126,
                    127,
                    120,
                    109,
                    103,
                    105,
                    97,
                    115,
                    100,
                    93,
                    91,
                    109,
                    103,
                    109,
                    90,
                    102,
                    96,
                    120,
                    61,
                    86,
                    81,
                    65,
                    66,
                    67,
                    72,
                    74,
                    70,
                    91,
                    73,
                    92,
                    74,
                    87,
                    81,
                    91,
                    81,
                    87,
                    64,
                    88,
                    94,
                    66,
                    84,
                    91,
                    88,
                    58,
                    36,
                    38,
                    44,
                    32,
                    59,
                    56,
                    63,
                    35,
                    32,
                    37,
                    50,
                    46,
                    40,
                    54,
                    49,
                    46,
                    50,
                    53,
                    60,
                    42,
                    45,
                    61,
                    62,
                    55,
                    54,
                    62,
                    53,
                    58,
                    50,
                    39,
                    38,
                    4,
                    30,
                    5,
                    11,
                    11,
                    29,
                    19,
                    2,
                    4,
                    28,
                    20,
                    19,
                    15,
                    0,
                    3,
                    0,
                    8,
                    4,
                    29,
                    15,
                    27,
                    17,
                    8,
                    14,
                    6,
                    1,
                    17,
                    18,
                    19,
                    8,
                    26,
                    20,
                    231,
                    238,
                    252,
                    251,
                    239,
                    236,
                    233,
                    242,
                    229,
                    246,
                    233,
                    229,
                    242,
                    245,
                    229,
                    230,
                    255,
                    228,
                    251,
                    246,
                    235,
                    241,
                    232,
                    239,
                    247,
                    240,
                    255,
                    227,
                    242,
                    232,
                    247,
                    236,
                    201,
                    199,
                    205,
                    218,
                    207,
                    194,
                    220,
                    193,
                    199,
                    220,
                    195,
                    206,
                    211,
                    201,
                    208,
                    209,
                    200,
                    210,
                    223,
                    222,
                    219,
                    205,
                    195,
                    217,
                    215,
                    223,
                    209,
                    200,
                    223,
                    249,
                    224,
                    166,
                    216,
                    169,
                    169,
                    186,
                    167,
                    172,
                    179,
                    190,
                    167,
                    183,
                    180,
                    168,
                    168,
                    160,
                    182,
                    160,
                    185,
                    180,
                    170,
                    189,
                    161,
                    188,
                    179,
                    168,
                    188,
                    167,
                    162,
                    180,
                    181,
                    184,
                    166,
                    177,
                    149,
                    159,
                    129,
                    132,
                    139,
                    141,
                    141,
                    158,
                    135,
                    242,
                    238,
                    241,
                    146,
                    149,
                    155,
                    134,
                    158,
                    153,
                    177,
                    183,
                    191,
                    173,
                    165,
                    136,
                    188,
                    184,
                    190,
                    190,
                    161,
                    185,
                    244,
                    176,
                    122,
                    74,
                    90,
                    72,
                    67,
                    107,
                    77,
                    89,
                    67,
                    119,
                    89,
                    81,
                    67,
                    29,
                    4,
                    94,
                    10,
                    70,
                    72,
                    88,
                    76,
                    94,
                    81,
                    88,
                    70,
                    86,
                    66,
                    66,
                    102,
                    86,
                    70,
                    84,
                    103,
                    110,
                    124,
                    108,
                    124,
                    47,
                    96,
                    100,
                    113,
                    119,
                    32,
                    98,
                    103,
                    105,
                    106,
                    106,
                    110,
                    59,
                    122,
                    124,
                    62,
                    113,
                    105,
                    113,
                    126,
                    80,
                    113,
                    127,
                    120,
                    120,
                    96,
                    53,
                    9,
                    4,
                    6,
                    31,
                    11,
                    29,
                    24,
                    77,
                    20,
                    2,
                    12,
                    20,
                    3,
                    71,
                    19,
                    12,
                    14,
                    19,
                    88,
                    12,
                    16,
                    20,
                    18,
                    18,
                    5,
                    29,
                    80,
                    23,
                    25,
                    5,
                    25,
                    20,
                    62,
                    30,
                    38,
                    58,
                    59,
                    63,
                    60,
                    34,
                    48,
                    55,
                    37,
                    37,
                    102,
                    34,
                    20,
                    36,
                    40,
                    58,
                    53,
                    29,
                    63,
                    43,
                    61,
                    9,
                    43,
                    35,
                    53,
                    107,
                    118,
                    44,
                    100,
                    40,
                    232,
                    228,
                    231,
                    229,
                    231,
                    225,
                    248,
                    149,
                    235,
                    237,
                    244,
                    144,
                    144,
                    238,
                    234,
                    241,
                    137,
                    137,
                    241,
                    247,
                    234,
                    137,
                    136,
                    232,
                    251,
                    253,
                    228,
                    137,
                    227,
                    254,
                    250,
                    225,
                    187,
                    189,
                    221,
                    192,
                    192,
                    219,
                    191,
                    191,
                    215,
                    202,
                    206,
                    213,
                    176,
                    179,
                    194,
                    201,
                    213,
                    218,
                    204,
                    170,
                    172,
                    217,
                    208,
                    210,
                    211,
                    199,
                    166,
                    165,
                    215,
                    212,
                    204,
                    202,
                    174,
                    170,
                    188,
                    168,
                    186,
                    182,
                    188,
                    168,
                    189,
                    182,
                    174,
                    170,
                    168,
                    168,
                    179,
                    171,
                    129,
                    203,
                    194,
                    161,
                    131,
                    242,
                    245,
                    181,
                    151,
                    139,
                    208,
                    130,
                    130,
                    133,
                    157,
                    155,
                    173,
                    235,
                    165,
                    188,
                    189,
                    187,
                    236,
                    174,
                    173,
                    173,
                    180,
                    160,
                    175,
                    169,
                    228,
                    164,
                    180,
                    251,
                    189,
                    175,
                    187,
                    177,
                    252,
                    179,
                    167,
                    190,
                    178,
                    180,
                    164,
                    247,
                    187,
                    179,
                    10,
                    72,
                    64,
                    72,
                    92,
                    78,
                    79,
                    89,
                    71,
                    81,
                    83,
                    117,
                    116,
                    102,
                    103,
                    96,
                    101,
                    104,
                    118,
                    120,
                    110,
                    108,
                    116,
                    114,
                    102,
                    103,
                    66,
                    80,
                    85,
                    82,
                    112,
                    84,
                    126,
                    106,
                    65,
                    77,
                    74,
                    64,
                    79,
                    98,
                    111,
                    115,
                    111,
                    111,
                    99,
                    105,
                    112,
                    75,
                    111,
                    118,
                    122,
                    124,
                    108,
                    91,
                    125,
                    105,
                    115,
                    71,
                    105,
                    97,
                    115,
                    84,
                    91,
                    88,
                    58,
                    36,
                    38,
                    44,
                    32,
                    59,
                    34,
                    56,
                    47,
                    33,
                    37,
                    51,
                    34,
                    38,
                    48,
                    36,
                    46,
                    34,
                    40,
                    60,
                    56,
                    10,
                    18,
                    30,
                    6,
                    26,
                    31,
                    31,
                    38,
                    27,
                    21,
                    27,
                    8,
                    39,
                    39,
                    42,
                    37,
                    12,
                    35,
                    35,
                    44,
                    38,
                    35,
                    53,
                    41,
                    53,
                    2,
                    16,
                    20,
                    24,
                    12,
                    16,
                    17,
                    17,
                    12,
                    17,
                    19,
                    29,
                    18,
                    29,
                    25,
                    20,
                    31,
                    22,
                    229,
                    229,
                    230,
                    236,
                    237,
                    251,
                    227,
                    255,
                    230,
                    236,
                    227,
                    205,
                    199,
                    212,
                    215,
                    236,
                    212,
                    223,
                    221,
                    193,
                    252,
                    214,
                    200,
                    249,
                    253,
                    240,
                    252,
                    240,
                    229,
                    228,
                    253,
                    251,
                    206,
                    206,
                    208,
                    203,
                    199,
                    219,
                    197,
                    233,
                    231,
                    237,
                    244,
                    232,
                    224,
                    238,
                    225,
                    247,
                    211,
                    223,
                    221,
                    215,
                    202,
                    214,
                    218,
                    212,
                    215,
                    193,
                    189,
                    201,
                    164};
            // The bytes are unscrambled in place exactly once, here. Running this loop again would
            // scramble them back, because XOR with the same key undoes itself.
            for (int i = 0; (i < StringTable.encodedBytes.Length); i = (i + 1)) {
                // The left term is always 0, since 255 ^ 255 = 0, so each byte becomes b ^ (i ^
                // 170) truncated to 8 bits. For example, the key is 170 at i = 0, 171 at i = 1,
                // and 0 at i = 170. The key depends on position, so inserting or removing a byte
                // changes the result for every byte after it.
                StringTable.encodedBytes[i] = ((byte)((((uint)(StringTable.encodedBytes[i]) 
                                & (255 ^ 255)) 
                                | (((uint)(StringTable.encodedBytes[i]) 
                                & 255) 
                                ^ ((uint)(i) 
                                ^ ((uint)(170) 
                                & 255))))));
            }
        }
    }
}
namespace Siemens.ES.CDParser {
    /// <summary>
    /// The data types for CD elements
    /// </summary>
    public enum eParamDataType {
        
        /// <summary>
        /// Boolean
        /// </summary>
        BOOL,
        
        /// <summary>
        /// 8 bit signed integer
        /// </summary>
        INT8,
        
        /// <summary>
        /// 16 bit signed integer
        /// </summary>
        INT16,
        
        /// <summary>
        /// 32 bit signed integer
        /// </summary>
        INT32,
        
        /// <summary>
        /// 64 bit signed integer
        /// </summary>
        INT64,
        
        /// <summary>
        /// 8 bit unsigned integer
        /// </summary>
        UINT8,
        
        /// <summary>
        /// 16 bit unsigned integer
        /// </summary>
        UINT16,
        
        /// <summary>
        /// 32 bit unsigned integer
        /// </summary>
        UINT32,
        
        /// <summary>
        /// 64 bit unsigned integer
        /// </summary>
        UINT64,
        
        /// <summary>
        /// 32-bit IEEE 754 floating point
        /// </summary>
        FLOAT32,
        
        /// <summary>
        /// 64-bit IEEE 754 floating point
        /// </summary>
        FLOAT64,
        
        /// <summary>
        /// Date and time
        /// </summary>
        DATETIME,
        
        /// <summary>
        /// String, in UTF-8 encoding
        /// </summary>
        STRING,
        
        /// <summary>
        /// A position consisting of 3 position coordinates
        /// </summary>
        FRAME,
        
        /// <summary>
        /// A position consisting of 6 axis arguments
        /// </summary>
        AXIS,
        
        /// <summary>
        /// Unknown value
        /// </summary>
        UNKNOWN = 255,
    }
}
namespace Siemens.ES.CDParser.BICO {
    
    
    /// <summary>
    /// Defines the data type of a BICO point
    /// </summary>
    public enum eBicoDataType {
        
        /// <summary>
        /// This is the default value (0) of the enum, so an unset field reads as INVALID rather
        /// than BOOL.
        /// </summary>
        INVALID,
        
        /// <summary>
        /// Boolean
        /// </summary>
        BOOL,
        
        /// <summary>
        /// 8-bit unsigned interger
        /// </summary>
        BYTE,
        
        /// <summary>
        /// 16-bit unsigned interger
        /// </summary>
        WORD,
        
        /// <summary>
        /// 32-bit unsigned interger
        /// </summary>
        DWORD,
        
        /// <summary>
        /// 64-bit unsigned interger
        /// </summary>
        QWORD,
        
        /// <summary>
        /// 32-bit IEEE 754 floating point 
        /// </summary>
        FLOAT,
        
        /// <summary>
        /// 64-bit IEEE 754 floating point 
        /// </summary>
        DOUBLE,
    }
}
namespace Siemens.ES.CDParser.Trace {
    using System.Xml.Linq;
    
    
    /// <summary>
    /// Defines the interface for data points in a trace
    /// </summary>
    public interface ITraceDataPoint {
        
        /// <summary>
        /// Converts the data point to XML format
        /// </summary>
        XElement ToXML();
    }
}
namespace Siemens.ES.CDParser.UMAC {
    
    
    /// <summary>
    /// Defines the privilege types in a role
    /// </summary>
    public enum ePrivilegeType {
        
        /// <summary>
        /// Read access and acknowledge events
        /// </summary>
        ReadAccessAndAcknowledgeEvents = 1,
        
        /// <summary>
        /// Control panel and automod
        /// </summary>
        ControlPanelAndAutoMod = 2,
        
        /// <summary>
        /// Drive diagnostics
        /// </summary>
        DriveDiagnostics = 3,
        
        /// <summary>
        /// Do drive firmware updates
        /// </summary>
        DoFirmwareUpdates = 4,
        
        /// <summary>
        /// Do backups/project uploads
        /// </summary>
        DoBackupsAndProjectUploads = 5,
        
        /// <summary>
        /// Edit device and drive application
        /// </summary>
        EditDeviceAndDriveApplication = 6,
        
        /// <summary>
        /// Edit drive safety application
        /// </summary>
        EditDriveSafetyApplication = 7,
        
        /// <summary>
        /// Edit web application
        /// </summary>
        EditWebApplication = 8,
        
        /// <summary>
        /// Manage users and roles
        /// </summary>
        ManageUsersAndRoles = 9,
        
        /// <summary>
        /// Edit drive data encryption
        /// </summary>
        EditDriveDataEncryption = 10,
        
        /// <summary>
        /// Edit audit log configuration
        /// </summary>
        EditAuditLogConfiguration = 11,
        
        /// <summary>
        /// Manage Certificates
        /// </summary>
        ManageCertificatesEditSecurityConfigurationCommunication = 12,
        
        /// <summary>
        /// The names the drive communication library checks at login: the first six privileges.
        /// </summary>
        RuntimeEvent = ReadAccessAndAcknowledgeEvents,
        /// <summary>
        /// Test shares the value 2 with ControlPanelAndAutoMod, so Enum.Parse on either name gives
        /// 2. ToString on 2 may print either name, because .NET does not fix which of two
        /// equal-valued names it returns.
        /// </summary>
        Test = ControlPanelAndAutoMod,
        /// <summary>
        /// MainFlowImprovement equals 3, the DriveDiagnostics value. A switch cannot list both as
        /// separate cases, since duplicate case labels do not compile.
        /// </summary>
        MainFlowImprovement = DriveDiagnostics,
        /// <summary>
        /// ExtensionMainFlow is 4, the same as DoFirmwareUpdates. Casting it to byte gives 4, the
        /// form that RoleList.HasPrivilege takes.
        /// </summary>
        ExtensionMainFlow = DoFirmwareUpdates,
        /// <summary>
        /// Upload is 5, equal to DoBackupsAndProjectUploads, so a comparison by value cannot tell
        /// which name produced it.
        /// </summary>
        Upload = DoBackupsAndProjectUploads,
        /// <summary>
        /// Download is 6, the EditDeviceAndDriveApplication value, and it is the last alias.
        /// Privileges 7 through 12 have only one name each.
        /// </summary>
        Download = EditDeviceAndDriveApplication,
    }
}
namespace Siemens.ES.CDParser.XDS {
    
    
    /// <summary>
    /// Defines a parameter
    /// </summary>
    public struct sParameterDefinition {
        
        /// <summary>
        /// This is the numeric parameter number. It has no range check here.
        /// </summary>
        public int ParameterId;
        
        /// <summary>
        /// This should agree with FormatName and with the runtime type held in Value. Nothing in
        /// this struct enforces that.
        /// </summary>
        public eParamDataType Format;
        
        /// <summary>
        /// This is a text form of the format, kept alongside the enum value.
        /// </summary>
        public string FormatName;
        
        /// <summary>
        /// This is boxed, so its runtime type depends on Format. Callers must cast accordingly.
        /// </summary>
        public object Value;
    }
}
namespace Siemens.ES.CDParser.Interfaces {
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Defines a CD class with groups and a header
    /// </summary>
    public interface ICDClass {
        
        /// <summary>
        /// When groupId is null, the name alone selects the group. A non-null groupId narrows the
        /// match to that id.
        /// </summary>
        IGroup GetGroup(string name, int? groupId = null);
        
        /// <summary>
        /// This returns every group with the given name, for callers that need more than one match.
        /// </summary>
        IGroup[] GetGroups(string name);
        
        /// <summary>
        /// This is the raw node list behind the typed GetGroupData accessors. The optional groupId
        /// works the same way as in GetGroup.
        /// </summary>
        Models.Node[] GetGroupData(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// Each typed getter returns the named data converted to one element type. The element
        /// types differ, so the caller must pick the accessor that matches the stored format.
        /// </summary>
        string[] GetGroupDataString(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// byte matches the UINT8 entry of eParamDataType in width and sign, 8 bits unsigned.
        /// </summary>
        byte[] GetGroupDataUInt8(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// sbyte is the signed 8-bit element, the same width as INT8.
        /// </summary>
        sbyte[] GetGroupDataInt8(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// ushort elements match UINT16 in width and sign.
        /// </summary>
        ushort[] GetGroupDataUInt16(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// short elements are 16-bit signed, like INT16.
        /// </summary>
        short[] GetGroupDataInt16(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// uint elements are 32-bit unsigned, like UINT32.
        /// </summary>
        uint[] GetGroupDataUInt32(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// int elements are 32-bit signed, like INT32.
        /// </summary>
        int[] GetGroupDataInt32(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// float elements are 32-bit IEEE 754, like FLOAT32. No typed getter here returns a 64-bit,
        /// boolean or date element, so for those formats GetGroupData is the only accessor this
        /// interface offers.
        /// </summary>
        float[] GetGroupDataFloat32(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// This returns a single string instead of an array, for data that holds one value.
        /// </summary>
        string GetGroupDataSingleString(string groupName, string dataName, int? groupId = null);
        
        /// <summary>
        /// This looks up a header value by name.
        /// </summary>
        string GetHeader(string name);
        
        /// <summary>
        /// Each setter returns a bool that reports whether the data was written. Callers should
        /// check it, because no exception is implied by the signature.
        /// </summary>
        bool SetGroupDataString(string groupName, string dataName, string[] values, int? groupId = null);
        
        /// <summary>
        /// This takes the same element type that GetGroupDataUInt8 returns, with groupId last, as
        /// in every setter.
        /// </summary>
        bool SetGroupDataUInt8(string groupName, string dataName, byte[] values, int? groupId = null);
        
        /// <summary>
        /// This is the signed 8-bit counterpart, taking the sbyte element type of GetGroupDataInt8.
        /// </summary>
        bool SetGroupDataInt8(string groupName, string dataName, sbyte[] values, int? groupId = null);
        
        /// <summary>
        /// ushort values pair with GetGroupDataUInt16.
        /// </summary>
        bool SetGroupDataUInt16(string groupName, string dataName, ushort[] values, int? groupId = null);
        
        /// <summary>
        /// short values pair with GetGroupDataInt16.
        /// </summary>
        bool SetGroupDataInt16(string groupName, string dataName, short[] values, int? groupId = null);
        
        /// <summary>
        /// uint values pair with GetGroupDataUInt32.
        /// </summary>
        bool SetGroupDataUInt32(string groupName, string dataName, uint[] values, int? groupId = null);
        
        /// <summary>
        /// int values pair with GetGroupDataInt32.
        /// </summary>
        bool SetGroupDataInt32(string groupName, string dataName, int[] values, int? groupId = null);
        
        /// <summary>
        /// float values pair with GetGroupDataFloat32, the only floating-point setter here.
        /// </summary>
        bool SetGroupDataFloat32(string groupName, string dataName, float[] values, int? groupId = null);
        
        /// <summary>
        /// This is the single-value counterpart of SetGroupDataString.
        /// </summary>
        bool SetGroupDataSingleString(string groupName, string dataName, string value, int? groupId = null);
    }
    
    /// <summary>
    /// Defines a component in an info class file
    /// </summary>
    public interface IComponent {
        
        /// <summary>
        /// Gets info for this component
        /// </summary>
        /// <param name="infoName">Name of the info</param>
        /// <returns>The info</returns>
        string GetComponentInfo(string infoName);
        
        /// <summary>
        /// Gets const data by parsing an info class file
        /// </summary>
        /// <param name="constName">Name of the const to get</param>
        /// <returns>The const data</returns>
        string GetConstData(string constName);
    }
    
    /// <summary>
    /// Defines a DO in an info class file
    /// </summary>
    public interface IDo {
        
        /// <summary>
        /// This has the same contract as IComponent.GetConstData, but for a DO entry.
        /// </summary>
        string GetConstData(string constName);
    }
    
    /// <summary>
    /// Defines a group in a CD class
    /// </summary>
    public interface IGroup {
        
        /// <summary>
        /// This reads one named info value of the group.
        /// </summary>
        string GetGroupInfo(string infoName);
        
        /// <summary>
        /// This returns the nodes stored under dataName. It returns a List, so callers can change
        /// the result they receive.
        /// </summary>
        List<Models.Node> GetData(string dataName);
        
        /// <summary>
        /// Values are passed as strings, and the bool reports whether they were set.
        /// </summary>
        bool SetData(string dataName, string[] values);
    }
    
    /// <summary>
    /// Defines a header in a CD class
    /// </summary>
    public interface IHeader {
        
        /// <summary>
        /// This looks up a header entry by name.
        /// </summary>
        string GetValue(string name);
    }
    
    /// <summary>
    /// Defines an info class file
    /// </summary>
    public interface IInfoClass {
        
        /// <summary>
        /// The four lookups take string ids, one each for a component or a DO. The Data variants
        /// return one named value directly.
        /// </summary>
        IComponent GetComponent(string componentId);
        
        /// <summary>
        /// GetDo returns IDo, whose only member is GetConstData. So unlike IComponent, a DO has no
        /// info lookup.
        /// </summary>
        IDo GetDo(string doId);
        
        /// <summary>
        /// It returns a plain string, so the caller gets the value but not the IComponent it
        /// belongs to.
        /// </summary>
        string GetComponentData(string componentId, string dataName);
        
        /// <summary>
        /// This is the DO counterpart of GetComponentData, keyed by doId and also returning a
        /// string.
        /// </summary>
        string GetDoData(string doId, string dataName);
    }
}
namespace App.Users {
    using System.IO;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    
    
    /// <summary>
    /// Holds the user roles and converts them to and from a binary layout. Each role is written as
    /// a 4-byte field, a UTF-8 name with a 2-byte byte length, a 1-byte privilege count, and then
    /// that many privilege bytes.
    /// </summary>
    internal class RoleList : RoleListBase {
        
        /// <summary>
        /// This is null until ReadRoles runs. HasPrivilege handles null, but Serialize reads Count
        /// directly.
        /// </summary>
        public List<Siemens.ES.CDParser.UMAC.Role> Roles { get; private set; }
        
        /// <summary>
        /// This replaces any earlier list. BinaryReader reads little-endian, and a stream that ends
        /// early throws EndOfStreamException. Because the list is assigned before reading, a failed
        /// read leaves the roles read so far in place.
        /// </summary>
        protected override bool ReadRoles(System.IO.BinaryReader reader) {
            // Even a count of zero leaves a new empty list. So after any read that returns, Roles
            // is non-null and Serialize will not reach Count on null.
            this.Roles = new System.Collections.Generic.List<Siemens.ES.CDParser.UMAC.Role>();
            // The role count is a 2-byte value, so at most 65535 roles can be read. A count of 0
            // yields an empty list.
            for (ushort count = reader.ReadUInt16(), i = 0; (i < count); i++) {
                // The reader's position carries from one ReadRole to the next. A record whose name
                // length is wrong therefore shifts every later record out of step.
                this.Roles.Add(this.ReadRole(reader));
            }
            // No path returns false. A stream that ends early shows up as an exception from
            // ReadUInt16, ReadUInt32 or ReadByte instead.
            return true;
        }
        
        /// <summary>
        /// The field order must match Serialize exactly, because every read advances the stream.
        /// </summary>
        private Siemens.ES.CDParser.UMAC.Role ReadRole(BinaryReader reader) {
            // This is the 4-byte field that Serialize always writes as 1. Its value is read and
            // discarded, but it must still be consumed to reach the name.
            reader.ReadUInt32();
            // Serialize writes the name as a 2-byte byte length followed by UTF-8 bytes. Whatever
            // this call reads must consume that same layout.
            string name = ReadUtf8String(reader);
            // The privilege count is one byte, so a role carries 0 to 255 privileges.
            byte privilegeCount = reader.ReadByte();
            // ReadBytes returns fewer bytes than requested when the stream ends. It does not throw
            // in that case, so a short role is built silently.
            System.Collections.Generic.IEnumerable<byte> privileges = reader.ReadBytes(privilegeCount);
            // privileges is the array from ReadBytes and may be shorter than privilegeCount. name
            // is empty when its length field was 0.
            return new Siemens.ES.CDParser.UMAC.Role(name, privileges);
        }
        
        /// <summary>
        /// The lookup takes the first role whose name matches exactly (ordinal, case-sensitive). If
        /// no role matches, or Roles is null, it returns false.
        /// </summary>
        internal bool HasPrivilege(string roleName, byte privilege) {
            // Find stops at the first match, so a later role with a duplicate name never affects
            // the result.
            Siemens.ES.CDParser.UMAC.Role role = this.Roles?.Find(r => r.Name == roleName);
            // The && operator skips role.HasPrivilege when no role was found, so that call is
            // never made on null.
            if ((role != null 
                        && role.HasPrivilege(privilege))) {
                return true;
            }
            // A missing role and a role without the privilege both end here, and the caller cannot
            // tell the two apart.
            return false;
        }
        
        /// <summary>
        /// This produces the inverse of ReadRoles as formatted text. BitConverter uses the
        /// machine's byte order, which is little-endian on the usual Windows platforms, and that
        /// matches what BinaryReader expects.
        /// </summary>
        public string Serialize() {
            // An empty list returns the short fixed string early, without even writing a zero
            // count.
            if ((System.Linq.Enumerable.Count(this.Roles) == 0)) {
                // This is reached only when Roles is non-null and empty, because a null Roles
                // makes the Count call above throw ArgumentNullException. GetString110 decodes
                // zero bytes, so the returned text is zero-length. If that text parses to no
                // bytes, ReadRolesFromText puts two zero bytes in its place, and ReadRoles reads
                // them as a count of 0.
                return Resources.StringTable.GetString110();
            }
            // Bytes go in wire order: the 2-byte role count first, then one record per role,
            // matching the reads in ReadRoles and ReadRole.
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            // The count is cast to ushort, so the writer, like the reader, handles at most 65535
            // roles.
            ushort roleCount = ((ushort)(this.Roles.Count));
            // For 3 roles this appends 3 and then 0 on a little-endian machine.
            bytes.AddRange(System.BitConverter.GetBytes(roleCount));
            // Roles are written in list order, and ReadRoles rebuilds them in that same order.
            foreach (Siemens.ES.CDParser.UMAC.Role role in this.Roles) {
                // This is 1 as a little-endian 4-byte value, and the reader skips it.
                bytes.AddRange(new byte[] {
                            1,
                            0,
                            0,
                            0});
                // Encoding.GetBytes throws ArgumentNullException for a null name, which stops
                // serialization partway through the list.
                byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(role.Name);
                // This is the encoded byte length, not the character count. For example, a name of
                // 3 two-byte UTF-8 characters writes a length of 6.
                ushort nameLength = ((ushort)(nameBytes.Length));
                // The cast keeps the low 16 bits. A 65536-byte name would write a length of 0,
                // while the line below still appends all 65536 bytes.
                bytes.AddRange(System.BitConverter.GetBytes(nameLength));
                // No terminator follows the name. ReadUtf8String finds its end only through the
                // length written just before it.
                bytes.AddRange(nameBytes);
                // This enumerates Privileges once to get the count. The next line enumerates it
                // again, so both passes must yield the same sequence.
                byte privilegeCount = ((byte)(System.Linq.Enumerable.Count(role.Privileges)));
                // As with the name length, the byte cast keeps the low 8 bits, so 256 privileges
                // would write a count of 0.
                bytes.Add(privilegeCount);
                // Each privilege takes one byte, which ReadBytes returns as is on the reading
                // side.
                bytes.AddRange(System.Linq.Enumerable.ToList(role.Privileges));
            }
            // Each byte is turned into text with the same format string before the list is
            // formatted. The result is a string, not raw bytes, so a consumer must parse it back
            // before ReadRoles can use it.
            return Siemens.ES.CDParser.Utils.FormatBinaryString(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bytes, value => value.ToString(Resources.StringTable.GetString139()))));
        }
    }
}

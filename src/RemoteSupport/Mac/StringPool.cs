/*
 * Lazily turns slices of one shared UTF-8 byte buffer into strings and keeps each decoded string
 * in a parallel cache array. Each numbered accessor reads its own slot in stringCache. On a null
 * slot it calls LoadString with its index, a byte offset and a byte length. LoadString decodes
 * that slice of stringData, writes the result into the slot and returns it. Both arrays are static
 * and shared by every caller, and both must be assigned before the first accessor runs; after a
 * slot is filled its accessor no longer reads stringData.
 */
namespace RemoteSupport.Mac
{
	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal partial class StringPool {
		/// <summary>
		/// Holds the encoded bytes of the entries laid end to end, addressed only through the
		/// offset and length pairs passed by the accessors below. For the last accessor, String346,
		/// to decode, this array needs at least 7724 + 8 = 7732 bytes. A shorter array makes that
		/// accessor throw on its first call instead of returning a shortened string. Assigning a
		/// new array after some slots are filled does not refresh those slots, because a filled
		/// slot is returned without decoding again.
		/// </summary>
		internal static byte[] stringData;
		/// <summary>
		/// Slot i caches the result for accessor Stringi, and a null slot is the only marker of an
		/// entry not yet decoded. Accessors read indexes 0 through 346, so the array needs at least
		/// 347 elements; with fewer, the higher accessors throw IndexOutOfRangeException before
		/// LoadString is reached. Because the field is internal and writable, any code in the
		/// assembly can put a value in a slot, and that accessor then returns it as it stands
		/// without consulting stringData.
		/// </summary>
		internal static string[] stringCache;
		#region String Interning Methods
		/// <summary>
		/// Decodes one entry and records it: index picks the cache slot, while offset and length
		/// pick the byte range in stringData. Offset and length both count bytes, not characters.
		/// For example, LoadString(3, 76, 16) reads bytes 76 through 91 and stores the text in
		/// stringCache[3]. The accessors call it only after finding their slot null, so with a
		/// single thread each slot is decoded once.
		/// </summary>
		static string LoadString (int index, int offset, int length)
		{
			// Encoding.UTF8 replaces malformed byte sequences with U+FFFD instead of throwing, so
			// an offset that lands inside a multi-byte character yields replacement characters
			// rather than an error. A range that runs past the end of the array, or a null
			// stringData, does throw. The result has as many characters as length only when every
			// byte in the range is below 0x80; multi-byte sequences produce fewer characters than
			// bytes.
			string value = System.Text.Encoding.UTF8.GetString (stringData, offset, length);
			// The store happens before the return so the caller's next call finds a non-null slot
			// and skips decoding. No lock guards it. Two threads that both see a null slot each
			// decode and each get an equal string, and the later write is the reference that later
			// callers receive.
			stringCache [index] = value;
			// Returns the reference just stored, so the first caller and later callers see the
			// same object unless a concurrent decode has replaced the slot in between.
			return value;
		}
		#endregion
		
		#region Public String Accessors
		/// <summary>
		/// Each accessor has the same shape: the ?? operator returns the slot when it is non-null
		/// and otherwise falls through to LoadString with the accessor's own index. Here the first
		/// call finds stringCache[0] null and decodes bytes 0 through 13, and later calls return
		/// the stored string.
		/// </summary>
		public static string String0 () { return stringCache [0] ?? LoadString (0, 0, 14); }
		/// <summary>
		/// Offsets chain on from the previous entry: String0 covers 14 bytes from 0, so String1
		/// begins at 14 and ends at 27. Changing one entry's length means moving the offset of each
		/// entry after it by the same amount; otherwise neighbouring entries decode overlapping or
		/// skipped bytes.
		/// </summary>
		public static string String1 () { return stringCache [1] ?? LoadString (1, 14, 14); }
		/// <summary>
		/// A 48-byte entry covering bytes 28 through 75, so the next accessor starts at 28 + 48 =
		/// 76.
		/// </summary>
		public static string String2 () { return stringCache [2] ?? LoadString (2, 28, 48); }
		public static string String3 () { return stringCache [3] ?? LoadString (3, 76, 16); }
		public static string String4 () { return stringCache [4] ?? LoadString (4, 92, 14); }
		public static string String5 () { return stringCache [5] ?? LoadString (5, 106, 18); }
		public static string String6 () { return stringCache [6] ?? LoadString (6, 124, 17); }
		public static string String7 () { return stringCache [7] ?? LoadString (7, 141, 18); }
		public static string String8 () { return stringCache [8] ?? LoadString (8, 159, 19); }
		public static string String9 () { return stringCache [9] ?? LoadString (9, 178, 20); }
		/// <summary>
		/// Starts at 198, the sum of String9's offset 178 and length 20, and takes 22 bytes, ending
		/// at byte 219.
		/// </summary>
		public static string String10 () { return stringCache [10] ?? LoadString (10, 198, 22); }
		public static string String11 () { return stringCache [11] ?? LoadString (11, 220, 23); }
		public static string String12 () { return stringCache [12] ?? LoadString (12, 243, 19); }
		public static string String13 () { return stringCache [13] ?? LoadString (13, 262, 20); }
		/// <summary>
		/// A length of 0 makes GetString return an empty string, not null, so the ?? test treats
		/// the slot as filled after the first call and LoadString runs only once. Because no bytes
		/// are consumed, String15 starts at the same offset, 282.
		/// </summary>
		public static string String14 () { return stringCache [14] ?? LoadString (14, 282, 0); }
		/// <summary>
		/// A single byte at 282, so the following entry starts at 283. A one-byte slice decodes to
		/// one character: the ASCII character when the byte is below 0x80, otherwise U+FFFD,
		/// because a lone byte of 0x80 or above is never a complete UTF-8 sequence.
		/// </summary>
		public static string String15 () { return stringCache [15] ?? LoadString (15, 282, 1); }
		public static string String16 () { return stringCache [16] ?? LoadString (16, 283, 13); }
		public static string String17 () { return stringCache [17] ?? LoadString (17, 296, 22); }
		public static string String18 () { return stringCache [18] ?? LoadString (18, 318, 12); }
		/// <summary>
		/// 61 bytes, from 330 through 390. The cache means this decode runs once rather than on
		/// every call, and String20 picks up at 391.
		/// </summary>
		public static string String19 () { return stringCache [19] ?? LoadString (19, 330, 61); }
		public static string String20 () { return stringCache [20] ?? LoadString (20, 391, 43); }
		public static string String21 () { return stringCache [21] ?? LoadString (21, 434, 44); }
		public static string String22 () { return stringCache [22] ?? LoadString (22, 478, 12); }
		public static string String23 () { return stringCache [23] ?? LoadString (23, 490, 41); }
		public static string String24 () { return stringCache [24] ?? LoadString (24, 531, 15); }
		public static string String25 () { return stringCache [25] ?? LoadString (25, 546, 20); }
		/// <summary>
		/// Two bytes, at 566 and 567. Depending on whether they form one two-byte UTF-8 sequence,
		/// they decode to one character or two.
		/// </summary>
		public static string String26 () { return stringCache [26] ?? LoadString (26, 566, 2); }
		public static string String27 () { return stringCache [27] ?? LoadString (27, 568, 7); }
		public static string String28 () { return stringCache [28] ?? LoadString (28, 575, 6); }
		public static string String29 () { return stringCache [29] ?? LoadString (29, 581, 38); }
		public static string String30 () { return stringCache [30] ?? LoadString (30, 619, 10); }
		public static string String31 () { return stringCache [31] ?? LoadString (31, 629, 7); }
		public static string String32 () { return stringCache [32] ?? LoadString (32, 636, 3); }
		public static string String33 () { return stringCache [33] ?? LoadString (33, 639, 15); }
		/// <summary>
		/// One byte at 654, then String35 begins at 655.
		/// </summary>
		public static string String34 () { return stringCache [34] ?? LoadString (34, 654, 1); }
		public static string String35 () { return stringCache [35] ?? LoadString (35, 655, 19); }
		public static string String36 () { return stringCache [36] ?? LoadString (36, 674, 7); }
		public static string String37 () { return stringCache [37] ?? LoadString (37, 681, 23); }
		public static string String38 () { return stringCache [38] ?? LoadString (38, 704, 30); }
		public static string String39 () { return stringCache [39] ?? LoadString (39, 734, 17); }
		public static string String40 () { return stringCache [40] ?? LoadString (40, 751, 23); }
		public static string String41 () { return stringCache [41] ?? LoadString (41, 774, 48); }
		public static string String42 () { return stringCache [42] ?? LoadString (42, 822, 22); }
		public static string String43 () { return stringCache [43] ?? LoadString (43, 844, 19); }
		public static string String44 () { return stringCache [44] ?? LoadString (44, 863, 56); }
		public static string String45 () { return stringCache [45] ?? LoadString (45, 919, 22); }
		public static string String46 () { return stringCache [46] ?? LoadString (46, 941, 19); }
		public static string String47 () { return stringCache [47] ?? LoadString (47, 960, 51); }
		/// <summary>
		/// Reads bytes 1011 through 1016, and String49 picks up at 1017.
		/// </summary>
		public static string String48 () { return stringCache [48] ?? LoadString (48, 1011, 6); }
		public static string String49 () { return stringCache [49] ?? LoadString (49, 1017, 4); }
		public static string String50 () { return stringCache [50] ?? LoadString (50, 1021, 21); }
		public static string String51 () { return stringCache [51] ?? LoadString (51, 1042, 32); }
		public static string String52 () { return stringCache [52] ?? LoadString (52, 1074, 26); }
		public static string String53 () { return stringCache [53] ?? LoadString (53, 1100, 22); }
		public static string String54 () { return stringCache [54] ?? LoadString (54, 1122, 21); }
		public static string String55 () { return stringCache [55] ?? LoadString (55, 1143, 12); }
		public static string String56 () { return stringCache [56] ?? LoadString (56, 1155, 30); }
		public static string String57 () { return stringCache [57] ?? LoadString (57, 1185, 17); }
		public static string String58 () { return stringCache [58] ?? LoadString (58, 1202, 42); }
		/// <summary>
		/// Two bytes at 1244 and 1245, followed by String60 at 1246.
		/// </summary>
		public static string String59 () { return stringCache [59] ?? LoadString (59, 1244, 2); }
		public static string String60 () { return stringCache [60] ?? LoadString (60, 1246, 8); }
		public static string String61 () { return stringCache [61] ?? LoadString (61, 1254, 15); }
		public static string String62 () { return stringCache [62] ?? LoadString (62, 1269, 17); }
		public static string String63 () { return stringCache [63] ?? LoadString (63, 1286, 37); }
		public static string String64 () { return stringCache [64] ?? LoadString (64, 1323, 29); }
		public static string String65 () { return stringCache [65] ?? LoadString (65, 1352, 10); }
		public static string String66 () { return stringCache [66] ?? LoadString (66, 1362, 19); }
		public static string String67 () { return stringCache [67] ?? LoadString (67, 1381, 9); }
		public static string String68 () { return stringCache [68] ?? LoadString (68, 1390, 25); }
		public static string String69 () { return stringCache [69] ?? LoadString (69, 1415, 20); }
		public static string String70 () { return stringCache [70] ?? LoadString (70, 1435, 27); }
		public static string String71 () { return stringCache [71] ?? LoadString (71, 1462, 57); }
		public static string String72 () { return stringCache [72] ?? LoadString (72, 1519, 23); }
		public static string String73 () { return stringCache [73] ?? LoadString (73, 1542, 20); }
		/// <summary>
		/// A 76-byte entry covering 1562 through 1637. A larger slice takes the same path through
		/// LoadString; only the amount of decoding done by GetString grows, and String75 starts at
		/// 1638.
		/// </summary>
		public static string String74 () { return stringCache [74] ?? LoadString (74, 1562, 76); }
		public static string String75 () { return stringCache [75] ?? LoadString (75, 1638, 38); }
		public static string String76 () { return stringCache [76] ?? LoadString (76, 1676, 38); }
		/// <summary>
		/// Short entries sit back to back here: String77 takes 1714 to 1715, String78 takes 1716 to
		/// 1720 and String79 takes 1721 to 1722, each start being the previous offset plus its
		/// length.
		/// </summary>
		public static string String77 () { return stringCache [77] ?? LoadString (77, 1714, 2); }
		public static string String78 () { return stringCache [78] ?? LoadString (78, 1716, 5); }
		public static string String79 () { return stringCache [79] ?? LoadString (79, 1721, 2); }
		public static string String80 () { return stringCache [80] ?? LoadString (80, 1723, 7); }
		public static string String81 () { return stringCache [81] ?? LoadString (81, 1730, 4); }
		public static string String82 () { return stringCache [82] ?? LoadString (82, 1734, 14); }
		public static string String83 () { return stringCache [83] ?? LoadString (83, 1748, 17); }
		public static string String84 () { return stringCache [84] ?? LoadString (84, 1765, 8); }
		public static string String85 () { return stringCache [85] ?? LoadString (85, 1773, 7); }
		public static string String86 () { return stringCache [86] ?? LoadString (86, 1780, 6); }
		public static string String87 () { return stringCache [87] ?? LoadString (87, 1786, 20); }
		public static string String88 () { return stringCache [88] ?? LoadString (88, 1806, 17); }
		public static string String89 () { return stringCache [89] ?? LoadString (89, 1823, 31); }
		public static string String90 () { return stringCache [90] ?? LoadString (90, 1854, 29); }
		public static string String91 () { return stringCache [91] ?? LoadString (91, 1883, 26); }
		public static string String92 () { return stringCache [92] ?? LoadString (92, 1909, 28); }
		public static string String93 () { return stringCache [93] ?? LoadString (93, 1937, 23); }
		public static string String94 () { return stringCache [94] ?? LoadString (94, 1960, 24); }
		public static string String95 () { return stringCache [95] ?? LoadString (95, 1984, 22); }
		public static string String96 () { return stringCache [96] ?? LoadString (96, 2006, 25); }
		public static string String97 () { return stringCache [97] ?? LoadString (97, 2031, 19); }
		public static string String98 () { return stringCache [98] ?? LoadString (98, 2050, 15); }
		public static string String99 () { return stringCache [99] ?? LoadString (99, 2065, 18); }
		/// <summary>
		/// Index and offset are unrelated numbers: 100 is the cache slot, while 2083 is a byte
		/// position. Swapping them would index far past the 347-slot cache, and String101 begins at
		/// 2083 + 8 = 2091.
		/// </summary>
		public static string String100 () { return stringCache [100] ?? LoadString (100, 2083, 8); }
		public static string String101 () { return stringCache [101] ?? LoadString (101, 2091, 16); }
		public static string String102 () { return stringCache [102] ?? LoadString (102, 2107, 5); }
		public static string String103 () { return stringCache [103] ?? LoadString (103, 2112, 30); }
		public static string String104 () { return stringCache [104] ?? LoadString (104, 2142, 19); }
		public static string String105 () { return stringCache [105] ?? LoadString (105, 2161, 28); }
		public static string String106 () { return stringCache [106] ?? LoadString (106, 2189, 8); }
		public static string String107 () { return stringCache [107] ?? LoadString (107, 2197, 15); }
		public static string String108 () { return stringCache [108] ?? LoadString (108, 2212, 56); }
		public static string String109 () { return stringCache [109] ?? LoadString (109, 2268, 68); }
		public static string String110 () { return stringCache [110] ?? LoadString (110, 2336, 51); }
		/// <summary>
		/// 70 bytes, from 2387 through 2456, so String112 starts at 2457.
		/// </summary>
		public static string String111 () { return stringCache [111] ?? LoadString (111, 2387, 70); }
		public static string String112 () { return stringCache [112] ?? LoadString (112, 2457, 20); }
		public static string String113 () { return stringCache [113] ?? LoadString (113, 2477, 34); }
		public static string String114 () { return stringCache [114] ?? LoadString (114, 2511, 42); }
		public static string String115 () { return stringCache [115] ?? LoadString (115, 2553, 14); }
		public static string String116 () { return stringCache [116] ?? LoadString (116, 2567, 6); }
		public static string String117 () { return stringCache [117] ?? LoadString (117, 2573, 15); }
		public static string String118 () { return stringCache [118] ?? LoadString (118, 2588, 18); }
		public static string String119 () { return stringCache [119] ?? LoadString (119, 2606, 24); }
		public static string String120 () { return stringCache [120] ?? LoadString (120, 2630, 8); }
		public static string String121 () { return stringCache [121] ?? LoadString (121, 2638, 35); }
		public static string String122 () { return stringCache [122] ?? LoadString (122, 2673, 20); }
		public static string String123 () { return stringCache [123] ?? LoadString (123, 2693, 62); }
		public static string String124 () { return stringCache [124] ?? LoadString (124, 2755, 10); }
		/// <summary>
		/// Three bytes at 2765, followed by the two-byte String126 at 2768 and String127 at 2770.
		/// </summary>
		public static string String125 () { return stringCache [125] ?? LoadString (125, 2765, 3); }
		public static string String126 () { return stringCache [126] ?? LoadString (126, 2768, 2); }
		public static string String127 () { return stringCache [127] ?? LoadString (127, 2770, 31); }
		public static string String128 () { return stringCache [128] ?? LoadString (128, 2801, 25); }
		public static string String129 () { return stringCache [129] ?? LoadString (129, 2826, 4); }
		public static string String130 () { return stringCache [130] ?? LoadString (130, 2830, 19); }
		public static string String131 () { return stringCache [131] ?? LoadString (131, 2849, 10); }
		public static string String132 () { return stringCache [132] ?? LoadString (132, 2859, 48); }
		/// <summary>
		/// Two bytes at 2907 and 2908, so String134 starts at 2909.
		/// </summary>
		public static string String133 () { return stringCache [133] ?? LoadString (133, 2907, 2); }
		public static string String134 () { return stringCache [134] ?? LoadString (134, 2909, 24); }
		public static string String135 () { return stringCache [135] ?? LoadString (135, 2933, 8); }
		public static string String136 () { return stringCache [136] ?? LoadString (136, 2941, 7); }
		public static string String137 () { return stringCache [137] ?? LoadString (137, 2948, 34); }
		public static string String138 () { return stringCache [138] ?? LoadString (138, 2982, 22); }
		public static string String139 () { return stringCache [139] ?? LoadString (139, 3004, 29); }
		public static string String140 () { return stringCache [140] ?? LoadString (140, 3033, 37); }
		/// <summary>
		/// One byte at 3070, so String142 starts at 3071.
		/// </summary>
		public static string String141 () { return stringCache [141] ?? LoadString (141, 3070, 1); }
		public static string String142 () { return stringCache [142] ?? LoadString (142, 3071, 24); }
		public static string String143 () { return stringCache [143] ?? LoadString (143, 3095, 19); }
		public static string String144 () { return stringCache [144] ?? LoadString (144, 3114, 31); }
		public static string String145 () { return stringCache [145] ?? LoadString (145, 3145, 36); }
		public static string String146 () { return stringCache [146] ?? LoadString (146, 3181, 40); }
		/// <summary>
		/// 71 bytes, from 3221 through 3291, with String148 beginning at 3292.
		/// </summary>
		public static string String147 () { return stringCache [147] ?? LoadString (147, 3221, 71); }
		public static string String148 () { return stringCache [148] ?? LoadString (148, 3292, 32); }
		public static string String149 () { return stringCache [149] ?? LoadString (149, 3324, 23); }
		public static string String150 () { return stringCache [150] ?? LoadString (150, 3347, 6); }
		public static string String151 () { return stringCache [151] ?? LoadString (151, 3353, 35); }
		public static string String152 () { return stringCache [152] ?? LoadString (152, 3388, 32); }
		public static string String153 () { return stringCache [153] ?? LoadString (153, 3420, 31); }
		public static string String154 () { return stringCache [154] ?? LoadString (154, 3451, 57); }
		public static string String155 () { return stringCache [155] ?? LoadString (155, 3508, 47); }
		public static string String156 () { return stringCache [156] ?? LoadString (156, 3555, 29); }
		public static string String157 () { return stringCache [157] ?? LoadString (157, 3584, 54); }
		public static string String158 () { return stringCache [158] ?? LoadString (158, 3638, 63); }
		public static string String159 () { return stringCache [159] ?? LoadString (159, 3701, 6); }
		public static string String160 () { return stringCache [160] ?? LoadString (160, 3707, 33); }
		public static string String161 () { return stringCache [161] ?? LoadString (161, 3740, 50); }
		public static string String162 () { return stringCache [162] ?? LoadString (162, 3790, 32); }
		public static string String163 () { return stringCache [163] ?? LoadString (163, 3822, 41); }
		public static string String164 () { return stringCache [164] ?? LoadString (164, 3863, 15); }
		public static string String165 () { return stringCache [165] ?? LoadString (165, 3878, 16); }
		public static string String166 () { return stringCache [166] ?? LoadString (166, 3894, 4); }
		public static string String167 () { return stringCache [167] ?? LoadString (167, 3898, 11); }
		public static string String168 () { return stringCache [168] ?? LoadString (168, 3909, 17); }
		public static string String169 () { return stringCache [169] ?? LoadString (169, 3926, 9); }
		public static string String170 () { return stringCache [170] ?? LoadString (170, 3935, 53); }
		public static string String171 () { return stringCache [171] ?? LoadString (171, 3988, 15); }
		public static string String172 () { return stringCache [172] ?? LoadString (172, 4003, 40); }
		public static string String173 () { return stringCache [173] ?? LoadString (173, 4043, 37); }
		public static string String174 () { return stringCache [174] ?? LoadString (174, 4080, 32); }
		public static string String175 () { return stringCache [175] ?? LoadString (175, 4112, 31); }
		public static string String176 () { return stringCache [176] ?? LoadString (176, 4143, 32); }
		public static string String177 () { return stringCache [177] ?? LoadString (177, 4175, 49); }
		public static string String178 () { return stringCache [178] ?? LoadString (178, 4224, 34); }
		public static string String179 () { return stringCache [179] ?? LoadString (179, 4258, 47); }
		/// <summary>
		/// 48 bytes, from 4305 through 4352, so the four-byte String181 begins at 4353.
		/// </summary>
		public static string String180 () { return stringCache [180] ?? LoadString (180, 4305, 48); }
		public static string String181 () { return stringCache [181] ?? LoadString (181, 4353, 4); }
		public static string String182 () { return stringCache [182] ?? LoadString (182, 4357, 5); }
		public static string String183 () { return stringCache [183] ?? LoadString (183, 4362, 39); }
		public static string String184 () { return stringCache [184] ?? LoadString (184, 4401, 31); }
		/// <summary>
		/// One byte at 4432, so String186 starts at 4433.
		/// </summary>
		public static string String185 () { return stringCache [185] ?? LoadString (185, 4432, 1); }
		public static string String186 () { return stringCache [186] ?? LoadString (186, 4433, 21); }
		public static string String187 () { return stringCache [187] ?? LoadString (187, 4454, 38); }
		public static string String188 () { return stringCache [188] ?? LoadString (188, 4492, 11); }
		public static string String189 () { return stringCache [189] ?? LoadString (189, 4503, 16); }
		public static string String190 () { return stringCache [190] ?? LoadString (190, 4519, 21); }
		public static string String191 () { return stringCache [191] ?? LoadString (191, 4540, 26); }
		public static string String192 () { return stringCache [192] ?? LoadString (192, 4566, 26); }
		public static string String193 () { return stringCache [193] ?? LoadString (193, 4592, 32); }
		public static string String194 () { return stringCache [194] ?? LoadString (194, 4624, 55); }
		public static string String195 () { return stringCache [195] ?? LoadString (195, 4679, 8); }
		public static string String196 () { return stringCache [196] ?? LoadString (196, 4687, 36); }
		public static string String197 () { return stringCache [197] ?? LoadString (197, 4723, 5); }
		public static string String198 () { return stringCache [198] ?? LoadString (198, 4728, 32); }
		/// <summary>
		/// 13 bytes, from 4760 through 4772, so String200 starts at 4773.
		/// </summary>
		public static string String199 () { return stringCache [199] ?? LoadString (199, 4760, 13); }
		public static string String200 () { return stringCache [200] ?? LoadString (200, 4773, 9); }
		public static string String201 () { return stringCache [201] ?? LoadString (201, 4782, 2); }
		public static string String202 () { return stringCache [202] ?? LoadString (202, 4784, 15); }
		public static string String203 () { return stringCache [203] ?? LoadString (203, 4799, 7); }
		public static string String204 () { return stringCache [204] ?? LoadString (204, 4806, 16); }
		public static string String205 () { return stringCache [205] ?? LoadString (205, 4822, 3); }
		public static string String206 () { return stringCache [206] ?? LoadString (206, 4825, 10); }
		public static string String207 () { return stringCache [207] ?? LoadString (207, 4835, 14); }
		public static string String208 () { return stringCache [208] ?? LoadString (208, 4849, 1); }
		public static string String209 () { return stringCache [209] ?? LoadString (209, 4850, 12); }
		public static string String210 () { return stringCache [210] ?? LoadString (210, 4862, 21); }
		public static string String211 () { return stringCache [211] ?? LoadString (211, 4883, 19); }
		public static string String212 () { return stringCache [212] ?? LoadString (212, 4902, 8); }
		public static string String213 () { return stringCache [213] ?? LoadString (213, 4910, 16); }
		/// <summary>
		/// Three one-byte entries in a row, at 4926, 4927 and 4928. Each is cached in its own slot
		/// (214, 215, 216) even if their bytes match, because the cache is keyed by index, not by
		/// content, and nothing here calls String.Intern.
		/// </summary>
		public static string String214 () { return stringCache [214] ?? LoadString (214, 4926, 1); }
		public static string String215 () { return stringCache [215] ?? LoadString (215, 4927, 1); }
		public static string String216 () { return stringCache [216] ?? LoadString (216, 4928, 1); }
		public static string String217 () { return stringCache [217] ?? LoadString (217, 4929, 11); }
		public static string String218 () { return stringCache [218] ?? LoadString (218, 4940, 29); }
		public static string String219 () { return stringCache [219] ?? LoadString (219, 4969, 25); }
		public static string String220 () { return stringCache [220] ?? LoadString (220, 4994, 15); }
		public static string String221 () { return stringCache [221] ?? LoadString (221, 5009, 11); }
		public static string String222 () { return stringCache [222] ?? LoadString (222, 5020, 23); }
		public static string String223 () { return stringCache [223] ?? LoadString (223, 5043, 7); }
		public static string String224 () { return stringCache [224] ?? LoadString (224, 5050, 6); }
		public static string String225 () { return stringCache [225] ?? LoadString (225, 5056, 40); }
		public static string String226 () { return stringCache [226] ?? LoadString (226, 5096, 30); }
		public static string String227 () { return stringCache [227] ?? LoadString (227, 5126, 15); }
		public static string String228 () { return stringCache [228] ?? LoadString (228, 5141, 39); }
		public static string String229 () { return stringCache [229] ?? LoadString (229, 5180, 29); }
		public static string String230 () { return stringCache [230] ?? LoadString (230, 5209, 18); }
		public static string String231 () { return stringCache [231] ?? LoadString (231, 5227, 28); }
		public static string String232 () { return stringCache [232] ?? LoadString (232, 5255, 17); }
		public static string String233 () { return stringCache [233] ?? LoadString (233, 5272, 48); }
		public static string String234 () { return stringCache [234] ?? LoadString (234, 5320, 25); }
		public static string String235 () { return stringCache [235] ?? LoadString (235, 5345, 37); }
		public static string String236 () { return stringCache [236] ?? LoadString (236, 5382, 17); }
		public static string String237 () { return stringCache [237] ?? LoadString (237, 5399, 29); }
		public static string String238 () { return stringCache [238] ?? LoadString (238, 5428, 11); }
		public static string String239 () { return stringCache [239] ?? LoadString (239, 5439, 12); }
		/// <summary>
		/// One byte at 5451, so String241 starts at 5452.
		/// </summary>
		public static string String240 () { return stringCache [240] ?? LoadString (240, 5451, 1); }
		public static string String241 () { return stringCache [241] ?? LoadString (241, 5452, 4); }
		public static string String242 () { return stringCache [242] ?? LoadString (242, 5456, 27); }
		public static string String243 () { return stringCache [243] ?? LoadString (243, 5483, 10); }
		public static string String244 () { return stringCache [244] ?? LoadString (244, 5493, 8); }
		/// <summary>
		/// One byte at 5501, so String246 starts at 5502.
		/// </summary>
		public static string String245 () { return stringCache [245] ?? LoadString (245, 5501, 1); }
		public static string String246 () { return stringCache [246] ?? LoadString (246, 5502, 25); }
		public static string String247 () { return stringCache [247] ?? LoadString (247, 5527, 16); }
		public static string String248 () { return stringCache [248] ?? LoadString (248, 5543, 46); }
		public static string String249 () { return stringCache [249] ?? LoadString (249, 5589, 21); }
		public static string String250 () { return stringCache [250] ?? LoadString (250, 5610, 14); }
		public static string String251 () { return stringCache [251] ?? LoadString (251, 5624, 14); }
		public static string String252 () { return stringCache [252] ?? LoadString (252, 5638, 13); }
		public static string String253 () { return stringCache [253] ?? LoadString (253, 5651, 33); }
		public static string String254 () { return stringCache [254] ?? LoadString (254, 5684, 27); }
		public static string String255 () { return stringCache [255] ?? LoadString (255, 5711, 32); }
		public static string String256 () { return stringCache [256] ?? LoadString (256, 5743, 59); }
		public static string String257 () { return stringCache [257] ?? LoadString (257, 5802, 43); }
		public static string String258 () { return stringCache [258] ?? LoadString (258, 5845, 45); }
		public static string String259 () { return stringCache [259] ?? LoadString (259, 5890, 21); }
		public static string String260 () { return stringCache [260] ?? LoadString (260, 5911, 35); }
		public static string String261 () { return stringCache [261] ?? LoadString (261, 5946, 11); }
		public static string String262 () { return stringCache [262] ?? LoadString (262, 5957, 19); }
		public static string String263 () { return stringCache [263] ?? LoadString (263, 5976, 30); }
		public static string String264 () { return stringCache [264] ?? LoadString (264, 6006, 11); }
		public static string String265 () { return stringCache [265] ?? LoadString (265, 6017, 14); }
		public static string String266 () { return stringCache [266] ?? LoadString (266, 6031, 20); }
		public static string String267 () { return stringCache [267] ?? LoadString (267, 6051, 13); }
		public static string String268 () { return stringCache [268] ?? LoadString (268, 6064, 15); }
		public static string String269 () { return stringCache [269] ?? LoadString (269, 6079, 28); }
		public static string String270 () { return stringCache [270] ?? LoadString (270, 6107, 13); }
		public static string String271 () { return stringCache [271] ?? LoadString (271, 6120, 37); }
		public static string String272 () { return stringCache [272] ?? LoadString (272, 6157, 36); }
		/// <summary>
		/// Two bytes at 6193 and 6194, then the one-byte String274 at 6195 and String275 at 6196.
		/// </summary>
		public static string String273 () { return stringCache [273] ?? LoadString (273, 6193, 2); }
		public static string String274 () { return stringCache [274] ?? LoadString (274, 6195, 1); }
		public static string String275 () { return stringCache [275] ?? LoadString (275, 6196, 11); }
		public static string String276 () { return stringCache [276] ?? LoadString (276, 6207, 25); }
		public static string String277 () { return stringCache [277] ?? LoadString (277, 6232, 34); }
		public static string String278 () { return stringCache [278] ?? LoadString (278, 6266, 32); }
		public static string String279 () { return stringCache [279] ?? LoadString (279, 6298, 45); }
		public static string String280 () { return stringCache [280] ?? LoadString (280, 6343, 60); }
		public static string String281 () { return stringCache [281] ?? LoadString (281, 6403, 25); }
		public static string String282 () { return stringCache [282] ?? LoadString (282, 6428, 10); }
		public static string String283 () { return stringCache [283] ?? LoadString (283, 6438, 28); }
		public static string String284 () { return stringCache [284] ?? LoadString (284, 6466, 20); }
		public static string String285 () { return stringCache [285] ?? LoadString (285, 6486, 21); }
		public static string String286 () { return stringCache [286] ?? LoadString (286, 6507, 2); }
		public static string String287 () { return stringCache [287] ?? LoadString (287, 6509, 40); }
		public static string String288 () { return stringCache [288] ?? LoadString (288, 6549, 14); }
		public static string String289 () { return stringCache [289] ?? LoadString (289, 6563, 59); }
		public static string String290 () { return stringCache [290] ?? LoadString (290, 6622, 57); }
		public static string String291 () { return stringCache [291] ?? LoadString (291, 6679, 26); }
		public static string String292 () { return stringCache [292] ?? LoadString (292, 6705, 15); }
		/// <summary>
		/// 83 bytes, from 6720 through 6802, so String294 begins at 6720 + 83 = 6803.
		/// </summary>
		public static string String293 () { return stringCache [293] ?? LoadString (293, 6720, 83); }
		public static string String294 () { return stringCache [294] ?? LoadString (294, 6803, 42); }
		public static string String295 () { return stringCache [295] ?? LoadString (295, 6845, 33); }
		public static string String296 () { return stringCache [296] ?? LoadString (296, 6878, 27); }
		/// <summary>
		/// One byte at 6905, so String298 starts at 6906.
		/// </summary>
		public static string String297 () { return stringCache [297] ?? LoadString (297, 6905, 1); }
		public static string String298 () { return stringCache [298] ?? LoadString (298, 6906, 7); }
		public static string String299 () { return stringCache [299] ?? LoadString (299, 6913, 61); }
		public static string String300 () { return stringCache [300] ?? LoadString (300, 6974, 22); }
		public static string String301 () { return stringCache [301] ?? LoadString (301, 6996, 60); }
		public static string String302 () { return stringCache [302] ?? LoadString (302, 7056, 35); }
		public static string String303 () { return stringCache [303] ?? LoadString (303, 7091, 21); }
		public static string String304 () { return stringCache [304] ?? LoadString (304, 7112, 19); }
		public static string String305 () { return stringCache [305] ?? LoadString (305, 7131, 16); }
		public static string String306 () { return stringCache [306] ?? LoadString (306, 7147, 20); }
		public static string String307 () { return stringCache [307] ?? LoadString (307, 7167, 22); }
		public static string String308 () { return stringCache [308] ?? LoadString (308, 7189, 15); }
		public static string String309 () { return stringCache [309] ?? LoadString (309, 7204, 18); }
		public static string String310 () { return stringCache [310] ?? LoadString (310, 7222, 7); }
		public static string String311 () { return stringCache [311] ?? LoadString (311, 7229, 14); }
		public static string String312 () { return stringCache [312] ?? LoadString (312, 7243, 22); }
		public static string String313 () { return stringCache [313] ?? LoadString (313, 7265, 16); }
		public static string String314 () { return stringCache [314] ?? LoadString (314, 7281, 12); }
		public static string String315 () { return stringCache [315] ?? LoadString (315, 7293, 9); }
		public static string String316 () { return stringCache [316] ?? LoadString (316, 7302, 7); }
		/// <summary>
		/// Three bytes, from 7309 through 7311, so String318 starts at 7312.
		/// </summary>
		public static string String317 () { return stringCache [317] ?? LoadString (317, 7309, 3); }
		public static string String318 () { return stringCache [318] ?? LoadString (318, 7312, 6); }
		public static string String319 () { return stringCache [319] ?? LoadString (319, 7318, 4); }
		public static string String320 () { return stringCache [320] ?? LoadString (320, 7322, 8); }
		public static string String321 () { return stringCache [321] ?? LoadString (321, 7330, 7); }
		/// <summary>
		/// Three bytes, from 7337 through 7339, with String323 beginning at 7340.
		/// </summary>
		public static string String322 () { return stringCache [322] ?? LoadString (322, 7337, 3); }
		public static string String323 () { return stringCache [323] ?? LoadString (323, 7340, 14); }
		public static string String324 () { return stringCache [324] ?? LoadString (324, 7354, 10); }
		public static string String325 () { return stringCache [325] ?? LoadString (325, 7364, 18); }
		public static string String326 () { return stringCache [326] ?? LoadString (326, 7382, 20); }
		public static string String327 () { return stringCache [327] ?? LoadString (327, 7402, 6); }
		public static string String328 () { return stringCache [328] ?? LoadString (328, 7408, 10); }
		public static string String329 () { return stringCache [329] ?? LoadString (329, 7418, 14); }
		public static string String330 () { return stringCache [330] ?? LoadString (330, 7432, 14); }
		public static string String331 () { return stringCache [331] ?? LoadString (331, 7446, 13); }
		public static string String332 () { return stringCache [332] ?? LoadString (332, 7459, 17); }
		public static string String333 () { return stringCache [333] ?? LoadString (333, 7476, 12); }
		public static string String334 () { return stringCache [334] ?? LoadString (334, 7488, 7); }
		public static string String335 () { return stringCache [335] ?? LoadString (335, 7495, 14); }
		public static string String336 () { return stringCache [336] ?? LoadString (336, 7509, 12); }
		public static string String337 () { return stringCache [337] ?? LoadString (337, 7521, 8); }
		public static string String338 () { return stringCache [338] ?? LoadString (338, 7529, 18); }
		public static string String339 () { return stringCache [339] ?? LoadString (339, 7547, 24); }
		public static string String340 () { return stringCache [340] ?? LoadString (340, 7571, 19); }
		public static string String341 () { return stringCache [341] ?? LoadString (341, 7590, 22); }
		public static string String342 () { return stringCache [342] ?? LoadString (342, 7612, 30); }
		public static string String343 () { return stringCache [343] ?? LoadString (343, 7642, 39); }
		/// <summary>
		/// 26 bytes, from 7681 through 7706, so String345 starts at 7707.
		/// </summary>
		public static string String344 () { return stringCache [344] ?? LoadString (344, 7681, 26); }
		public static string String345 () { return stringCache [345] ?? LoadString (345, 7707, 17); }
		/// <summary>
		/// The final entry is 8 bytes, from 7724 through 7731. It ends at the 7732-byte minimum
		/// size of stringData and uses slot 346, the highest cache index read here.
		/// </summary>
		public static string String346 () { return stringCache [346] ?? LoadString (346, 7724, 8); }

		#endregion
		
	}
}

/*
 * Builds, in the static constructor of the partial class font, five lookup tables for text
 * rendering. The first three map tag text to glyph codes: symbols and accented letters, visible
 * button and mark glyphs, and invisible control tags such as sound, colour, waits and grammar
 * conditions. OujiConvTbl_ouji then pairs some of those codes with numbers, and ProportionalTbl
 * keys three signed width adjustments by number. For example, "<'e>" gives CONTROL.e_ACCENT_AIGUE,
 * OujiConvTbl_ouji pairs that code with 233, and the ProportionalTbl row keyed 233 holds 0, 1, 1.
 * Each of the first three tables is filled in a local array, ends with a string.Empty entry, and
 * only then is assigned to its static field. Some slots are addressed through FONT_HABA,
 * DST_FONT_W, FONTTEX_YOKO_NUM, CFONT_STR_NUM and LINE_NO_END, so the layouts depend on those
 * constants.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Xml.Linq;

    public static partial class font
    {
        /// <summary>
        /// Static constructor that fills the lookup tables for tag text, glyph codes and width
        /// adjustments. It runs once, before the first use of any static member of font. Every
        /// array ends with a closing entry that other code depends on, so add new rows before that
        /// entry and grow the array size to match.
        /// </summary>
        static font()
        {
            // Tag-to-glyph table for symbols and accented letters. The size of 108 is 107 tag rows
            // plus the closing entry at index 107. A new row needs both the size and every later
            // index raised by one, or the last assignment throws IndexOutOfRangeException.
            fontcodetbl[] font_code_tbl = new fontcodetbl[108];
            // Each row is built as a fresh struct value and then written to its
            // slot. The indices run 0, 1, 2 … in order, and no slot may be skipped or reused, or a
            // row would stay default or be overwritten.
            font_code_tbl[0] = new fontcodetbl
            {
                str = "<1>",
                code = CONTROL.MARK_1
            };
            // Some glyphs have more than one tag. "<plus>" and the later pairs such as
            // "<->"/"<lbhyphen>" and "<^!>"/"<INV_EXCLAMATION>" map different spellings to one
            // code. Removing one spelling breaks any text that uses it, even though the glyph
            // still exists.
            font_code_tbl[1] = new fontcodetbl
            {
                str = "<plus>",
                code = CONTROL.PLUS
            };
            // "<->" also appears in FconvCodeTbl_visible with the same HYPHEN_SP code. If the code
            // changes here, change it there too, or the same tag renders differently depending on
            // which table is consulted.
            font_code_tbl[2] = new fontcodetbl
            {
                str = "<->",
                code = CONTROL.HYPHEN_SP
            };
            // Alias of "<->". Both must keep the HYPHEN_SP code.
            font_code_tbl[3] = new fontcodetbl
            {
                str = "<lbhyphen>",
                code = CONTROL.HYPHEN_SP
            };
            // SLASH, like PLUS, HYPHEN_SP, COLON_SP and EQUAL, has no row in OujiConvTbl_ouji, so
            // these codes get no paired number there or a ProportionalTbl row through one. Only
            // the codes listed in that later table reach a number.
            font_code_tbl[4] = new fontcodetbl
            {
                str = "<slash>",
                code = CONTROL.SLASH
            };
            // "<:>" shares its first two characters with the umlaut tags such as "<:A>" and
            // "<:a>". Each key ends in '>' at a different place, so the three-character "<:>" and
            // the four-character umlaut keys stay distinct strings.
            font_code_tbl[5] = new fontcodetbl
            {
                str = "<:>",
                code = CONTROL.COLON_SP
            };
            // Tag spelled with square brackets rather than angle brackets, and it maps to a
            // different colon code (COLON_SP2) than "<:>". The bracket style is part of the key,
            // so "<:>" and "[:]" are not interchangeable.
            font_code_tbl[6] = new fontcodetbl
            {
                str = "[:]",
                code = CONTROL.COLON_SP2
            };
            // The equals glyph has only this spelled-out tag in this table. No symbol-style alias
            // exists for it the way "<->" pairs with "<lbhyphen>".
            font_code_tbl[7] = new fontcodetbl
            {
                str = "<equal>",
                code = CONTROL.EQUAL
            };
            // Upper- and lower-case ligature tags are separate rows with separate codes (OE vs
            // oe). Keys are distinct strings, so letter case in a tag matters.
            font_code_tbl[8] = new fontcodetbl
            {
                str = "<OE>",
                code = CONTROL.OE
            };
            // RAYA is paired with 151 in OujiConvTbl_ouji. ProportionalTbl has two rows keyed 151,
            // and both hold 5, 6, 6. The same code is also reached by "<--->" and "<raya>" further
            // down.
            font_code_tbl[9] = new fontcodetbl
            {
                str = "<RAYA>",
                code = CONTROL.RAYA
            };
            // Lower-case "<oe>" maps to CONTROL.oe. It sits apart from "<OE>" with "<RAYA>"
            // between them, so the table is not sorted and code that reads it cannot assume
            // alphabetical order.
            font_code_tbl[10] = new fontcodetbl
            {
                str = "<oe>",
                code = CONTROL.oe
            };
            // INV_EXCLAMATION is paired with 161 in OujiConvTbl_ouji, and the ProportionalTbl row
            // keyed 161 holds -4, -3, -3. Both "<INV_EXCLAMATION>" and "<^!>" therefore end up
            // with the same adjustments.
            font_code_tbl[11] = new fontcodetbl
            {
                str = "<INV_EXCLAMATION>",
                code = CONTROL.INV_EXCLAMATION
            };
            // Short alias of "<INV_EXCLAMATION>", sharing the code on the row above.
            font_code_tbl[12] = new fontcodetbl
            {
                str = "<^!>",
                code = CONTROL.INV_EXCLAMATION
            };
            // DBL_BRACE_L pairs with 171 in OujiConvTbl_ouji, whose ProportionalTbl row holds -1,
            // 0, 0. The named tag and the "<<<>" spelling below both reach these values.
            font_code_tbl[13] = new fontcodetbl
            {
                str = "<DBL_BRACE_L>",
                code = CONTROL.DBL_BRACE_L
            };
            // The tag text "<<<>" contains two extra '<' characters inside the brackets. Tag
            // boundaries cannot be found by splitting on '<'; the whole string is the key.
            font_code_tbl[14] = new fontcodetbl
            {
                str = "<<<>",
                code = CONTROL.DBL_BRACE_L
            };
            // DEGREE_MARK pairs with 176 in OujiConvTbl_ouji, and the ProportionalTbl row keyed
            // 176 holds -3, -2, -2.
            font_code_tbl[15] = new fontcodetbl
            {
                str = "<degree>",
                code = CONTROL.DEGREE_MARK
            };
            // Second spelling of DEGREE_MARK, next to "<degree>". Both rows must name the same
            // code, or the two spellings would lead to different numbers in OujiConvTbl_ouji.
            font_code_tbl[16] = new fontcodetbl
            {
                str = "<DEGREE_MARK>",
                code = CONTROL.DEGREE_MARK
            };
            // The index here is the named constant FONT_HABA, not a literal. The neighbouring rows
            // use 16 and 18, so the table stays gap-free only while FONT_HABA is 17. Changing that
            // constant moves this row onto another slot and leaves index 17 at its default value.
            font_code_tbl[FONT_HABA] = new fontcodetbl
            {
                str = "<PLUSMINUS_MARK>",
                code = CONTROL.PLUSMINUS_MARK
            };
            // STRAIGHT_SINGLE_QUOTE pairs with 180 (-4, -3, -3 in ProportionalTbl). The
            // PLUSMINUS_MARK row just before pairs with 177 (2, 3, 3).
            font_code_tbl[18] = new fontcodetbl
            {
                str = "<STRAIGHT_SINGLE_QUOTE>",
                code = CONTROL.STRAIGHT_SINGLE_QUOTE
            };
            // DBL_BRACE_R pairs with 187 in OujiConvTbl_ouji, whose ProportionalTbl row holds -1,
            // 0, 0. This matches the values for the left-hand brace at 171.
            font_code_tbl[19] = new fontcodetbl
            {
                str = "<DBL_BRACE_R>",
                code = CONTROL.DBL_BRACE_R
            };
            // "<>>>" holds extra '>' characters in its body. Like "<<<>", it is only recognised as
            // a whole literal key.
            font_code_tbl[20] = new fontcodetbl
            {
                str = "<>>>",
                code = CONTROL.DBL_BRACE_R
            };
            // INV_QUESTION pairs with 191 (-1, 0, 0). The inverted question mark is therefore set
            // differently from the inverted exclamation mark at 161 (-4, -3, -3).
            font_code_tbl[21] = new fontcodetbl
            {
                str = "<INV_QUESTION>",
                code = CONTROL.INV_QUESTION
            };
            // Indexed by DST_FONT_W between literals 21 and 24 (with FONTTEX_YOKO_NUM next). The
            // run stays contiguous only while DST_FONT_W is 22 and FONTTEX_YOKO_NUM is 23. If
            // either changes, two rows collide or one slot stays empty.
            font_code_tbl[DST_FONT_W] = new fontcodetbl
            {
                str = "<^?>",
                code = CONTROL.INV_QUESTION
            };
            // Indexed by FONTTEX_YOKO_NUM, which must stay 23 for this row to land between slots
            // 22 and 24.
            // Accented capitals start here in a fixed pattern of grave, acute, circumflex, umlaut
            // per vowel, then cedilla and tilde letters. Each code listed here also needs a row in
            // OujiConvTbl_ouji to be converted further. A new accented tag added here without that
            // second row has no counterpart there.
            font_code_tbl[FONTTEX_YOKO_NUM] = new fontcodetbl
            {
                str = "<`A>",
                code = CONTROL.A_ACCENT_GRAVE
            };
            // In these tags '`' marks grave, '\'' acute, '^' circumflex, ':' umlaut, ',' cedilla
            // and '~' tilde, placed before the letter. "<'A>" pairs with 193 in OujiConvTbl_ouji
            // (4, 5, 5 in ProportionalTbl).
            font_code_tbl[24] = new fontcodetbl
            {
                str = "<'A>",
                code = CONTROL.A_ACCENT_AIGUE
            };
            // "<^A>" pairs with 194, and the umlaut row after it pairs with 196, not 195. A row's
            // number in OujiConvTbl_ouji cannot be worked out by counting slots in this table.
            font_code_tbl[25] = new fontcodetbl
            {
                str = "<^A>",
                code = CONTROL.A_ACCENT_CIRCONFLEXE
            };
            // A_UMLAUT pairs with 196 (4, 5, 5). All four capital-A rows share the same width
            // adjustments.
            font_code_tbl[26] = new fontcodetbl
            {
                str = "<:A>",
                code = CONTROL.A_UMLAUT
            };
            // The comma prefix marks the cedilla. C_CEDILLE pairs with 199 in OujiConvTbl_ouji,
            // and the ProportionalTbl row keyed 199 holds 2, 3, 3.
            font_code_tbl[27] = new fontcodetbl
            {
                str = "<,C>",
                code = CONTROL.C_CEDILLE
            };
            // The capital-E rows pair with 200 to 203 in OujiConvTbl_ouji, one number per row in
            // the same grave, acute, circumflex, umlaut order. All four have adjustments 1, 2, 2.
            font_code_tbl[28] = new fontcodetbl
            {
                str = "<`E>",
                code = CONTROL.E_ACCENT_GRAVE
            };
            // "<'E>" pairs with 201, the second number of the 200–203 run.
            font_code_tbl[29] = new fontcodetbl
            {
                str = "<'E>",
                code = CONTROL.E_ACCENT_AIGUE
            };
            // "<^E>" pairs with 202.
            font_code_tbl[30] = new fontcodetbl
            {
                str = "<^E>",
                code = CONTROL.E_ACCENT_CIRCONFLEXE
            };
            // "<:E>" pairs with 203, the last of the capital-E run.
            font_code_tbl[31] = new fontcodetbl
            {
                str = "<:E>",
                code = CONTROL.E_UMLAUT
            };
            font_code_tbl[32] = new fontcodetbl
            {
                str = "<`I>",
                code = CONTROL.I_ACCENT_GRAVE
            };
            // "<'I>" pairs with 205 (-4, -3, -3).
            font_code_tbl[33] = new fontcodetbl
            {
                str = "<'I>",
                code = CONTROL.I_ACCENT_AIGUE
            };
            // "<^I>" pairs with 206 (-4, -3, -3).
            font_code_tbl[34] = new fontcodetbl
            {
                str = "<^I>",
                code = CONTROL.I_ACCENT_CIRCONFLEXE
            };
            // "<:I>" pairs with 207, closing the capital-I run.
            font_code_tbl[35] = new fontcodetbl
            {
                str = "<:I>",
                code = CONTROL.I_UMLAUT
            };
            // The tilde-N tag uses '~' as its accent marker. "<~O>" and "<~o>" are added at the
            // end of the table (rows 105 and 106), not next to this one.
            font_code_tbl[36] = new fontcodetbl
            {
                str = "<~N>",
                code = CONTROL.N_ENYA
            };
            // The capital-O rows pair with 210, 211, 212 and 214, all with adjustments 3, 4, 4.
            // The gap at 213 belongs to O_ENYA, whose tag "<~O>" is at row 105.
            font_code_tbl[37] = new fontcodetbl
            {
                str = "<`O>",
                code = CONTROL.O_ACCENT_GRAVE
            };
            // "<'O>" pairs with 211.
            font_code_tbl[38] = new fontcodetbl
            {
                str = "<'O>",
                code = CONTROL.O_ACCENT_AIGUE
            };
            // "<^O>" pairs with 212. In OujiConvTbl_ouji, O_ENYA (213) is listed straight after
            // it, before O_UMLAUT, even though the tags here are far apart.
            font_code_tbl[39] = new fontcodetbl
            {
                str = "<^O>",
                code = CONTROL.O_ACCENT_CIRCONFLEXE
            };
            // "<:O>" pairs with 214 and shares the 3, 4, 4 adjustments of the other capital-O
            // rows.
            font_code_tbl[40] = new fontcodetbl
            {
                str = "<:O>",
                code = CONTROL.O_UMLAUT
            };
            // The capital-U rows pair with 217 to 220, each with 2, 3, 3.
            font_code_tbl[41] = new fontcodetbl
            {
                str = "<`U>",
                code = CONTROL.U_ACCENT_GRAVE
            };
            // "<'U>" pairs with 218.
            font_code_tbl[42] = new fontcodetbl
            {
                str = "<'U>",
                code = CONTROL.U_ACCENT_AIGUE
            };
            // "<^U>" pairs with 219.
            font_code_tbl[43] = new fontcodetbl
            {
                str = "<^U>",
                code = CONTROL.U_ACCENT_CIRCONFLEXE
            };
            // "<:U>" pairs with 220, the last capital accented row.
            font_code_tbl[44] = new fontcodetbl
            {
                str = "<:U>",
                code = CONTROL.U_UMLAUT
            };
            // "<ss>" and "<SCHARFEN_S>" are two spellings for the same CONTROL.ss code.
            font_code_tbl[45] = new fontcodetbl
            {
                str = "<ss>",
                code = CONTROL.ss
            };
            // CONTROL.ss pairs with 223 in OujiConvTbl_ouji (2, 3, 3), so "<ss>" and
            // "<SCHARFEN_S>" both reach those adjustments.
            font_code_tbl[46] = new fontcodetbl
            {
                str = "<SCHARFEN_S>",
                code = CONTROL.ss
            };
            // The lower-case accented letters mirror the upper-case block above in the same order,
            // with lower-case letters in the tag and the code name.
            font_code_tbl[47] = new fontcodetbl
            {
                str = "<`a>",
                code = CONTROL.a_ACCENT_GRAVE
            };
            // For every lower-case accented letter shown, the paired number is the upper-case one
            // plus 32: "<'A>" gives 193 and "<'a>" gives 225. The OE/oe pair (140/156) does not
            // follow this rule. Row 225 holds 0, 1, 1.
            font_code_tbl[48] = new fontcodetbl
            {
                str = "<'a>",
                code = CONTROL.a_ACCENT_AIGUE
            };
            // "<^a>" pairs with 226, which is 194 plus 32.
            font_code_tbl[49] = new fontcodetbl
            {
                str = "<^a>",
                code = CONTROL.a_ACCENT_CIRCONFLEXE
            };
            // "<:a>" pairs with 228 (196 plus 32), whose adjustments are 0, 1, 1.
            font_code_tbl[50] = new fontcodetbl
            {
                str = "<:a>",
                code = CONTROL.a_UMLAUT
            };
            // "<,c>" pairs with 231. The ProportionalTbl row keyed 231 is built with new sbyte[3],
            // so all three of its adjustments are 0.
            font_code_tbl[51] = new fontcodetbl
            {
                str = "<,c>",
                code = CONTROL.c_CEDILLE
            };
            // The lower-case e rows pair with 232 to 235, each with adjustments 0, 1, 1.
            font_code_tbl[52] = new fontcodetbl
            {
                str = "<`e>",
                code = CONTROL.e_ACCENT_GRAVE
            };
            // "<'e>" pairs with 233.
            font_code_tbl[53] = new fontcodetbl
            {
                str = "<'e>",
                code = CONTROL.e_ACCENT_AIGUE
            };
            // "<^e>" pairs with 234.
            font_code_tbl[54] = new fontcodetbl
            {
                str = "<^e>",
                code = CONTROL.e_ACCENT_CIRCONFLEXE
            };
            // "<:e>" pairs with 235.
            font_code_tbl[55] = new fontcodetbl
            {
                str = "<:e>",
                code = CONTROL.e_UMLAUT
            };
            // The lower-case i rows pair with 236 to 239, each with -3, -2, -2. That is one step
            // less negative than the capital-I values of -4, -3, -3.
            font_code_tbl[56] = new fontcodetbl
            {
                str = "<`i>",
                code = CONTROL.i_ACCENT_GRAVE
            };
            // "<'i>" pairs with 237.
            font_code_tbl[57] = new fontcodetbl
            {
                str = "<'i>",
                code = CONTROL.i_ACCENT_AIGUE
            };
            // "<^i>" pairs with 238.
            font_code_tbl[58] = new fontcodetbl
            {
                str = "<^i>",
                code = CONTROL.i_ACCENT_CIRCONFLEXE
            };
            // "<:i>" pairs with 239.
            font_code_tbl[59] = new fontcodetbl
            {
                str = "<:i>",
                code = CONTROL.i_UMLAUT
            };
            // n_ENYA pairs with 241 (209 plus 32), whose adjustments are 1, 2, 2.
            font_code_tbl[60] = new fontcodetbl
            {
                str = "<~n>",
                code = CONTROL.n_ENYA
            };
            // The lower-case o rows pair with 242, 243, 244 and 246, each with 0, 1, 1. The number
            // 245 goes to o_ENYA from "<~o>" at row 106.
            font_code_tbl[61] = new fontcodetbl
            {
                str = "<`o>",
                code = CONTROL.o_ACCENT_GRAVE
            };
            // "<'o>" pairs with 243.
            font_code_tbl[62] = new fontcodetbl
            {
                str = "<'o>",
                code = CONTROL.o_ACCENT_AIGUE
            };
            // "<^o>" pairs with 244.
            font_code_tbl[63] = new fontcodetbl
            {
                str = "<^o>",
                code = CONTROL.o_ACCENT_CIRCONFLEXE
            };
            // "<:o>" pairs with 246.
            font_code_tbl[64] = new fontcodetbl
            {
                str = "<:o>",
                code = CONTROL.o_UMLAUT
            };
            // The lower-case u rows pair with 249 to 252, each with 1, 2, 2.
            font_code_tbl[65] = new fontcodetbl
            {
                str = "<`u>",
                code = CONTROL.u_ACCENT_GRAVE
            };
            // "<'u>" pairs with 250.
            font_code_tbl[66] = new fontcodetbl
            {
                str = "<'u>",
                code = CONTROL.u_ACCENT_AIGUE
            };
            // "<^u>" pairs with 251.
            font_code_tbl[67] = new fontcodetbl
            {
                str = "<^u>",
                code = CONTROL.u_ACCENT_CIRCONFLEXE
            };
            // "<:u>" pairs with 252, the highest number in OujiConvTbl_ouji.
            font_code_tbl[68] = new fontcodetbl
            {
                str = "<:u>",
                code = CONTROL.u_UMLAUT
            };
            // Quote marks "<11>", "<99G>", "<66>", "<9>", "<6>". "<1>", "<6>", "<9>", "<11>",
            // "<66>" and "<99>" also appear in FconvCodeTbl_visible with the same codes and must
            // be kept in step. "<99G>" appears only here.
            font_code_tbl[69] = new fontcodetbl
            {
                str = "<11>",
                code = CONTROL.MARK_11
            };
            // "<99G>" and "<99>" (row 104) map to different codes, MARK_99G and MARK_99.
            font_code_tbl[70] = new fontcodetbl
            {
                str = "<99G>",
                code = CONTROL.MARK_99G
            };
            // MARK_66 pairs with 147 in OujiConvTbl_ouji, one of the three numbers listed out of
            // order at that table's end. Its ProportionalTbl row holds -1, 0, 0.
            font_code_tbl[71] = new fontcodetbl
            {
                str = "<66>",
                code = CONTROL.MARK_66
            };
            // MARK_9 has no row in OujiConvTbl_ouji. Of the quote marks, only MARK_11 (34),
            // MARK_99 (132) and MARK_66 (147) are paired there.
            font_code_tbl[72] = new fontcodetbl
            {
                str = "<9>",
                code = CONTROL.MARK_9
            };
            // MARK_6, like MARK_1, MARK_9 and MARK_99G, has no number in OujiConvTbl_ouji. MARK_11
            // pairs with 34, whose ProportionalTbl row holds -3, -2, -2.
            font_code_tbl[73] = new fontcodetbl
            {
                str = "<6>",
                code = CONTROL.MARK_6
            };
            // Dash tags. "<-->" and "<emdash>" give EM_DASH, while "<--->" and "<raya>" give RAYA,
            // the same code as "<RAYA>" at row 9. Because every tag ends in '>', "<->", "<-->" and
            // "<--->" are not prefixes of each other.
            font_code_tbl[74] = new fontcodetbl
            {
                str = "<-->",
                code = CONTROL.EM_DASH
            };
            // Word spelling of EM_DASH. EM_DASH has no row in OujiConvTbl_ouji, unlike RAYA two
            // rows later.
            font_code_tbl[75] = new fontcodetbl
            {
                str = "<emdash>",
                code = CONTROL.EM_DASH
            };
            // Three hyphens give RAYA, not a longer EM_DASH. Through OujiConvTbl_ouji this reaches
            // 151 and the adjustments 5, 6, 6.
            font_code_tbl[76] = new fontcodetbl
            {
                str = "<--->",
                code = CONTROL.RAYA
            };
            // "<raya>" and "<RAYA>" give the same code, whereas "<oe>" and "<OE>" give different
            // ones. Letter case alone does not predict whether two tags are aliases.
            font_code_tbl[77] = new fontcodetbl
            {
                str = "<raya>",
                code = CONTROL.RAYA
            };
            // The arrow tags run from here to row 83, each with its own code. None of them has a
            // row in OujiConvTbl_ouji.
            font_code_tbl[78] = new fontcodetbl
            {
                str = "<l_arrow>",
                code = CONTROL.L_ARROW
            };
            // Right arrow. Arrow direction is carried only by the letter before "_arrow".
            font_code_tbl[79] = new fontcodetbl
            {
                str = "<r_arrow>",
                code = CONTROL.R_ARROW
            };
            // Up arrow.
            font_code_tbl[80] = new fontcodetbl
            {
                str = "<u_arrow>",
                code = CONTROL.U_ARROW
            };
            // Down arrow.
            font_code_tbl[81] = new fontcodetbl
            {
                str = "<d_arrow>",
                code = CONTROL.D_ARROW
            };
            // The code name starts with an underscore, _2WAY_ARROW, because a C# identifier cannot
            // begin with a digit. The tag text "<2way_arrow>" has no such limit.
            font_code_tbl[82] = new fontcodetbl
            {
                str = "<2way_arrow>",
                code = CONTROL._2WAY_ARROW
            };
            // Double arrow. The tag uses the abbreviation "doub".
            font_code_tbl[83] = new fontcodetbl
            {
                str = "<doub_arrow>",
                code = CONTROL.DOUB_ARROW
            };
            // "<star>" gives STAR. The visible table has "[star]" with GAIJI24, so the bracket
            // style decides which star glyph is produced.
            font_code_tbl[84] = new fontcodetbl
            {
                str = "<star>",
                code = CONTROL.STAR
            };
            // The tag spells "black" in full while the code name says BLK. The later shape tags
            // use "blk" in the tag itself, and only the exact text of each row matches.
            font_code_tbl[85] = new fontcodetbl
            {
                str = "<blackstar>",
                code = CONTROL.BLK_STAR
            };
            // Snow symbol, with no alias and no row in OujiConvTbl_ouji.
            font_code_tbl[86] = new fontcodetbl
            {
                str = "<snow>",
                code = CONTROL.SNOW
            };
            // "<swungdash>" and "<tilde>" share the TILDE code.
            font_code_tbl[87] = new fontcodetbl
            {
                str = "<swungdash>",
                code = CONTROL.TILDE
            };
            // "<tilde>" is a whole tag for the TILDE glyph. The '~' inside "<~N>", "<~n>", "<~O>"
            // and "<~o>" is part of those separate accented-letter keys.
            font_code_tbl[88] = new fontcodetbl
            {
                str = "<tilde>",
                code = CONTROL.TILDE
            };
            // "<music>"/"<.|>" and "<music2>"/"<.|.|>" are two pairs of aliases. "<music>" is not
            // a prefix of "<music2>" because of the closing '>'.
            font_code_tbl[89] = new fontcodetbl
            {
                str = "<music>",
                code = CONTROL.MUSIC
            };
            // Symbol-style alias for MUSIC. The '.' and '|' characters inside it are literal parts
            // of the key.
            font_code_tbl[90] = new fontcodetbl
            {
                str = "<.|>",
                code = CONTROL.MUSIC
            };
            font_code_tbl[91] = new fontcodetbl
            {
                str = "<music2>",
                code = CONTROL.MUSIC2
            };
            // Symbol-style alias for MUSIC2, made of the "<.|>" pattern twice. It is a different
            // key from "<.|>", not a repeat of it.
            font_code_tbl[92] = new fontcodetbl
            {
                str = "<.|.|>",
                code = CONTROL.MUSIC2
            };
            // The shape tags run in outline/filled pairs: circle, triangle, inverted triangle and
            // square. Each tag has its own code.
            font_code_tbl[93] = new fontcodetbl
            {
                str = "<circle>",
                code = CONTROL.CIRCLE
            };
            // Filled circle, with "blk" in the tag text.
            font_code_tbl[94] = new fontcodetbl
            {
                str = "<blkcircle>",
                code = CONTROL.BLK_CIRCLE
            };
            // Outline triangle.
            font_code_tbl[95] = new fontcodetbl
            {
                str = "<triangle>",
                code = CONTROL.TRIANGLE
            };
            // Filled triangle.
            font_code_tbl[96] = new fontcodetbl
            {
                str = "<blktriangle>",
                code = CONTROL.BLK_TRIANGLE
            };
            // Inverted outline triangle. The inverted tags put "inv" before "blk", as
            // "<invblktriangle>" shows.
            font_code_tbl[97] = new fontcodetbl
            {
                str = "<invtriangle>",
                code = CONTROL.INV_TRIANGLE
            };
            // Inverted filled triangle. This tag must be written "inv" then "blk", not the other
            // way round.
            font_code_tbl[98] = new fontcodetbl
            {
                str = "<invblktriangle>",
                code = CONTROL.INV_BLK_TRIANGLE
            };
            // Outline square.
            font_code_tbl[99] = new fontcodetbl
            {
                str = "<square>",
                code = CONTROL.SQUARE
            };
            // Filled square, the last of the shape pairs.
            font_code_tbl[100] = new fontcodetbl
            {
                str = "<blksquare>",
                code = CONTROL.BLK_SQUARE
            };
            // The key mixes lower and upper case, "maru_R", and must be matched exactly as
            // written.
            font_code_tbl[101] = new fontcodetbl
            {
                str = "<maru_R>",
                code = CONTROL.MARU_R
            };
            // Upper-case "<TM>" is the only spelling for this code here.
            font_code_tbl[102] = new fontcodetbl
            {
                str = "<TM>",
                code = CONTROL.TM
            };
            // "<endash>" differs from "<emdash>" by one letter and gives EN_DASH, a different code
            // from EM_DASH.
            font_code_tbl[103] = new fontcodetbl
            {
                str = "<endash>",
                code = CONTROL.EN_DASH
            };
            // "<99>" comes late in the table, away from the other quote marks. A lookup must
            // search the whole table, not stop after the quote block.
            font_code_tbl[104] = new fontcodetbl
            {
                str = "<99>",
                code = CONTROL.MARK_99
            };
            // "<~O>" and "<~o>" are the last real rows. Their codes, O_ENYA and o_ENYA, are listed
            // in OujiConvTbl_ouji between the circumflex and umlaut rows.
            font_code_tbl[105] = new fontcodetbl
            {
                str = "<~O>",
                code = CONTROL.O_ENYA
            };
            // O_ENYA pairs with 213 (3, 4, 4) and o_ENYA with 245 (0, 1, 1). Those ProportionalTbl
            // rows come near the end of that table, not among the other 210–246 rows.
            font_code_tbl[106] = new fontcodetbl
            {
                str = "<~o>",
                code = CONTROL.o_ENYA
            };
            // Closing entry at index 107. It has no tag text and leaves code at its default value.
            // It is counted in the array size of 108, so it must stay the last slot.
            font_code_tbl[107] = new fontcodetbl
            {
                str = string.Empty
            };
            // The table is published only once fully built. Until this assignment, FontCodeTbl
            // still holds whatever it held before the constructor ran.
            FontCodeTbl = font_code_tbl;

            // Table for tags that draw visible glyphs, such as button icons, gauge symbols and
            // spacing punctuation. The size of 47 is 46 tag rows plus the closing entry at 46.
            fconvcodetbl[] fconv_visible_tbl = new fconvcodetbl[47];
            // Button and symbol tags here use square brackets or parentheses, such as "[select]"
            // and "(O)". These are full literal keys, not angle-bracket tags.
            fconv_visible_tbl[0] = new fconvcodetbl
            {
                cp = "[select]",
                code = CONTROL.GAIJI01
            };
            // The entries from "[select]" through "(#)" take GAIJI01 to GAIJI10 in unbroken order,
            // so only in this first stretch does the code number equal the array index plus one.
            fconv_visible_tbl[1] = new fconvcodetbl
            {
                cp = "[start]",
                code = CONTROL.GAIJI02
            };
            // The shoulder-button tags are lower case, "[l1]", "[r1]", "[l2]" and "[r2]". Keys are
            // compared as written.
            fconv_visible_tbl[2] = new fconvcodetbl
            {
                cp = "[l1]",
                code = CONTROL.GAIJI03
            };
            // GAIJI04.
            fconv_visible_tbl[3] = new fconvcodetbl
            {
                cp = "[r1]",
                code = CONTROL.GAIJI04
            };
            // GAIJI05.
            fconv_visible_tbl[4] = new fconvcodetbl
            {
                cp = "[l2]",
                code = CONTROL.GAIJI05
            };
            // GAIJI06, the last of the four shoulder tags.
            fconv_visible_tbl[5] = new fconvcodetbl
            {
                cp = "[r2]",
                code = CONTROL.GAIJI06
            };
            // Parenthesised single characters such as "(O)" are complete keys. The parentheses are
            // part of the text that must appear.
            fconv_visible_tbl[6] = new fconvcodetbl
            {
                cp = "(O)",
                code = CONTROL.GAIJI07
            };
            // GAIJI08.
            fconv_visible_tbl[7] = new fconvcodetbl
            {
                cp = "(A)",
                code = CONTROL.GAIJI08
            };
            // GAIJI09.
            fconv_visible_tbl[8] = new fconvcodetbl
            {
                cp = "(X)",
                code = CONTROL.GAIJI09
            };
            // "(#)" closes the parenthesised group with GAIJI10. The next code used is GAIJI14.
            fconv_visible_tbl[9] = new fconvcodetbl
            {
                cp = "(#)",
                code = CONTROL.GAIJI10
            };
            // The GAIJI code numbers skip values: 10 is followed by 14, and 28 by 35, 37. The
            // index in this array and the number in the code name are unrelated, so neither can be
            // computed from the other.
            fconv_visible_tbl[10] = new fconvcodetbl
            {
                cp = "[!]",
                code = CONTROL.GAIJI14
            };
            // GAIJI15.
            fconv_visible_tbl[11] = new fconvcodetbl
            {
                cp = "[heart]",
                code = CONTROL.GAIJI15
            };
            fconv_visible_tbl[12] = new fconvcodetbl
            {
                cp = "[clef]",
                code = CONTROL.GAIJI16
            };
            fconv_visible_tbl[13] = new fconvcodetbl
            {
                cp = "[dame]",
                code = CONTROL.GAIJI17
            };
            fconv_visible_tbl[14] = new fconvcodetbl
            {
                cp = "[sita]",
                code = CONTROL.GAIJI18
            };
            // The colon inside "[Ex:]" is part of the key.
            fconv_visible_tbl[15] = new fconvcodetbl
            {
                cp = "[Ex:]",
                code = CONTROL.GAIJI19
            };
            // "[G]" and "<gold>" are two spellings for GAIJI20. "[C]" and "<coin>" later share
            // GAIJI26 in the same way.
            fconv_visible_tbl[16] = new fconvcodetbl
            {
                cp = "[G]",
                code = CONTROL.GAIJI20
            };
            // The visible table accepts angle-bracket keys too, such as "<gold>", so the bracket
            // style does not by itself tell which table holds a tag.
            fconv_visible_tbl[17] = new fconvcodetbl
            {
                cp = "<gold>",
                code = CONTROL.GAIJI20
            };
            // GAIJI21.
            fconv_visible_tbl[18] = new fconvcodetbl
            {
                cp = "[E]",
                code = CONTROL.GAIJI21
            };
            // GAIJI22.
            fconv_visible_tbl[19] = new fconvcodetbl
            {
                cp = "[km]",
                code = CONTROL.GAIJI22
            };
            // "[lv_]" with a trailing underscore (GAIJI23) and "[lv]" at slot 32 (GAIJI41) are
            // different keys with different codes.
            fconv_visible_tbl[20] = new fconvcodetbl
            {
                cp = "[lv_]",
                code = CONTROL.GAIJI23
            };
            // "[star]" gives GAIJI24, unlike "<star>" in FontCodeTbl, which gives STAR.
            fconv_visible_tbl[21] = new fconvcodetbl
            {
                cp = "[star]",
                code = CONTROL.GAIJI24
            };
            // DST_FONT_W and FONTTEX_YOKO_NUM index this array too, at slots 22 and 23 between
            // literals 21 and 24. Changing either constant moves both this table's rows and
            // FontCodeTbl's rows.
            fconv_visible_tbl[DST_FONT_W] = new fconvcodetbl
            {
                cp = "[button]",
                code = CONTROL.GAIJI25
            };
            fconv_visible_tbl[FONTTEX_YOKO_NUM] = new fconvcodetbl
            {
                cp = "[C]",
                code = CONTROL.GAIJI26
            };
            fconv_visible_tbl[24] = new fconvcodetbl
            {
                cp = "<coin>",
                code = CONTROL.GAIJI26
            };
            // Keys such as "[(!)]", "[||>>]" and "[|>]" hold bracket and bar characters inside the
            // key. They match only as whole literals.
            fconv_visible_tbl[25] = new fconvcodetbl
            {
                cp = "[(!)]",
                code = CONTROL.GAIJI27
            };
            // GAIJI28. The bars and angle brackets inside "[||>>]" are literal key characters.
            fconv_visible_tbl[26] = new fconvcodetbl
            {
                cp = "[||>>]",
                code = CONTROL.GAIJI28
            };
            // "[*]" gives GAIJI35.
            fconv_visible_tbl[27] = new fconvcodetbl
            {
                cp = "[*]",
                code = CONTROL.GAIJI35
            };
            // GAIJI37.
            fconv_visible_tbl[28] = new fconvcodetbl
            {
                cp = "[cross]",
                code = CONTROL.GAIJI37
            };
            // "[|>]" is a different key from "[||>>]" above, with its own code, GAIJI38.
            fconv_visible_tbl[29] = new fconvcodetbl
            {
                cp = "[|>]",
                code = CONTROL.GAIJI38
            };
            // GAIJI39.
            fconv_visible_tbl[30] = new fconvcodetbl
            {
                cp = "[hp]",
                code = CONTROL.GAIJI39
            };
            // GAIJI40.
            fconv_visible_tbl[31] = new fconvcodetbl
            {
                cp = "[mp]",
                code = CONTROL.GAIJI40
            };
            // "[lv]" gives GAIJI41. Compare "[lv_]" at slot 20.
            fconv_visible_tbl[32] = new fconvcodetbl
            {
                cp = "[lv]",
                code = CONTROL.GAIJI41
            };
            // Fixed-width space tag. It is the only SPACE_ entry in these tables.
            fconv_visible_tbl[33] = new fconvcodetbl
            {
                cp = "<space_13>",
                code = CONTROL.SPACE_13
            };
            // These quote-mark tags repeat FontCodeTbl's keys with the same codes, in a different
            // order. The two tables can each resolve the same tag, so keep the codes identical.
            fconv_visible_tbl[34] = new fconvcodetbl
            {
                cp = "<6>",
                code = CONTROL.MARK_6
            };
            // "<9>" gives MARK_9, the same as FontCodeTbl row 72.
            fconv_visible_tbl[35] = new fconvcodetbl
            {
                cp = "<9>",
                code = CONTROL.MARK_9
            };
            // "<1>" gives MARK_1, the same as FontCodeTbl row 0. These are the only two rows for
            // that code.
            fconv_visible_tbl[36] = new fconvcodetbl
            {
                cp = "<1>",
                code = CONTROL.MARK_1
            };
            // MARK_66, matching FontCodeTbl row 71 and reaching 147 through OujiConvTbl_ouji.
            fconv_visible_tbl[37] = new fconvcodetbl
            {
                cp = "<66>",
                code = CONTROL.MARK_66
            };
            // MARK_99, matching FontCodeTbl row 104 and reaching 132 through OujiConvTbl_ouji.
            fconv_visible_tbl[38] = new fconvcodetbl
            {
                cp = "<99>",
                code = CONTROL.MARK_99
            };
            // MARK_11, matching FontCodeTbl row 69 and reaching 34 through OujiConvTbl_ouji.
            fconv_visible_tbl[39] = new fconvcodetbl
            {
                cp = "<11>",
                code = CONTROL.MARK_11
            };
            // "<...>" and "<lbellipses>" share ELLIPSIS. "<->" and "<lbhyphen>" below share
            // HYPHEN_SP, as they do in FontCodeTbl.
            fconv_visible_tbl[40] = new fconvcodetbl
            {
                cp = "<...>",
                code = CONTROL.ELLIPSIS
            };
            // Word spelling of ELLIPSIS. ELLIPSIS appears only in this table, not in FontCodeTbl.
            fconv_visible_tbl[41] = new fconvcodetbl
            {
                cp = "<lbellipses>",
                code = CONTROL.ELLIPSIS
            };
            // Same key and code as FontCodeTbl row 2.
            fconv_visible_tbl[42] = new fconvcodetbl
            {
                cp = "<->",
                code = CONTROL.HYPHEN_SP
            };
            // Same key and code as FontCodeTbl row 3.
            fconv_visible_tbl[43] = new fconvcodetbl
            {
                cp = "<lbhyphen>",
                code = CONTROL.HYPHEN_SP
            };
            // "<!>" and "<?>" give EXCLAMATION_SP and QUESTION_SP, codes separate from the
            // inverted marks "<^!>" and "<^?>" in FontCodeTbl.
            fconv_visible_tbl[44] = new fconvcodetbl
            {
                cp = "<!>",
                code = CONTROL.EXCLAMATION_SP
            };
            // QUESTION_SP, the counterpart of EXCLAMATION_SP just above.
            fconv_visible_tbl[45] = new fconvcodetbl
            {
                cp = "<?>",
                code = CONTROL.QUESTION_SP
            };
            // Closing entry at index 46, with no tag text and a default code. It is counted in the
            // size of 47.
            fconv_visible_tbl[46] = new fconvcodetbl
            {
                cp = string.Empty
            };
            // Published only after every slot, including the closing entry, has been written.
            FconvCodeTbl_visible = fconv_visible_tbl;

            // Table for tags that draw nothing and instead change state: sound, colour, waits,
            // fractions, and the grammar conditions for names, gender, number and leading sounds.
            // The size of 229 is 228 tag rows plus the closing entry at 228.
            fconvcodetbl[] fconv_invisi_tbl = new fconvcodetbl[229];
            // Three sound-level tags, low, default and high, open the invisible table at slots 0
            // to 2, each with its own code.
            fconv_invisi_tbl[0] = new fconvcodetbl
            {
                cp = "<se_low>",
                code = CONTROL.SE_LOW
            };
            // Default sound level.
            fconv_invisi_tbl[1] = new fconvcodetbl
            {
                cp = "<se_def>",
                code = CONTROL.SE_DEF
            };
            // High sound level.
            fconv_invisi_tbl[2] = new fconvcodetbl
            {
                cp = "<se_high>",
                code = CONTROL.SE_HIGH
            };
            // CLOSE has a single spelling.
            fconv_invisi_tbl[3] = new fconvcodetbl
            {
                cp = "<close>",
                code = CONTROL.CLOSE
            };
            // Fraction markup comes as a set: "<fraction>", then "<border>", then "</fraction>",
            // each with its own code. "</fraction>" is the only closing-slash tag in these tables.
            fconv_invisi_tbl[4] = new fconvcodetbl
            {
                cp = "<fraction>",
                code = CONTROL.FRACTION_START
            };
            // FRACTION_BORDER belongs between "<fraction>" and "</fraction>".
            fconv_invisi_tbl[5] = new fconvcodetbl
            {
                cp = "<border>",
                code = CONTROL.FRACTION_BORDER
            };
            // FRACTION_END. The '/' makes this key distinct from "<fraction>".
            fconv_invisi_tbl[6] = new fconvcodetbl
            {
                cp = "</fraction>",
                code = CONTROL.FRACTION_END
            };
            // "<set_x=" has no closing '>', because a value follows it in the text. It is matched
            // as a prefix, unlike every other key. A new tag starting with "<set_x=" would be
            // taken for this one.
            fconv_invisi_tbl[7] = new fconvcodetbl
            {
                cp = "<set_x=",
                code = CONTROL.SET_X
            };
            // The first of three colour tags, each mapping to its own COLOR_ code.
            fconv_invisi_tbl[8] = new fconvcodetbl
            {
                cp = "<pinchi>",
                code = CONTROL.COLOR_PINCHI
            };
            // Second colour tag.
            fconv_invisi_tbl[9] = new fconvcodetbl
            {
                cp = "<hinshi>",
                code = CONTROL.COLOR_HINSHI
            };
            // Third colour tag, the last of the three COLOR_ codes here.
            fconv_invisi_tbl[10] = new fconvcodetbl
            {
                cp = "<dead>",
                code = CONTROL.COLOR_DEAD
            };
            // Three wait lengths, short, middle and long, each with its own code.
            fconv_invisi_tbl[11] = new fconvcodetbl
            {
                cp = "<wait_s>",
                code = CONTROL.WAIT_SHORT
            };
            // Middle wait.
            fconv_invisi_tbl[12] = new fconvcodetbl
            {
                cp = "<wait_m>",
                code = CONTROL.WAIT_MIDDLE
            };
            // Long wait.
            fconv_invisi_tbl[13] = new fconvcodetbl
            {
                cp = "<wait_l>",
                code = CONTROL.WAIT_LONG
            };
            // The key is written "<Cap>" with only its first letter in upper case.
            fconv_invisi_tbl[14] = new fconvcodetbl
            {
                cp = "<Cap>",
                code = CONTROL.CAP_TOP
            };
            // END. The key is exactly "<end>"; the condition-closing tags such as "<ENDIF_SING>"
            // are separate keys.
            fconv_invisi_tbl[15] = new fconvcodetbl
            {
                cp = "<end>",
                code = CONTROL.END
            };
            // The key contains a comma and a space, "<NUM_I_NAME_1, val_1>", so whitespace inside
            // tags is part of the key and must match exactly.
            fconv_invisi_tbl[16] = new fconvcodetbl
            {
                cp = "<NUM_I_NAME_1, val_1>",
                code = CONTROL.NUM_I_NAME_1_VAL_1
            };
            // FONT_HABA indexes this array as well. Slots 16 and 18 on either side mean it must be
            // 17 here too.
            fconv_invisi_tbl[FONT_HABA] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_1>",
                code = CONTROL.IF_VOWEL_CHARACTER_1
            };
            // Condition groups follow the pattern IF, ELSE, END_IF, ENDIF. The two end spellings,
            // "<END_IF_…>" and "<ENDIF_…>", both map to the same ENDIF code, so either closes the
            // block.
            fconv_invisi_tbl[18] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_1>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_1
            };
            // The tags write "character" in lower case while the code names write CHARACTER. Only
            // the tag text as written here is matched.
            fconv_invisi_tbl[19] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_1>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_1
            };
            // Second closing spelling for character 1. Slots 17 to 20 make the first four-slot
            // vowel group.
            fconv_invisi_tbl[20] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_1>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_1
            };
            // Vowel groups for character 1, 2, 3 and then I_NAME_1 and I_NAME_2 each take four
            // slots from 17, so group g (counting from 0) starts at 17 + 4g. For example,
            // character 2 (g = 1) starts at 21.
            fconv_invisi_tbl[21] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_2>",
                code = CONTROL.IF_VOWEL_CHARACTER_2
            };
            // DST_FONT_W and FONTTEX_YOKO_NUM take slots 22 and 23 in this array as well. That
            // makes three arrays that depend on those two values.
            fconv_invisi_tbl[DST_FONT_W] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_2>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_2
            };
            fconv_invisi_tbl[FONTTEX_YOKO_NUM] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_2>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_2
            };
            // Closes the character-2 group, slots 21 to 24.
            fconv_invisi_tbl[24] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_2>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_2
            };
            // Character-3 group at 17 + 4 × 2 = 25, running to 28.
            fconv_invisi_tbl[25] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_3>",
                code = CONTROL.IF_VOWEL_CHARACTER_3
            };
            fconv_invisi_tbl[26] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_3>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_3
            };
            fconv_invisi_tbl[27] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_3>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_3
            };
            fconv_invisi_tbl[28] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_3>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_3
            };
            // I_NAME_1 vowel group at 17 + 4 × 3 = 29, running to 32.
            fconv_invisi_tbl[29] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_1>",
                code = CONTROL.IF_VOWEL_I_NAME_1
            };
            fconv_invisi_tbl[30] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_1>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_1
            };
            fconv_invisi_tbl[31] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_1>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_1
            };
            fconv_invisi_tbl[32] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_1>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_1
            };
            // I_NAME_2 vowel group at 17 + 4 × 4 = 33, running to 36, the last before the gender
            // groups.
            fconv_invisi_tbl[33] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_2>",
                code = CONTROL.IF_VOWEL_I_NAME_2
            };
            fconv_invisi_tbl[34] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_2>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_2
            };
            fconv_invisi_tbl[35] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_2>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_2
            };
            fconv_invisi_tbl[36] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_2>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_2
            };
            // Gender groups list an IF row for each of M, F and N, then one ENDIF, with no ELSE. A
            // block picks one of three branches.
            fconv_invisi_tbl[37] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_M>",
                code = CONTROL.IF_I_NAME_1_M
            };
            // Feminine branch of the I_NAME_1 gender block.
            fconv_invisi_tbl[38] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_F>",
                code = CONTROL.IF_I_NAME_1_F
            };
            fconv_invisi_tbl[39] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_N>",
                code = CONTROL.IF_I_NAME_1_N
            };
            // With the second spelling after it, the I_NAME_1 gender block takes five slots, 37 to
            // 41. The later I_NAME gender blocks take four.
            fconv_invisi_tbl[40] = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_1>",
                code = CONTROL.ENDIF_I_NAME_1
            };
            // "<ENDIF_NAME_I_1>" has the words in a different order but maps to ENDIF_I_NAME_1,
            // the same as the row above. It is a second spelling, not a separate block.
            fconv_invisi_tbl[41] = new fconvcodetbl
            {
                cp = "<ENDIF_NAME_I_1>",
                code = CONTROL.ENDIF_I_NAME_1
            };
            // I_NAME_n gender blocks for n from 2 to 5 start at 42 + 4(n − 2), each with M, F, N
            // and ENDIF. For example, I_NAME_2 starts at 42.
            fconv_invisi_tbl[42] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_M>",
                code = CONTROL.IF_I_NAME_2_M
            };
            fconv_invisi_tbl[43] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_F>",
                code = CONTROL.IF_I_NAME_2_F
            };
            fconv_invisi_tbl[44] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_N>",
                code = CONTROL.IF_I_NAME_2_N
            };
            fconv_invisi_tbl[45] = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_2>",
                code = CONTROL.ENDIF_I_NAME_2
            };
            // I_NAME_3 gender block at 42 + 4 = 46.
            fconv_invisi_tbl[46] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_M>",
                code = CONTROL.IF_I_NAME_3_M
            };
            fconv_invisi_tbl[47] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_F>",
                code = CONTROL.IF_I_NAME_3_F
            };
            fconv_invisi_tbl[48] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_N>",
                code = CONTROL.IF_I_NAME_3_N
            };
            fconv_invisi_tbl[49] = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_3>",
                code = CONTROL.ENDIF_I_NAME_3
            };
            // I_NAME_4 gender block at 42 + 8 = 50.
            fconv_invisi_tbl[50] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_M>",
                code = CONTROL.IF_I_NAME_4_M
            };
            fconv_invisi_tbl[51] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_F>",
                code = CONTROL.IF_I_NAME_4_F
            };
            fconv_invisi_tbl[52] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_N>",
                code = CONTROL.IF_I_NAME_4_N
            };
            fconv_invisi_tbl[53] = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_4>",
                code = CONTROL.ENDIF_I_NAME_4
            };
            // I_NAME_5 gender block at 42 + 12 = 54, running to 57.
            fconv_invisi_tbl[54] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_M>",
                code = CONTROL.IF_I_NAME_5_M
            };
            fconv_invisi_tbl[55] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_F>",
                code = CONTROL.IF_I_NAME_5_F
            };
            fconv_invisi_tbl[56] = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_N>",
                code = CONTROL.IF_I_NAME_5_N
            };
            // Closes the last gender block. Only I_NAME_1 has a second closing spelling.
            fconv_invisi_tbl[57] = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_5>",
                code = CONTROL.ENDIF_I_NAME_5
            };
            // For the hero the ELSE and ENDIF tags use the short form "VOW" ("<ELSE_VOW_HERO>",
            // "<ENDIF_VOW_HERO>") while the IF tag says "VOWEL". Only these exact spellings are
            // recognised. The leader group below uses the long form throughout.
            fconv_invisi_tbl[58] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_HERO>",
                code = CONTROL.IF_VOWEL_HERO
            };
            // Hero ELSE tag, with the short "VOW" spelling.
            fconv_invisi_tbl[59] = new fconvcodetbl
            {
                cp = "<ELSE_VOW_HERO>",
                code = CONTROL.ELSE_VOW_HERO
            };
            // Hero ENDIF tag, with the short "VOW" spelling. The hero group has three slots, 58 to
            // 60, with no "END_IF" form.
            fconv_invisi_tbl[60] = new fconvcodetbl
            {
                cp = "<ENDIF_VOW_HERO>",
                code = CONTROL.ENDIF_VOW_HERO
            };
            // The leader vowel group keeps the four-slot layout with both closing spellings, slots
            // 61 to 64.
            fconv_invisi_tbl[61] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_LEADER>",
                code = CONTROL.IF_VOWEL_LEADER
            };
            fconv_invisi_tbl[62] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_LEADER>",
                code = CONTROL.ELSE_CONSONANT_LEADER
            };
            // The underscored "END_IF" spelling for the leader, paired with "ENDIF" on the next
            // row.
            fconv_invisi_tbl[63] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_LEADER>",
                code = CONTROL.ENDIF_VOWEL_LEADER
            };
            fconv_invisi_tbl[64] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_LEADER>",
                code = CONTROL.ENDIF_VOWEL_LEADER
            };
            // The vowel groups in this table cover I_NAME_1, 2, 4 and 5. The I_NAME_4 group takes
            // slots 65 to 68.
            fconv_invisi_tbl[65] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_4>",
                code = CONTROL.IF_VOWEL_I_NAME_4
            };
            fconv_invisi_tbl[66] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_4>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_4
            };
            fconv_invisi_tbl[67] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_4>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_4
            };
            fconv_invisi_tbl[68] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_4>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_4
            };
            // I_NAME_5 vowel group, slots 69 to 72, the last four-slot vowel group in the table.
            fconv_invisi_tbl[69] = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_5>",
                code = CONTROL.IF_VOWEL_I_NAME_5
            };
            fconv_invisi_tbl[70] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_5>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_5
            };
            fconv_invisi_tbl[71] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_5>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_5
            };
            fconv_invisi_tbl[72] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_5>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_5
            };
            // Number checks: "<IF_SING val_1>" has a space before the value name. Its ELSE and
            // ENDIF tags carry no value, so one "<ELSE_NOT_SING>"/"<ENDIF_SING>" pair serves every
            // "<IF_SING val_n>".
            fconv_invisi_tbl[73] = new fconvcodetbl
            {
                cp = "<IF_SING val_1>",
                code = CONTROL.IF_SING_VAL_1
            };
            // The number ELSE tag adds "NOT", unlike the vowel ELSE tags, which name the opposite
            // case (CONSONANT).
            fconv_invisi_tbl[74] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_SING>",
                code = CONTROL.ELSE_NOT_SING
            };
            // Single closing tag shared by every "<IF_SING val_n>".
            fconv_invisi_tbl[75] = new fconvcodetbl
            {
                cp = "<ENDIF_SING>",
                code = CONTROL.ENDIF_SING
            };
            // The SOLO group has three slots, 76 to 78, each with its own code, unlike the SING
            // group, whose ELSE and ENDIF are shared.
            fconv_invisi_tbl[76] = new fconvcodetbl
            {
                cp = "<IF_SOLO>",
                code = CONTROL.IF_SOLO
            };
            fconv_invisi_tbl[77] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_SOLO>",
                code = CONTROL.ELSE_NOT_SOLO
            };
            fconv_invisi_tbl[78] = new fconvcodetbl
            {
                cp = "<ENDIF_SOLO>",
                code = CONTROL.ENDIF_SOLO
            };
            // The plain MALE group names no subject. The character-numbered MALE groups that
            // follow keep the same IF, ELSE_NOT, ENDIF order.
            fconv_invisi_tbl[79] = new fconvcodetbl
            {
                cp = "<IF_MALE>",
                code = CONTROL.IF_MALE
            };
            fconv_invisi_tbl[80] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_MALE>",
                code = CONTROL.ELSE_NOT_MALE
            };
            fconv_invisi_tbl[81] = new fconvcodetbl
            {
                cp = "<ENDIF_MALE>",
                code = CONTROL.ENDIF_MALE
            };
            // Character-2 male group, slots 82 to 84, listed before character 1 at 86 to 88.
            fconv_invisi_tbl[82] = new fconvcodetbl
            {
                cp = "<IF_character_2_MALE>",
                code = CONTROL.IF_CHARACTER_2_MALE
            };
            fconv_invisi_tbl[83] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_2_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_2_MALE
            };
            fconv_invisi_tbl[84] = new fconvcodetbl
            {
                cp = "<ENDIF_character_2_MALE>",
                code = CONTROL.ENDIF_CHARACTER_2_MALE
            };
            // "<IF_SING val_2>" sits between the character-2 and character-1 gender groups rather
            // than beside val_1. Row order here does not group related tags.
            fconv_invisi_tbl[85] = new fconvcodetbl
            {
                cp = "<IF_SING val_2>",
                code = CONTROL.IF_SING_VAL_2
            };
            // Character-1 male group, slots 86 to 88, placed after "<IF_SING val_2>".
            fconv_invisi_tbl[86] = new fconvcodetbl
            {
                cp = "<IF_character_1_MALE>",
                code = CONTROL.IF_CHARACTER_1_MALE
            };
            fconv_invisi_tbl[87] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_1_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_1_MALE
            };
            fconv_invisi_tbl[88] = new fconvcodetbl
            {
                cp = "<ENDIF_character_1_MALE>",
                code = CONTROL.ENDIF_CHARACTER_1_MALE
            };
            // Vowel group with no subject, slots 89 to 92, with both "END_IF" and "ENDIF" closing
            // spellings.
            fconv_invisi_tbl[89] = new fconvcodetbl
            {
                cp = "<IF_VOWEL>",
                code = CONTROL.IF_VOWEL
            };
            fconv_invisi_tbl[90] = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT>",
                code = CONTROL.ELSE_CONSONANT
            };
            fconv_invisi_tbl[91] = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL>",
                code = CONTROL.ENDIF_VOWEL
            };
            fconv_invisi_tbl[92] = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL>",
                code = CONTROL.ENDIF_VOWEL
            };
            // Character-3 male group, slots 93 to 95.
            fconv_invisi_tbl[93] = new fconvcodetbl
            {
                cp = "<IF_character_3_MALE>",
                code = CONTROL.IF_CHARACTER_3_MALE
            };
            fconv_invisi_tbl[94] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_3_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_3_MALE
            };
            fconv_invisi_tbl[95] = new fconvcodetbl
            {
                cp = "<ENDIF_character_3_MALE>",
                code = CONTROL.ENDIF_CHARACTER_3_MALE
            };
            // "<IF_SING val_4>" to val_8 follow. No val_3 tag appears in this table.
            fconv_invisi_tbl[96] = new fconvcodetbl
            {
                cp = "<IF_SING val_4>",
                code = CONTROL.IF_SING_VAL_4
            };
            // val_5.
            fconv_invisi_tbl[97] = new fconvcodetbl
            {
                cp = "<IF_SING val_5>",
                code = CONTROL.IF_SING_VAL_5
            };
            fconv_invisi_tbl[98] = new fconvcodetbl
            {
                cp = "<IF_SING val_6>",
                code = CONTROL.IF_SING_VAL_6
            };
            fconv_invisi_tbl[99] = new fconvcodetbl
            {
                cp = "<IF_SING val_7>",
                code = CONTROL.IF_SING_VAL_7
            };
            // val_8, the last number tag. All of them close with the single "<ENDIF_SING>".
            fconv_invisi_tbl[100] = new fconvcodetbl
            {
                cp = "<IF_SING val_8>",
                code = CONTROL.IF_SING_VAL_8
            };
            // Three-slot group testing the final letter, slots 101 to 103.
            fconv_invisi_tbl[101] = new fconvcodetbl
            {
                cp = "<IF_LAST_LETTER_S>",
                code = CONTROL.IF_LAST_LETTER_S
            };
            fconv_invisi_tbl[102] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_LAST_LETTER_S>",
                code = CONTROL.ELSE_NOT_LAST_LETTER_S
            };
            fconv_invisi_tbl[103] = new fconvcodetbl
            {
                cp = "<ENDIF_LAST_LETTER_S>",
                code = CONTROL.ENDIF_LAST_LETTER_S
            };
            // Gender block for STR_1 with M, F and N branches and one ENDIF, slots 104 to 107. It
            // follows the layout of the I_NAME gender blocks.
            fconv_invisi_tbl[104] = new fconvcodetbl
            {
                cp = "<IF_STR_1_M>",
                code = CONTROL.IF_STR_1_M
            };
            fconv_invisi_tbl[105] = new fconvcodetbl
            {
                cp = "<IF_STR_1_F>",
                code = CONTROL.IF_STR_1_F
            };
            fconv_invisi_tbl[106] = new fconvcodetbl
            {
                cp = "<IF_STR_1_N>",
                code = CONTROL.IF_STR_1_N
            };
            // Closes the STR_1 block. The next slot starts the R_VOWEL blocks at 108.
            fconv_invisi_tbl[107] = new fconvcodetbl
            {
                cp = "<ENDIF_STR_1>",
                code = CONTROL.ENDIF_STR_1
            };
            // The R_VOWEL groups (IF, ELSE_NOT, ENDIF) repeat for HERO, LEADER, MOST_HEROIC,
            // NICKNAME, ITEM_1–5, VAL, VAL_1–5 and STRING_1–5. The same set then repeats with IN_.
            // Each group takes three consecutive slots.
            fconv_invisi_tbl[108] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_HERO>",
                code = CONTROL.IF_R_VOWEL_HERO
            };
            // ELSE branch for the hero R_VOWEL group.
            fconv_invisi_tbl[109] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_HERO>",
                code = CONTROL.ELSE_NOT_R_VOWEL_HERO
            };
            // Closes the hero group. Each subject uses exactly three slots, so the next subject
            // starts at 111.
            fconv_invisi_tbl[110] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_HERO>",
                code = CONTROL.ENDIF_R_VOWEL_HERO
            };
            // Leader group at 108 + 3 = 111.
            fconv_invisi_tbl[111] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_LEADER>",
                code = CONTROL.IF_R_VOWEL_LEADER
            };
            fconv_invisi_tbl[112] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_LEADER>",
                code = CONTROL.ELSE_NOT_R_VOWEL_LEADER
            };
            fconv_invisi_tbl[113] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_LEADER>",
                code = CONTROL.ENDIF_R_VOWEL_LEADER
            };
            // MOST_HEROIC group at 114.
            fconv_invisi_tbl[114] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.IF_R_VOWEL_MOST_HEROIC
            };
            fconv_invisi_tbl[115] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.ELSE_NOT_R_VOWEL_MOST_HEROIC
            };
            fconv_invisi_tbl[116] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.ENDIF_R_VOWEL_MOST_HEROIC
            };
            // NICKNAME group at 117.
            fconv_invisi_tbl[117] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_NICKNAME>",
                code = CONTROL.IF_R_VOWEL_NICKNAME
            };
            fconv_invisi_tbl[118] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_NICKNAME>",
                code = CONTROL.ELSE_NOT_R_VOWEL_NICKNAME
            };
            fconv_invisi_tbl[119] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_NICKNAME>",
                code = CONTROL.ENDIF_R_VOWEL_NICKNAME
            };
            // ITEM_k groups start at 120 + 3(k − 1). For example, ITEM_1 starts at 120.
            fconv_invisi_tbl[120] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_1>",
                code = CONTROL.IF_R_VOWEL_ITEM_1
            };
            fconv_invisi_tbl[121] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_1
            };
            fconv_invisi_tbl[122] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_1>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_1
            };
            fconv_invisi_tbl[123] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_2>",
                code = CONTROL.IF_R_VOWEL_ITEM_2
            };
            fconv_invisi_tbl[124] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_2
            };
            fconv_invisi_tbl[125] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_2>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_2
            };
            fconv_invisi_tbl[126] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_3>",
                code = CONTROL.IF_R_VOWEL_ITEM_3
            };
            fconv_invisi_tbl[127] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_3
            };
            // CFONT_STR_NUM indexes this slot between literals 127 and 129, so it must be 128 for
            // the table to have no gap or overwrite.
            fconv_invisi_tbl[CFONT_STR_NUM] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_3>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_3
            };
            // ITEM_4 starts at 120 + 3 × 3 = 129, straight after the CFONT_STR_NUM slot.
            fconv_invisi_tbl[129] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_4>",
                code = CONTROL.IF_R_VOWEL_ITEM_4
            };
            fconv_invisi_tbl[130] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_4
            };
            fconv_invisi_tbl[131] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_4>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_4
            };
            fconv_invisi_tbl[132] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_5>",
                code = CONTROL.IF_R_VOWEL_ITEM_5
            };
            fconv_invisi_tbl[133] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_5
            };
            fconv_invisi_tbl[134] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_5>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_5
            };
            // The VAL group without a number sits at 135, before VAL_1.
            fconv_invisi_tbl[135] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL>",
                code = CONTROL.IF_R_VOWEL_VAL
            };
            fconv_invisi_tbl[136] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL
            };
            fconv_invisi_tbl[137] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL>",
                code = CONTROL.ENDIF_R_VOWEL_VAL
            };
            // VAL_k groups start at 138 + 3(k − 1). For example, VAL_1 starts at 138 and VAL_5 at
            // 150.
            fconv_invisi_tbl[138] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_1>",
                code = CONTROL.IF_R_VOWEL_VAL_1
            };
            fconv_invisi_tbl[139] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_1
            };
            fconv_invisi_tbl[140] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_1>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_1
            };
            fconv_invisi_tbl[141] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_2>",
                code = CONTROL.IF_R_VOWEL_VAL_2
            };
            fconv_invisi_tbl[142] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_2
            };
            fconv_invisi_tbl[143] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_2>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_2
            };
            fconv_invisi_tbl[144] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_3>",
                code = CONTROL.IF_R_VOWEL_VAL_3
            };
            fconv_invisi_tbl[145] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_3
            };
            fconv_invisi_tbl[146] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_3>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_3
            };
            fconv_invisi_tbl[147] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_4>",
                code = CONTROL.IF_R_VOWEL_VAL_4
            };
            fconv_invisi_tbl[148] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_4
            };
            fconv_invisi_tbl[149] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_4>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_4
            };
            fconv_invisi_tbl[150] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_5>",
                code = CONTROL.IF_R_VOWEL_VAL_5
            };
            fconv_invisi_tbl[151] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_5
            };
            fconv_invisi_tbl[152] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_5>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_5
            };
            // STRING_k groups start at 153 + 3(k − 1). For example, STRING_1 starts at 153.
            fconv_invisi_tbl[153] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_1>",
                code = CONTROL.IF_R_VOWEL_STRING_1
            };
            fconv_invisi_tbl[154] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_1
            };
            fconv_invisi_tbl[155] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_1>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_1
            };
            fconv_invisi_tbl[156] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_2>",
                code = CONTROL.IF_R_VOWEL_STRING_2
            };
            fconv_invisi_tbl[157] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_2
            };
            fconv_invisi_tbl[158] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_2>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_2
            };
            fconv_invisi_tbl[159] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_3>",
                code = CONTROL.IF_R_VOWEL_STRING_3
            };
            fconv_invisi_tbl[160] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_3
            };
            fconv_invisi_tbl[161] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_3>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_3
            };
            fconv_invisi_tbl[162] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_4>",
                code = CONTROL.IF_R_VOWEL_STRING_4
            };
            fconv_invisi_tbl[163] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_4
            };
            fconv_invisi_tbl[164] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_4>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_4
            };
            // STRING_5 at 153 + 12 = 165, the last non-IN_ subject, ending at 167.
            fconv_invisi_tbl[165] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_5>",
                code = CONTROL.IF_R_VOWEL_STRING_5
            };
            fconv_invisi_tbl[166] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_5
            };
            fconv_invisi_tbl[167] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_5>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_5
            };
            // The IN_ variants start here, with the same three-slot pattern and the same subject
            // order as the R_VOWEL block above.
            fconv_invisi_tbl[168] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_HERO>",
                code = CONTROL.IF_R_VOWEL_IN_HERO
            };
            // Each IN_ slot is the matching R_VOWEL slot plus 60. For example, this ELSE is at 109
            // + 60 = 169.
            fconv_invisi_tbl[169] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_HERO>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_HERO
            };
            fconv_invisi_tbl[170] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_HERO>",
                code = CONTROL.ENDIF_R_VOWEL_IN_HERO
            };
            // IN_LEADER at 111 + 60 = 171.
            fconv_invisi_tbl[171] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_LEADER>",
                code = CONTROL.IF_R_VOWEL_IN_LEADER
            };
            fconv_invisi_tbl[172] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_LEADER>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_LEADER
            };
            fconv_invisi_tbl[173] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_LEADER>",
                code = CONTROL.ENDIF_R_VOWEL_IN_LEADER
            };
            // IN_MOST_HEROIC at 114 + 60 = 174. Its ELSE sits at the LINE_NO_END slot.
            fconv_invisi_tbl[174] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.IF_R_VOWEL_IN_MOST_HEROIC
            };
            // LINE_NO_END indexes this slot between literals 174 and 176, so it must be 175.
            fconv_invisi_tbl[LINE_NO_END] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_MOST_HEROIC
            };
            // Closes the IN_MOST_HEROIC group at 116 + 60 = 176.
            fconv_invisi_tbl[176] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.ENDIF_R_VOWEL_IN_MOST_HEROIC
            };
            // IN_NICKNAME at 117 + 60 = 177.
            fconv_invisi_tbl[177] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.IF_R_VOWEL_IN_NICKNAME
            };
            fconv_invisi_tbl[178] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_NICKNAME
            };
            fconv_invisi_tbl[179] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.ENDIF_R_VOWEL_IN_NICKNAME
            };
            // IN_ITEM_1 at 120 + 60 = 180.
            fconv_invisi_tbl[180] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_1
            };
            fconv_invisi_tbl[181] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_1
            };
            fconv_invisi_tbl[182] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_1
            };
            fconv_invisi_tbl[183] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_2
            };
            fconv_invisi_tbl[184] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_2
            };
            fconv_invisi_tbl[185] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_2
            };
            fconv_invisi_tbl[186] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_3
            };
            fconv_invisi_tbl[187] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_3
            };
            fconv_invisi_tbl[188] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_3
            };
            // IN_ITEM_4 at 129 + 60 = 189.
            fconv_invisi_tbl[189] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_4
            };
            fconv_invisi_tbl[190] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_4
            };
            fconv_invisi_tbl[191] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_4
            };
            fconv_invisi_tbl[192] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_5
            };
            fconv_invisi_tbl[193] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_5
            };
            fconv_invisi_tbl[194] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_5
            };
            // IN_VAL at 135 + 60 = 195.
            fconv_invisi_tbl[195] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL>",
                code = CONTROL.IF_R_VOWEL_IN_VAL
            };
            fconv_invisi_tbl[196] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL
            };
            fconv_invisi_tbl[197] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL
            };
            // IN_VAL_1 at 138 + 60 = 198.
            fconv_invisi_tbl[198] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_1>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_1
            };
            fconv_invisi_tbl[199] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_1
            };
            fconv_invisi_tbl[200] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_1
            };
            fconv_invisi_tbl[201] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_2>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_2
            };
            fconv_invisi_tbl[202] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_2
            };
            fconv_invisi_tbl[203] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_2
            };
            fconv_invisi_tbl[204] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_3>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_3
            };
            fconv_invisi_tbl[205] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_3
            };
            fconv_invisi_tbl[206] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_3
            };
            fconv_invisi_tbl[207] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_4>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_4
            };
            fconv_invisi_tbl[208] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_4
            };
            fconv_invisi_tbl[209] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_4
            };
            fconv_invisi_tbl[210] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_5>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_5
            };
            fconv_invisi_tbl[211] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_5
            };
            fconv_invisi_tbl[212] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_5
            };
            // IN_STRING_1 at 153 + 60 = 213.
            fconv_invisi_tbl[213] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_1>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_1
            };
            fconv_invisi_tbl[214] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_1
            };
            fconv_invisi_tbl[215] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_1
            };
            fconv_invisi_tbl[216] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_2>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_2
            };
            fconv_invisi_tbl[217] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_2
            };
            fconv_invisi_tbl[218] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_2
            };
            fconv_invisi_tbl[219] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_3>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_3
            };
            fconv_invisi_tbl[220] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_3
            };
            fconv_invisi_tbl[221] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_3
            };
            fconv_invisi_tbl[222] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_4>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_4
            };
            fconv_invisi_tbl[223] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_4
            };
            fconv_invisi_tbl[224] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_4
            };
            // IN_STRING_5 at 165 + 60 = 225.
            fconv_invisi_tbl[225] = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_5>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_5
            };
            fconv_invisi_tbl[226] = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_5
            };
            // Last tag row, at 167 + 60 = 227. The closing entry follows at 228.
            fconv_invisi_tbl[227] = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_5
            };
            // Closing entry at index 228, with no tag text and a default code. It is counted in
            // the size of 229.
            fconv_invisi_tbl[228] = new fconvcodetbl
            {
                cp = string.Empty
            };
            // Once this assignment publishes the invisible table, the constructor builds the last
            // two tables. OujiConvTbl_ouji and ProportionalTbl are written as array initialisers,
            // so their lengths come from the number of entries listed and no size or index has to
            // be kept in step by hand.
            FconvCodeTbl_invisi = fconv_invisi_tbl;
            // Pairs a glyph code from the tables above with a number. The last entry pairs
            // CONTROL.None with 0 and closes the list. The numbers rise with the row order until
            // the three quote marks at the end (34, 132, 147), so a reader that assumes sorted
            // numbers would misplace those three.
            OujiConvTbl_ouji = new oujiconvtbl[]
			{
				new oujiconvtbl(CONTROL.OE, 140),
				new oujiconvtbl(CONTROL.RAYA, 151),
				new oujiconvtbl(CONTROL.oe, 156),
				new oujiconvtbl(CONTROL.INV_EXCLAMATION, 161),
				new oujiconvtbl(CONTROL.DBL_BRACE_L, 171),
				new oujiconvtbl(CONTROL.DEGREE_MARK, 176),
				new oujiconvtbl(CONTROL.PLUSMINUS_MARK, 177),
				new oujiconvtbl(CONTROL.STRAIGHT_SINGLE_QUOTE, 180),
				new oujiconvtbl(CONTROL.DBL_BRACE_R, 187),
				new oujiconvtbl(CONTROL.INV_QUESTION, 191),
				new oujiconvtbl(CONTROL.A_ACCENT_GRAVE, 192),
				new oujiconvtbl(CONTROL.A_ACCENT_AIGUE, 193),
				new oujiconvtbl(CONTROL.A_ACCENT_CIRCONFLEXE, 194),
				new oujiconvtbl(CONTROL.A_UMLAUT, 196),
				new oujiconvtbl(CONTROL.C_CEDILLE, 199),
				new oujiconvtbl(CONTROL.E_ACCENT_GRAVE, 200),
				new oujiconvtbl(CONTROL.E_ACCENT_AIGUE, 201),
				new oujiconvtbl(CONTROL.E_ACCENT_CIRCONFLEXE, 202),
				new oujiconvtbl(CONTROL.E_UMLAUT, 203),
				new oujiconvtbl(CONTROL.I_ACCENT_GRAVE, 204),
				new oujiconvtbl(CONTROL.I_ACCENT_AIGUE, 205),
				new oujiconvtbl(CONTROL.I_ACCENT_CIRCONFLEXE, 206),
				new oujiconvtbl(CONTROL.I_UMLAUT, 207),
				new oujiconvtbl(CONTROL.N_ENYA, 209),
				new oujiconvtbl(CONTROL.O_ACCENT_GRAVE, 210),
				new oujiconvtbl(CONTROL.O_ACCENT_AIGUE, 211),
				new oujiconvtbl(CONTROL.O_ACCENT_CIRCONFLEXE, 212),
				new oujiconvtbl(CONTROL.O_ENYA, 213),
				new oujiconvtbl(CONTROL.O_UMLAUT, 214),
				new oujiconvtbl(CONTROL.U_ACCENT_GRAVE, 217),
				new oujiconvtbl(CONTROL.U_ACCENT_AIGUE, 218),
				new oujiconvtbl(CONTROL.U_ACCENT_CIRCONFLEXE, 219),
				new oujiconvtbl(CONTROL.U_UMLAUT, 220),
				new oujiconvtbl(CONTROL.ss, 223),
				new oujiconvtbl(CONTROL.a_ACCENT_GRAVE, 224),
				new oujiconvtbl(CONTROL.a_ACCENT_AIGUE, 225),
				new oujiconvtbl(CONTROL.a_ACCENT_CIRCONFLEXE, 226),
				new oujiconvtbl(CONTROL.a_UMLAUT, 228),
				new oujiconvtbl(CONTROL.c_CEDILLE, 231),
				new oujiconvtbl(CONTROL.e_ACCENT_GRAVE, 232),
				new oujiconvtbl(CONTROL.e_ACCENT_AIGUE, 233),
				new oujiconvtbl(CONTROL.e_ACCENT_CIRCONFLEXE, 234),
				new oujiconvtbl(CONTROL.e_UMLAUT, 235),
				new oujiconvtbl(CONTROL.i_ACCENT_GRAVE, 236),
				new oujiconvtbl(CONTROL.i_ACCENT_AIGUE, 237),
				new oujiconvtbl(CONTROL.i_ACCENT_CIRCONFLEXE, 238),
				new oujiconvtbl(CONTROL.i_UMLAUT, 239),
				new oujiconvtbl(CONTROL.n_ENYA, 241),
				new oujiconvtbl(CONTROL.o_ACCENT_GRAVE, 242),
				new oujiconvtbl(CONTROL.o_ACCENT_AIGUE, 243),
				new oujiconvtbl(CONTROL.o_ACCENT_CIRCONFLEXE, 244),
				new oujiconvtbl(CONTROL.o_ENYA, 245),
				new oujiconvtbl(CONTROL.o_UMLAUT, 246),
				new oujiconvtbl(CONTROL.u_ACCENT_GRAVE, 249),
				new oujiconvtbl(CONTROL.u_ACCENT_AIGUE, 250),
				new oujiconvtbl(CONTROL.u_ACCENT_CIRCONFLEXE, 251),
				new oujiconvtbl(CONTROL.u_UMLAUT, 252),
				new oujiconvtbl(CONTROL.MARK_11, 34),
				new oujiconvtbl(CONTROL.MARK_99, 132),
				new oujiconvtbl(CONTROL.MARK_66, 147),
				new oujiconvtbl(CONTROL.None, 0)
			};
			// Width adjustments for proportional spacing. Each entry holds a key and three signed
			// adjustments. The keys used here match the numbers in OujiConvTbl_ouji (140, 151, 156
			// …), so adding a glyph there usually needs a row here too. The values are sbyte, so
			// each adjustment must stay within -128..127.
			ProportionalTbl = new proportionaltbl[]
			{
				new proportionaltbl(32, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(33, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(35, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(36, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(37, new sbyte[]
				{
					5,
					6,
					6
				}),
				new proportionaltbl(38, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(39, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(40, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(41, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(42, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(43, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(44, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(45, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(46, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(47, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(48, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(49, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(50, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(51, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(52, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(53, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(54, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(55, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(56, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(57, new sbyte[]
				{
					0,
					2,
					2
				}),
				new proportionaltbl(58, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(59, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(60, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(61, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(62, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(63, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(65, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(66, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(67, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(68, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(69, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(70, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(71, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(72, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(73, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(74, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(75, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(76, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(77, new sbyte[]
				{
					4,
					7,
					7
				}),
				new proportionaltbl(78, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(79, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(80, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(81, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(82, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(83, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(84, new sbyte[]
				{
					1,
					2,
					4
				}),
				new proportionaltbl(85, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(86, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(87, new sbyte[]
				{
					4,
					8,
					8
				}),
				new proportionaltbl(88, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(89, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(90, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(91, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(93, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(95, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(97, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(98, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(99, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(100, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(101, new sbyte[]
				{
					0,
					1,
					2
				}),
				new proportionaltbl(102, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(103, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(104, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(105, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(106, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(107, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(108, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(109, new sbyte[]
				{
					4,
					7,
					7
				}),
				new proportionaltbl(110, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(111, new sbyte[]
				{
					0,
					1,
					2
				}),
				new proportionaltbl(112, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(113, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(114, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(115, new sbyte[]
				{
					-2,
					-1,
					0
				}),
				new proportionaltbl(116, new sbyte[]
				{
					-2,
					-1,
					-1
				}),
				new proportionaltbl(117, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(118, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(119, new sbyte[]
				{
					4,
					6,
					6
				}),
				new proportionaltbl(120, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(121, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(122, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(123, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(125, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(140, new sbyte[]
				{
					8,
					9,
					9
				}),
				new proportionaltbl(151, new sbyte[]
				{
					5,
					6,
					6
				}),
				new proportionaltbl(156, new sbyte[]
				{
					5,
					6,
					6
				}),
				new proportionaltbl(161, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(171, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(176, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(177, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(180, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(187, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(191, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(192, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(193, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(194, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(196, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(199, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(200, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(201, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(202, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(203, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(204, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(205, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(206, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(207, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(209, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(210, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(211, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(212, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(214, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(217, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(218, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(219, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(220, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(223, new sbyte[]
				{
					2,
					3,
					3
				}),
				new proportionaltbl(224, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(225, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(226, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(228, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(231, new sbyte[3]),
				new proportionaltbl(232, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(233, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(234, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(235, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(236, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(237, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(238, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(239, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(241, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(242, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(243, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(244, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(246, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(249, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(250, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(251, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(252, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(34, new sbyte[]
				{
					-3,
					-2,
					-2
				}),
				new proportionaltbl(132, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(147, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(0, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(0, new sbyte[]
				{
					-4,
					-3,
					-3
				}),
				new proportionaltbl(0, new sbyte[]
				{
					1,
					2,
					2
				}),
				new proportionaltbl(151, new sbyte[]
				{
					5,
					6,
					6
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					6,
					7,
					7
				}),
				new proportionaltbl(0, new sbyte[]
				{
					4,
					5,
					5
				}),
				new proportionaltbl(0, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(132, new sbyte[]
				{
					-1,
					0,
					0
				}),
				new proportionaltbl(213, new sbyte[]
				{
					3,
					4,
					4
				}),
				new proportionaltbl(245, new sbyte[]
				{
					0,
					1,
					1
				}),
				new proportionaltbl(0, new sbyte[3])
			};
        }
    }

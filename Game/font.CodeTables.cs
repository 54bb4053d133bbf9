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
            fontcodetbl[] array = new fontcodetbl[108];
            // Each row is built as a fresh struct value and then written through a ref to its
            // slot. The indices run 0, 1, 2 … in order, and no slot may be skipped or reused, or a
            // row would stay default or be overwritten.
            ref fontcodetbl ptr = ref array[0];
            fontcodetbl fontcodetbl = new fontcodetbl
            {
                str = "<1>",
                code = CONTROL.MARK_1
            };
            ptr = fontcodetbl;
            // Some glyphs have more than one tag. "<plus>" and the later pairs such as
            // "<->"/"<lbhyphen>" and "<^!>"/"<INV_EXCLAMATION>" map different spellings to one
            // code. Removing one spelling breaks any text that uses it, even though the glyph
            // still exists.
            ref fontcodetbl ptr2 = ref array[1];
            fontcodetbl = new fontcodetbl
            {
                str = "<plus>",
                code = CONTROL.PLUS
            };
            ptr2 = fontcodetbl;
            // "<->" also appears in FconvCodeTbl_visible with the same HYPHEN_SP code. If the code
            // changes here, change it there too, or the same tag renders differently depending on
            // which table is consulted.
            ref fontcodetbl ptr3 = ref array[2];
            fontcodetbl = new fontcodetbl
            {
                str = "<->",
                code = CONTROL.HYPHEN_SP
            };
            ptr3 = fontcodetbl;
            // Alias of "<->". Both must keep the HYPHEN_SP code.
            ref fontcodetbl ptr4 = ref array[3];
            fontcodetbl = new fontcodetbl
            {
                str = "<lbhyphen>",
                code = CONTROL.HYPHEN_SP
            };
            ptr4 = fontcodetbl;
            ref fontcodetbl ptr5 = ref array[4];
            fontcodetbl = new fontcodetbl
            {
                str = "<slash>",
                code = CONTROL.SLASH
            };
            ptr5 = fontcodetbl;
            ref fontcodetbl ptr6 = ref array[5];
            fontcodetbl = new fontcodetbl
            {
                str = "<:>",
                code = CONTROL.COLON_SP
            };
            ptr6 = fontcodetbl;
            // Tag spelled with square brackets rather than angle brackets, and it maps to a
            // different colon code (COLON_SP2) than "<:>". The bracket style is part of the key,
            // so "<:>" and "[:]" are not interchangeable.
            ref fontcodetbl ptr7 = ref array[6];
            fontcodetbl = new fontcodetbl
            {
                str = "[:]",
                code = CONTROL.COLON_SP2
            };
            ptr7 = fontcodetbl;
            ref fontcodetbl ptr8 = ref array[7];
            fontcodetbl = new fontcodetbl
            {
                str = "<equal>",
                code = CONTROL.EQUAL
            };
            ptr8 = fontcodetbl;
            ref fontcodetbl ptr9 = ref array[8];
            // Upper- and lower-case ligature tags are separate rows with separate codes (OE vs
            // oe). Keys are distinct strings, so letter case in a tag matters.
            fontcodetbl = new fontcodetbl
            {
                str = "<OE>",
                code = CONTROL.OE
            };
            ptr9 = fontcodetbl;
            ref fontcodetbl ptr10 = ref array[9];
            fontcodetbl = new fontcodetbl
            {
                str = "<RAYA>",
                code = CONTROL.RAYA
            };
            ptr10 = fontcodetbl;
            // Lower-case "<oe>" maps to CONTROL.oe. It sits apart from "<OE>" with "<RAYA>"
            // between them, so the table is not sorted and code that reads it cannot assume
            // alphabetical order.
            ref fontcodetbl ptr11 = ref array[10];
            fontcodetbl = new fontcodetbl
            {
                str = "<oe>",
                code = CONTROL.oe
            };
            ptr11 = fontcodetbl;
            ref fontcodetbl ptr12 = ref array[11];
            fontcodetbl = new fontcodetbl
            {
                str = "<INV_EXCLAMATION>",
                code = CONTROL.INV_EXCLAMATION
            };
            ptr12 = fontcodetbl;
            // Short alias of "<INV_EXCLAMATION>", sharing the code on the row above.
            ref fontcodetbl ptr13 = ref array[12];
            fontcodetbl = new fontcodetbl
            {
                str = "<^!>",
                code = CONTROL.INV_EXCLAMATION
            };
            ptr13 = fontcodetbl;
            ref fontcodetbl ptr14 = ref array[13];
            fontcodetbl = new fontcodetbl
            {
                str = "<DBL_BRACE_L>",
                code = CONTROL.DBL_BRACE_L
            };
            ptr14 = fontcodetbl;
            // The tag text "<<<>" contains two extra '<' characters inside the brackets. Tag
            // boundaries cannot be found by splitting on '<'; the whole string is the key.
            ref fontcodetbl ptr15 = ref array[14];
            fontcodetbl = new fontcodetbl
            {
                str = "<<<>",
                code = CONTROL.DBL_BRACE_L
            };
            ptr15 = fontcodetbl;
            ref fontcodetbl ptr16 = ref array[15];
            fontcodetbl = new fontcodetbl
            {
                str = "<degree>",
                code = CONTROL.DEGREE_MARK
            };
            ptr16 = fontcodetbl;
            ref fontcodetbl ptr17 = ref array[16];
            fontcodetbl = new fontcodetbl
            {
                str = "<DEGREE_MARK>",
                code = CONTROL.DEGREE_MARK
            };
            ptr17 = fontcodetbl;
            // The index here is the named constant FONT_HABA, not a literal. The neighbouring rows
            // use 16 and 18, so the table stays gap-free only while FONT_HABA is 17. Changing that
            // constant moves this row onto another slot and leaves index 17 at its default value.
            ref fontcodetbl ptr18 = ref array[FONT_HABA];
            fontcodetbl = new fontcodetbl
            {
                str = "<PLUSMINUS_MARK>",
                code = CONTROL.PLUSMINUS_MARK
            };
            ptr18 = fontcodetbl;
            ref fontcodetbl ptr19 = ref array[18];
            fontcodetbl = new fontcodetbl
            {
                str = "<STRAIGHT_SINGLE_QUOTE>",
                code = CONTROL.STRAIGHT_SINGLE_QUOTE
            };
            ptr19 = fontcodetbl;
            ref fontcodetbl ptr20 = ref array[19];
            fontcodetbl = new fontcodetbl
            {
                str = "<DBL_BRACE_R>",
                code = CONTROL.DBL_BRACE_R
            };
            ptr20 = fontcodetbl;
            // "<>>>" holds extra '>' characters in its body. Like "<<<>", it is only recognised as
            // a whole literal key.
            ref fontcodetbl ptr21 = ref array[20];
            fontcodetbl = new fontcodetbl
            {
                str = "<>>>",
                code = CONTROL.DBL_BRACE_R
            };
            ptr21 = fontcodetbl;
            ref fontcodetbl ptr22 = ref array[21];
            fontcodetbl = new fontcodetbl
            {
                str = "<INV_QUESTION>",
                code = CONTROL.INV_QUESTION
            };
            ptr22 = fontcodetbl;
            // Indexed by DST_FONT_W between literals 21 and 24 (with FONTTEX_YOKO_NUM next). The
            // run stays contiguous only while DST_FONT_W is 22 and FONTTEX_YOKO_NUM is 23. If
            // either changes, two rows collide or one slot stays empty.
            ref fontcodetbl ptr23 = ref array[DST_FONT_W];
            fontcodetbl = new fontcodetbl
            {
                str = "<^?>",
                code = CONTROL.INV_QUESTION
            };
            ptr23 = fontcodetbl;
            // Indexed by FONTTEX_YOKO_NUM, which must stay 23 for this row to land between slots
            // 22 and 24.
            ref fontcodetbl ptr24 = ref array[FONTTEX_YOKO_NUM];
            // Accented capitals start here in a fixed pattern of grave, acute, circumflex, umlaut
            // per vowel, then cedilla and tilde letters. Each code listed here also needs a row in
            // OujiConvTbl_ouji to be converted further. A new accented tag added here without that
            // second row has no counterpart there.
            fontcodetbl = new fontcodetbl
            {
                str = "<`A>",
                code = CONTROL.A_ACCENT_GRAVE
            };
            ptr24 = fontcodetbl;
            ref fontcodetbl ptr25 = ref array[24];
            fontcodetbl = new fontcodetbl
            {
                str = "<'A>",
                code = CONTROL.A_ACCENT_AIGUE
            };
            ptr25 = fontcodetbl;
            ref fontcodetbl ptr26 = ref array[25];
            fontcodetbl = new fontcodetbl
            {
                str = "<^A>",
                code = CONTROL.A_ACCENT_CIRCONFLEXE
            };
            ptr26 = fontcodetbl;
            ref fontcodetbl ptr27 = ref array[26];
            fontcodetbl = new fontcodetbl
            {
                str = "<:A>",
                code = CONTROL.A_UMLAUT
            };
            ptr27 = fontcodetbl;
            ref fontcodetbl ptr28 = ref array[27];
            fontcodetbl = new fontcodetbl
            {
                str = "<,C>",
                code = CONTROL.C_CEDILLE
            };
            ptr28 = fontcodetbl;
            ref fontcodetbl ptr29 = ref array[28];
            fontcodetbl = new fontcodetbl
            {
                str = "<`E>",
                code = CONTROL.E_ACCENT_GRAVE
            };
            ptr29 = fontcodetbl;
            ref fontcodetbl ptr30 = ref array[29];
            fontcodetbl = new fontcodetbl
            {
                str = "<'E>",
                code = CONTROL.E_ACCENT_AIGUE
            };
            ptr30 = fontcodetbl;
            ref fontcodetbl ptr31 = ref array[30];
            fontcodetbl = new fontcodetbl
            {
                str = "<^E>",
                code = CONTROL.E_ACCENT_CIRCONFLEXE
            };
            ptr31 = fontcodetbl;
            ref fontcodetbl ptr32 = ref array[31];
            fontcodetbl = new fontcodetbl
            {
                str = "<:E>",
                code = CONTROL.E_UMLAUT
            };
            ptr32 = fontcodetbl;
            ref fontcodetbl ptr33 = ref array[32];
            fontcodetbl = new fontcodetbl
            {
                str = "<`I>",
                code = CONTROL.I_ACCENT_GRAVE
            };
            ptr33 = fontcodetbl;
            ref fontcodetbl ptr34 = ref array[33];
            fontcodetbl = new fontcodetbl
            {
                str = "<'I>",
                code = CONTROL.I_ACCENT_AIGUE
            };
            ptr34 = fontcodetbl;
            ref fontcodetbl ptr35 = ref array[34];
            fontcodetbl = new fontcodetbl
            {
                str = "<^I>",
                code = CONTROL.I_ACCENT_CIRCONFLEXE
            };
            ptr35 = fontcodetbl;
            ref fontcodetbl ptr36 = ref array[35];
            fontcodetbl = new fontcodetbl
            {
                str = "<:I>",
                code = CONTROL.I_UMLAUT
            };
            ptr36 = fontcodetbl;
            // The tilde-N tag uses '~' as its accent marker. "<~O>" and "<~o>" are added at the
            // end of the table (rows 105 and 106), not next to this one.
            ref fontcodetbl ptr37 = ref array[36];
            fontcodetbl = new fontcodetbl
            {
                str = "<~N>",
                code = CONTROL.N_ENYA
            };
            ptr37 = fontcodetbl;
            ref fontcodetbl ptr38 = ref array[37];
            fontcodetbl = new fontcodetbl
            {
                str = "<`O>",
                code = CONTROL.O_ACCENT_GRAVE
            };
            ptr38 = fontcodetbl;
            ref fontcodetbl ptr39 = ref array[38];
            fontcodetbl = new fontcodetbl
            {
                str = "<'O>",
                code = CONTROL.O_ACCENT_AIGUE
            };
            ptr39 = fontcodetbl;
            ref fontcodetbl ptr40 = ref array[39];
            fontcodetbl = new fontcodetbl
            {
                str = "<^O>",
                code = CONTROL.O_ACCENT_CIRCONFLEXE
            };
            ptr40 = fontcodetbl;
            ref fontcodetbl ptr41 = ref array[40];
            fontcodetbl = new fontcodetbl
            {
                str = "<:O>",
                code = CONTROL.O_UMLAUT
            };
            ptr41 = fontcodetbl;
            ref fontcodetbl ptr42 = ref array[41];
            fontcodetbl = new fontcodetbl
            {
                str = "<`U>",
                code = CONTROL.U_ACCENT_GRAVE
            };
            ptr42 = fontcodetbl;
            ref fontcodetbl ptr43 = ref array[42];
            fontcodetbl = new fontcodetbl
            {
                str = "<'U>",
                code = CONTROL.U_ACCENT_AIGUE
            };
            ptr43 = fontcodetbl;
            ref fontcodetbl ptr44 = ref array[43];
            fontcodetbl = new fontcodetbl
            {
                str = "<^U>",
                code = CONTROL.U_ACCENT_CIRCONFLEXE
            };
            ptr44 = fontcodetbl;
            ref fontcodetbl ptr45 = ref array[44];
            fontcodetbl = new fontcodetbl
            {
                str = "<:U>",
                code = CONTROL.U_UMLAUT
            };
            ptr45 = fontcodetbl;
            // "<ss>" and "<SCHARFEN_S>" are two spellings for the same CONTROL.ss code.
            ref fontcodetbl ptr46 = ref array[45];
            fontcodetbl = new fontcodetbl
            {
                str = "<ss>",
                code = CONTROL.ss
            };
            ptr46 = fontcodetbl;
            ref fontcodetbl ptr47 = ref array[46];
            fontcodetbl = new fontcodetbl
            {
                str = "<SCHARFEN_S>",
                code = CONTROL.ss
            };
            ptr47 = fontcodetbl;
            // The lower-case accented letters mirror the upper-case block above in the same order,
            // with lower-case letters in the tag and the code name.
            ref fontcodetbl ptr48 = ref array[47];
            fontcodetbl = new fontcodetbl
            {
                str = "<`a>",
                code = CONTROL.a_ACCENT_GRAVE
            };
            ptr48 = fontcodetbl;
            ref fontcodetbl ptr49 = ref array[48];
            fontcodetbl = new fontcodetbl
            {
                str = "<'a>",
                code = CONTROL.a_ACCENT_AIGUE
            };
            ptr49 = fontcodetbl;
            ref fontcodetbl ptr50 = ref array[49];
            fontcodetbl = new fontcodetbl
            {
                str = "<^a>",
                code = CONTROL.a_ACCENT_CIRCONFLEXE
            };
            ptr50 = fontcodetbl;
            ref fontcodetbl ptr51 = ref array[50];
            fontcodetbl = new fontcodetbl
            {
                str = "<:a>",
                code = CONTROL.a_UMLAUT
            };
            ptr51 = fontcodetbl;
            ref fontcodetbl ptr52 = ref array[51];
            fontcodetbl = new fontcodetbl
            {
                str = "<,c>",
                code = CONTROL.c_CEDILLE
            };
            ptr52 = fontcodetbl;
            ref fontcodetbl ptr53 = ref array[52];
            fontcodetbl = new fontcodetbl
            {
                str = "<`e>",
                code = CONTROL.e_ACCENT_GRAVE
            };
            ptr53 = fontcodetbl;
            ref fontcodetbl ptr54 = ref array[53];
            fontcodetbl = new fontcodetbl
            {
                str = "<'e>",
                code = CONTROL.e_ACCENT_AIGUE
            };
            ptr54 = fontcodetbl;
            ref fontcodetbl ptr55 = ref array[54];
            fontcodetbl = new fontcodetbl
            {
                str = "<^e>",
                code = CONTROL.e_ACCENT_CIRCONFLEXE
            };
            ptr55 = fontcodetbl;
            ref fontcodetbl ptr56 = ref array[55];
            fontcodetbl = new fontcodetbl
            {
                str = "<:e>",
                code = CONTROL.e_UMLAUT
            };
            ptr56 = fontcodetbl;
            ref fontcodetbl ptr57 = ref array[56];
            fontcodetbl = new fontcodetbl
            {
                str = "<`i>",
                code = CONTROL.i_ACCENT_GRAVE
            };
            ptr57 = fontcodetbl;
            ref fontcodetbl ptr58 = ref array[57];
            fontcodetbl = new fontcodetbl
            {
                str = "<'i>",
                code = CONTROL.i_ACCENT_AIGUE
            };
            ptr58 = fontcodetbl;
            ref fontcodetbl ptr59 = ref array[58];
            fontcodetbl = new fontcodetbl
            {
                str = "<^i>",
                code = CONTROL.i_ACCENT_CIRCONFLEXE
            };
            ptr59 = fontcodetbl;
            ref fontcodetbl ptr60 = ref array[59];
            fontcodetbl = new fontcodetbl
            {
                str = "<:i>",
                code = CONTROL.i_UMLAUT
            };
            ptr60 = fontcodetbl;
            ref fontcodetbl ptr61 = ref array[60];
            fontcodetbl = new fontcodetbl
            {
                str = "<~n>",
                code = CONTROL.n_ENYA
            };
            ptr61 = fontcodetbl;
            ref fontcodetbl ptr62 = ref array[61];
            fontcodetbl = new fontcodetbl
            {
                str = "<`o>",
                code = CONTROL.o_ACCENT_GRAVE
            };
            ptr62 = fontcodetbl;
            ref fontcodetbl ptr63 = ref array[62];
            fontcodetbl = new fontcodetbl
            {
                str = "<'o>",
                code = CONTROL.o_ACCENT_AIGUE
            };
            ptr63 = fontcodetbl;
            ref fontcodetbl ptr64 = ref array[63];
            fontcodetbl = new fontcodetbl
            {
                str = "<^o>",
                code = CONTROL.o_ACCENT_CIRCONFLEXE
            };
            ptr64 = fontcodetbl;
            ref fontcodetbl ptr65 = ref array[64];
            fontcodetbl = new fontcodetbl
            {
                str = "<:o>",
                code = CONTROL.o_UMLAUT
            };
            ptr65 = fontcodetbl;
            ref fontcodetbl ptr66 = ref array[65];
            fontcodetbl = new fontcodetbl
            {
                str = "<`u>",
                code = CONTROL.u_ACCENT_GRAVE
            };
            ptr66 = fontcodetbl;
            ref fontcodetbl ptr67 = ref array[66];
            fontcodetbl = new fontcodetbl
            {
                str = "<'u>",
                code = CONTROL.u_ACCENT_AIGUE
            };
            ptr67 = fontcodetbl;
            ref fontcodetbl ptr68 = ref array[67];
            fontcodetbl = new fontcodetbl
            {
                str = "<^u>",
                code = CONTROL.u_ACCENT_CIRCONFLEXE
            };
            ptr68 = fontcodetbl;
            ref fontcodetbl ptr69 = ref array[68];
            fontcodetbl = new fontcodetbl
            {
                str = "<:u>",
                code = CONTROL.u_UMLAUT
            };
            ptr69 = fontcodetbl;
            // Quote marks "<11>", "<99G>", "<66>", "<9>", "<6>". "<1>", "<6>", "<9>", "<11>",
            // "<66>" and "<99>" also appear in FconvCodeTbl_visible with the same codes and must
            // be kept in step. "<99G>" appears only here.
            ref fontcodetbl ptr70 = ref array[69];
            fontcodetbl = new fontcodetbl
            {
                str = "<11>",
                code = CONTROL.MARK_11
            };
            ptr70 = fontcodetbl;
            // "<99G>" and "<99>" (row 104) map to different codes, MARK_99G and MARK_99.
            ref fontcodetbl ptr71 = ref array[70];
            fontcodetbl = new fontcodetbl
            {
                str = "<99G>",
                code = CONTROL.MARK_99G
            };
            ptr71 = fontcodetbl;
            ref fontcodetbl ptr72 = ref array[71];
            fontcodetbl = new fontcodetbl
            {
                str = "<66>",
                code = CONTROL.MARK_66
            };
            ptr72 = fontcodetbl;
            ref fontcodetbl ptr73 = ref array[72];
            fontcodetbl = new fontcodetbl
            {
                str = "<9>",
                code = CONTROL.MARK_9
            };
            ptr73 = fontcodetbl;
            ref fontcodetbl ptr74 = ref array[73];
            fontcodetbl = new fontcodetbl
            {
                str = "<6>",
                code = CONTROL.MARK_6
            };
            ptr74 = fontcodetbl;
            // Dash tags. "<-->" and "<emdash>" give EM_DASH, while "<--->" and "<raya>" give RAYA,
            // the same code as "<RAYA>" at row 9. Because every tag ends in '>', "<->", "<-->" and
            // "<--->" are not prefixes of each other.
            ref fontcodetbl ptr75 = ref array[74];
            fontcodetbl = new fontcodetbl
            {
                str = "<-->",
                code = CONTROL.EM_DASH
            };
            ptr75 = fontcodetbl;
            ref fontcodetbl ptr76 = ref array[75];
            fontcodetbl = new fontcodetbl
            {
                str = "<emdash>",
                code = CONTROL.EM_DASH
            };
            ptr76 = fontcodetbl;
            ref fontcodetbl ptr77 = ref array[76];
            fontcodetbl = new fontcodetbl
            {
                str = "<--->",
                code = CONTROL.RAYA
            };
            ptr77 = fontcodetbl;
            ref fontcodetbl ptr78 = ref array[77];
            fontcodetbl = new fontcodetbl
            {
                str = "<raya>",
                code = CONTROL.RAYA
            };
            ptr78 = fontcodetbl;
            ref fontcodetbl ptr79 = ref array[78];
            fontcodetbl = new fontcodetbl
            {
                str = "<l_arrow>",
                code = CONTROL.L_ARROW
            };
            ptr79 = fontcodetbl;
            ref fontcodetbl ptr80 = ref array[79];
            fontcodetbl = new fontcodetbl
            {
                str = "<r_arrow>",
                code = CONTROL.R_ARROW
            };
            ptr80 = fontcodetbl;
            ref fontcodetbl ptr81 = ref array[80];
            fontcodetbl = new fontcodetbl
            {
                str = "<u_arrow>",
                code = CONTROL.U_ARROW
            };
            ptr81 = fontcodetbl;
            ref fontcodetbl ptr82 = ref array[81];
            fontcodetbl = new fontcodetbl
            {
                str = "<d_arrow>",
                code = CONTROL.D_ARROW
            };
            ptr82 = fontcodetbl;
            ref fontcodetbl ptr83 = ref array[82];
            fontcodetbl = new fontcodetbl
            {
                str = "<2way_arrow>",
                code = CONTROL._2WAY_ARROW
            };
            ptr83 = fontcodetbl;
            ref fontcodetbl ptr84 = ref array[83];
            fontcodetbl = new fontcodetbl
            {
                str = "<doub_arrow>",
                code = CONTROL.DOUB_ARROW
            };
            ptr84 = fontcodetbl;
            ref fontcodetbl ptr85 = ref array[84];
            fontcodetbl = new fontcodetbl
            {
                str = "<star>",
                code = CONTROL.STAR
            };
            ptr85 = fontcodetbl;
            ref fontcodetbl ptr86 = ref array[85];
            fontcodetbl = new fontcodetbl
            {
                str = "<blackstar>",
                code = CONTROL.BLK_STAR
            };
            ptr86 = fontcodetbl;
            ref fontcodetbl ptr87 = ref array[86];
            fontcodetbl = new fontcodetbl
            {
                str = "<snow>",
                code = CONTROL.SNOW
            };
            ptr87 = fontcodetbl;
            // "<swungdash>" and "<tilde>" share the TILDE code.
            ref fontcodetbl ptr88 = ref array[87];
            fontcodetbl = new fontcodetbl
            {
                str = "<swungdash>",
                code = CONTROL.TILDE
            };
            ptr88 = fontcodetbl;
            ref fontcodetbl ptr89 = ref array[88];
            fontcodetbl = new fontcodetbl
            {
                str = "<tilde>",
                code = CONTROL.TILDE
            };
            ptr89 = fontcodetbl;
            // "<music>"/"<.|>" and "<music2>"/"<.|.|>" are two pairs of aliases. "<music>" is not
            // a prefix of "<music2>" because of the closing '>'.
            ref fontcodetbl ptr90 = ref array[89];
            fontcodetbl = new fontcodetbl
            {
                str = "<music>",
                code = CONTROL.MUSIC
            };
            ptr90 = fontcodetbl;
            ref fontcodetbl ptr91 = ref array[90];
            fontcodetbl = new fontcodetbl
            {
                str = "<.|>",
                code = CONTROL.MUSIC
            };
            ptr91 = fontcodetbl;
            ref fontcodetbl ptr92 = ref array[91];
            fontcodetbl = new fontcodetbl
            {
                str = "<music2>",
                code = CONTROL.MUSIC2
            };
            ptr92 = fontcodetbl;
            ref fontcodetbl ptr93 = ref array[92];
            fontcodetbl = new fontcodetbl
            {
                str = "<.|.|>",
                code = CONTROL.MUSIC2
            };
            ptr93 = fontcodetbl;
            ref fontcodetbl ptr94 = ref array[93];
            fontcodetbl = new fontcodetbl
            {
                str = "<circle>",
                code = CONTROL.CIRCLE
            };
            ptr94 = fontcodetbl;
            ref fontcodetbl ptr95 = ref array[94];
            fontcodetbl = new fontcodetbl
            {
                str = "<blkcircle>",
                code = CONTROL.BLK_CIRCLE
            };
            ptr95 = fontcodetbl;
            ref fontcodetbl ptr96 = ref array[95];
            fontcodetbl = new fontcodetbl
            {
                str = "<triangle>",
                code = CONTROL.TRIANGLE
            };
            ptr96 = fontcodetbl;
            ref fontcodetbl ptr97 = ref array[96];
            fontcodetbl = new fontcodetbl
            {
                str = "<blktriangle>",
                code = CONTROL.BLK_TRIANGLE
            };
            ptr97 = fontcodetbl;
            ref fontcodetbl ptr98 = ref array[97];
            fontcodetbl = new fontcodetbl
            {
                str = "<invtriangle>",
                code = CONTROL.INV_TRIANGLE
            };
            ptr98 = fontcodetbl;
            ref fontcodetbl ptr99 = ref array[98];
            fontcodetbl = new fontcodetbl
            {
                str = "<invblktriangle>",
                code = CONTROL.INV_BLK_TRIANGLE
            };
            ptr99 = fontcodetbl;
            ref fontcodetbl ptr100 = ref array[99];
            fontcodetbl = new fontcodetbl
            {
                str = "<square>",
                code = CONTROL.SQUARE
            };
            ptr100 = fontcodetbl;
            ref fontcodetbl ptr101 = ref array[100];
            fontcodetbl = new fontcodetbl
            {
                str = "<blksquare>",
                code = CONTROL.BLK_SQUARE
            };
            ptr101 = fontcodetbl;
            ref fontcodetbl ptr102 = ref array[101];
            fontcodetbl = new fontcodetbl
            {
                str = "<maru_R>",
                code = CONTROL.MARU_R
            };
            ptr102 = fontcodetbl;
            ref fontcodetbl ptr103 = ref array[102];
            fontcodetbl = new fontcodetbl
            {
                str = "<TM>",
                code = CONTROL.TM
            };
            ptr103 = fontcodetbl;
            ref fontcodetbl ptr104 = ref array[103];
            fontcodetbl = new fontcodetbl
            {
                str = "<endash>",
                code = CONTROL.EN_DASH
            };
            ptr104 = fontcodetbl;
            // "<99>" comes late in the table, away from the other quote marks. A lookup must
            // search the whole table, not stop after the quote block.
            ref fontcodetbl ptr105 = ref array[104];
            fontcodetbl = new fontcodetbl
            {
                str = "<99>",
                code = CONTROL.MARK_99
            };
            ptr105 = fontcodetbl;
            // "<~O>" and "<~o>" are the last real rows. Their codes, O_ENYA and o_ENYA, are listed
            // in OujiConvTbl_ouji between the circumflex and umlaut rows.
            ref fontcodetbl ptr106 = ref array[105];
            fontcodetbl = new fontcodetbl
            {
                str = "<~O>",
                code = CONTROL.O_ENYA
            };
            ptr106 = fontcodetbl;
            ref fontcodetbl ptr107 = ref array[106];
            fontcodetbl = new fontcodetbl
            {
                str = "<~o>",
                code = CONTROL.o_ENYA
            };
            ptr107 = fontcodetbl;
            // Closing entry at index 107. It has no tag text and leaves code at its default value.
            // It is counted in the array size of 108, so it must stay the last slot.
            ref fontcodetbl ptr108 = ref array[107];
            fontcodetbl = new fontcodetbl
            {
                str = string.Empty
            };
            ptr108 = fontcodetbl;
            // The table is published only once fully built. Until this assignment, FontCodeTbl
            // still holds whatever it held before the constructor ran.
            FontCodeTbl = array;

            // Table for tags that draw visible glyphs, such as button icons, gauge symbols and
            // spacing punctuation. The size of 47 is 46 tag rows plus the closing entry at 46.
            fconvcodetbl[] array2 = new fconvcodetbl[47];
            // Button and symbol tags here use square brackets or parentheses, such as "[select]"
            // and "(O)". These are full literal keys, not angle-bracket tags.
            ref fconvcodetbl ptr109 = ref array2[0];
            fconvcodetbl fconvcodetbl = new fconvcodetbl
            {
                cp = "[select]",
                code = CONTROL.GAIJI01
            };
            ptr109 = fconvcodetbl;
            ref fconvcodetbl ptr110 = ref array2[1];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[start]",
                code = CONTROL.GAIJI02
            };
            ptr110 = fconvcodetbl;
            ref fconvcodetbl ptr111 = ref array2[2];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[l1]",
                code = CONTROL.GAIJI03
            };
            ptr111 = fconvcodetbl;
            ref fconvcodetbl ptr112 = ref array2[3];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[r1]",
                code = CONTROL.GAIJI04
            };
            ptr112 = fconvcodetbl;
            ref fconvcodetbl ptr113 = ref array2[4];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[l2]",
                code = CONTROL.GAIJI05
            };
            ptr113 = fconvcodetbl;
            ref fconvcodetbl ptr114 = ref array2[5];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[r2]",
                code = CONTROL.GAIJI06
            };
            ptr114 = fconvcodetbl;
            ref fconvcodetbl ptr115 = ref array2[6];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "(O)",
                code = CONTROL.GAIJI07
            };
            ptr115 = fconvcodetbl;
            ref fconvcodetbl ptr116 = ref array2[7];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "(A)",
                code = CONTROL.GAIJI08
            };
            ptr116 = fconvcodetbl;
            ref fconvcodetbl ptr117 = ref array2[8];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "(X)",
                code = CONTROL.GAIJI09
            };
            ptr117 = fconvcodetbl;
            ref fconvcodetbl ptr118 = ref array2[9];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "(#)",
                code = CONTROL.GAIJI10
            };
            ptr118 = fconvcodetbl;
            // The GAIJI code numbers skip values: 10 is followed by 14, and 28 by 35, 37. The
            // index in this array and the number in the code name are unrelated, so neither can be
            // computed from the other.
            ref fconvcodetbl ptr119 = ref array2[10];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[!]",
                code = CONTROL.GAIJI14
            };
            ptr119 = fconvcodetbl;
            ref fconvcodetbl ptr120 = ref array2[11];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[heart]",
                code = CONTROL.GAIJI15
            };
            ptr120 = fconvcodetbl;
            ref fconvcodetbl ptr121 = ref array2[12];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[clef]",
                code = CONTROL.GAIJI16
            };
            ptr121 = fconvcodetbl;
            ref fconvcodetbl ptr122 = ref array2[13];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[dame]",
                code = CONTROL.GAIJI17
            };
            ptr122 = fconvcodetbl;
            ref fconvcodetbl ptr123 = ref array2[14];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[sita]",
                code = CONTROL.GAIJI18
            };
            ptr123 = fconvcodetbl;
            ref fconvcodetbl ptr124 = ref array2[15];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[Ex:]",
                code = CONTROL.GAIJI19
            };
            ptr124 = fconvcodetbl;
            // "[G]" and "<gold>" are two spellings for GAIJI20. "[C]" and "<coin>" later share
            // GAIJI26 in the same way.
            ref fconvcodetbl ptr125 = ref array2[16];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[G]",
                code = CONTROL.GAIJI20
            };
            ptr125 = fconvcodetbl;
            ref fconvcodetbl ptr126 = ref array2[17];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<gold>",
                code = CONTROL.GAIJI20
            };
            ptr126 = fconvcodetbl;
            ref fconvcodetbl ptr127 = ref array2[18];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[E]",
                code = CONTROL.GAIJI21
            };
            ptr127 = fconvcodetbl;
            ref fconvcodetbl ptr128 = ref array2[19];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[km]",
                code = CONTROL.GAIJI22
            };
            ptr128 = fconvcodetbl;
            ref fconvcodetbl ptr129 = ref array2[20];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[lv_]",
                code = CONTROL.GAIJI23
            };
            ptr129 = fconvcodetbl;
            ref fconvcodetbl ptr130 = ref array2[21];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[star]",
                code = CONTROL.GAIJI24
            };
            ptr130 = fconvcodetbl;
            // DST_FONT_W and FONTTEX_YOKO_NUM index this array too, at slots 22 and 23 between
            // literals 21 and 24. Changing either constant moves both this table's rows and
            // FontCodeTbl's rows.
            ref fconvcodetbl ptr131 = ref array2[DST_FONT_W];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[button]",
                code = CONTROL.GAIJI25
            };
            ptr131 = fconvcodetbl;
            ref fconvcodetbl ptr132 = ref array2[FONTTEX_YOKO_NUM];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[C]",
                code = CONTROL.GAIJI26
            };
            ptr132 = fconvcodetbl;
            ref fconvcodetbl ptr133 = ref array2[24];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<coin>",
                code = CONTROL.GAIJI26
            };
            ptr133 = fconvcodetbl;
            ref fconvcodetbl ptr134 = ref array2[25];
            // Keys such as "[(!)]", "[||>>]" and "[|>]" hold bracket and bar characters inside the
            // key. They match only as whole literals.
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[(!)]",
                code = CONTROL.GAIJI27
            };
            ptr134 = fconvcodetbl;
            ref fconvcodetbl ptr135 = ref array2[26];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[||>>]",
                code = CONTROL.GAIJI28
            };
            ptr135 = fconvcodetbl;
            ref fconvcodetbl ptr136 = ref array2[27];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[*]",
                code = CONTROL.GAIJI35
            };
            ptr136 = fconvcodetbl;
            ref fconvcodetbl ptr137 = ref array2[28];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[cross]",
                code = CONTROL.GAIJI37
            };
            ptr137 = fconvcodetbl;
            ref fconvcodetbl ptr138 = ref array2[29];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[|>]",
                code = CONTROL.GAIJI38
            };
            ptr138 = fconvcodetbl;
            ref fconvcodetbl ptr139 = ref array2[30];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[hp]",
                code = CONTROL.GAIJI39
            };
            ptr139 = fconvcodetbl;
            ref fconvcodetbl ptr140 = ref array2[31];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[mp]",
                code = CONTROL.GAIJI40
            };
            ptr140 = fconvcodetbl;
            ref fconvcodetbl ptr141 = ref array2[32];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "[lv]",
                code = CONTROL.GAIJI41
            };
            ptr141 = fconvcodetbl;
            // Fixed-width space tag. It is the only SPACE_ entry in these tables.
            ref fconvcodetbl ptr142 = ref array2[33];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<space_13>",
                code = CONTROL.SPACE_13
            };
            ptr142 = fconvcodetbl;
            // These quote-mark tags repeat FontCodeTbl's keys with the same codes, in a different
            // order. The two tables can each resolve the same tag, so keep the codes identical.
            ref fconvcodetbl ptr143 = ref array2[34];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<6>",
                code = CONTROL.MARK_6
            };
            ptr143 = fconvcodetbl;
            ref fconvcodetbl ptr144 = ref array2[35];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<9>",
                code = CONTROL.MARK_9
            };
            ptr144 = fconvcodetbl;
            ref fconvcodetbl ptr145 = ref array2[36];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<1>",
                code = CONTROL.MARK_1
            };
            ptr145 = fconvcodetbl;
            ref fconvcodetbl ptr146 = ref array2[37];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<66>",
                code = CONTROL.MARK_66
            };
            ptr146 = fconvcodetbl;
            ref fconvcodetbl ptr147 = ref array2[38];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<99>",
                code = CONTROL.MARK_99
            };
            ptr147 = fconvcodetbl;
            ref fconvcodetbl ptr148 = ref array2[39];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<11>",
                code = CONTROL.MARK_11
            };
            ptr148 = fconvcodetbl;
            // "<...>" and "<lbellipses>" share ELLIPSIS. "<->" and "<lbhyphen>" below share
            // HYPHEN_SP, as they do in FontCodeTbl.
            ref fconvcodetbl ptr149 = ref array2[40];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<...>",
                code = CONTROL.ELLIPSIS
            };
            ptr149 = fconvcodetbl;
            ref fconvcodetbl ptr150 = ref array2[41];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<lbellipses>",
                code = CONTROL.ELLIPSIS
            };
            ptr150 = fconvcodetbl;
            ref fconvcodetbl ptr151 = ref array2[42];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<->",
                code = CONTROL.HYPHEN_SP
            };
            ptr151 = fconvcodetbl;
            ref fconvcodetbl ptr152 = ref array2[43];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<lbhyphen>",
                code = CONTROL.HYPHEN_SP
            };
            ptr152 = fconvcodetbl;
            // "<!>" and "<?>" give EXCLAMATION_SP and QUESTION_SP, codes separate from the
            // inverted marks "<^!>" and "<^?>" in FontCodeTbl.
            ref fconvcodetbl ptr153 = ref array2[44];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<!>",
                code = CONTROL.EXCLAMATION_SP
            };
            ptr153 = fconvcodetbl;
            ref fconvcodetbl ptr154 = ref array2[45];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<?>",
                code = CONTROL.QUESTION_SP
            };
            ptr154 = fconvcodetbl;
            // Closing entry at index 46, with no tag text and a default code. It is counted in the
            // size of 47.
            ref fconvcodetbl ptr155 = ref array2[46];
            fconvcodetbl = new fconvcodetbl
            {
                cp = string.Empty
            };
            ptr155 = fconvcodetbl;
            // Published only after every slot, including the closing entry, has been written.
            FconvCodeTbl_visible = array2;

            // Table for tags that draw nothing and instead change state: sound, colour, waits,
            // fractions, and the grammar conditions for names, gender, number and leading sounds.
            // The size of 229 is 228 tag rows plus the closing entry at 228.
            fconvcodetbl[] array3 = new fconvcodetbl[229];
            ref fconvcodetbl ptr156 = ref array3[0];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<se_low>",
                code = CONTROL.SE_LOW
            };
            ptr156 = fconvcodetbl;
            ref fconvcodetbl ptr157 = ref array3[1];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<se_def>",
                code = CONTROL.SE_DEF
            };
            ptr157 = fconvcodetbl;
            ref fconvcodetbl ptr158 = ref array3[2];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<se_high>",
                code = CONTROL.SE_HIGH
            };
            ptr158 = fconvcodetbl;
            ref fconvcodetbl ptr159 = ref array3[3];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<close>",
                code = CONTROL.CLOSE
            };
            ptr159 = fconvcodetbl;
            // Fraction markup comes as a set: "<fraction>", then "<border>", then "</fraction>",
            // each with its own code. "</fraction>" is the only closing-slash tag in these tables.
            ref fconvcodetbl ptr160 = ref array3[4];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<fraction>",
                code = CONTROL.FRACTION_START
            };
            ptr160 = fconvcodetbl;
            ref fconvcodetbl ptr161 = ref array3[5];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<border>",
                code = CONTROL.FRACTION_BORDER
            };
            ptr161 = fconvcodetbl;
            ref fconvcodetbl ptr162 = ref array3[6];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "</fraction>",
                code = CONTROL.FRACTION_END
            };
            ptr162 = fconvcodetbl;
            // "<set_x=" has no closing '>', because a value follows it in the text. It is matched
            // as a prefix, unlike every other key. A new tag starting with "<set_x=" would be
            // taken for this one.
            ref fconvcodetbl ptr163 = ref array3[7];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<set_x=",
                code = CONTROL.SET_X
            };
            ptr163 = fconvcodetbl;
            ref fconvcodetbl ptr164 = ref array3[8];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<pinchi>",
                code = CONTROL.COLOR_PINCHI
            };
            ptr164 = fconvcodetbl;
            ref fconvcodetbl ptr165 = ref array3[9];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<hinshi>",
                code = CONTROL.COLOR_HINSHI
            };
            ptr165 = fconvcodetbl;
            ref fconvcodetbl ptr166 = ref array3[10];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<dead>",
                code = CONTROL.COLOR_DEAD
            };
            ptr166 = fconvcodetbl;
            // Three wait lengths, short, middle and long, each with its own code.
            ref fconvcodetbl ptr167 = ref array3[11];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<wait_s>",
                code = CONTROL.WAIT_SHORT
            };
            ptr167 = fconvcodetbl;
            ref fconvcodetbl ptr168 = ref array3[12];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<wait_m>",
                code = CONTROL.WAIT_MIDDLE
            };
            ptr168 = fconvcodetbl;
            ref fconvcodetbl ptr169 = ref array3[13];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<wait_l>",
                code = CONTROL.WAIT_LONG
            };
            ptr169 = fconvcodetbl;
            ref fconvcodetbl ptr170 = ref array3[14];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<Cap>",
                code = CONTROL.CAP_TOP
            };
            ptr170 = fconvcodetbl;
            ref fconvcodetbl ptr171 = ref array3[15];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<end>",
                code = CONTROL.END
            };
            ptr171 = fconvcodetbl;
            // The key contains a comma and a space, "<NUM_I_NAME_1, val_1>", so whitespace inside
            // tags is part of the key and must match exactly.
            ref fconvcodetbl ptr172 = ref array3[16];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<NUM_I_NAME_1, val_1>",
                code = CONTROL.NUM_I_NAME_1_VAL_1
            };
            ptr172 = fconvcodetbl;
            // FONT_HABA indexes this array as well. Slots 16 and 18 on either side mean it must be
            // 17 here too.
            ref fconvcodetbl ptr173 = ref array3[FONT_HABA];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_1>",
                code = CONTROL.IF_VOWEL_CHARACTER_1
            };
            ptr173 = fconvcodetbl;
            // Condition groups follow the pattern IF, ELSE, END_IF, ENDIF. The two end spellings,
            // "<END_IF_…>" and "<ENDIF_…>", both map to the same ENDIF code, so either closes the
            // block.
            ref fconvcodetbl ptr174 = ref array3[18];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_1>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_1
            };
            ptr174 = fconvcodetbl;
            ref fconvcodetbl ptr175 = ref array3[19];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_1>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_1
            };
            ptr175 = fconvcodetbl;
            ref fconvcodetbl ptr176 = ref array3[20];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_1>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_1
            };
            ptr176 = fconvcodetbl;
            ref fconvcodetbl ptr177 = ref array3[21];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_2>",
                code = CONTROL.IF_VOWEL_CHARACTER_2
            };
            ptr177 = fconvcodetbl;
            // DST_FONT_W and FONTTEX_YOKO_NUM take slots 22 and 23 in this array as well. That
            // makes three arrays that depend on those two values.
            ref fconvcodetbl ptr178 = ref array3[DST_FONT_W];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_2>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_2
            };
            ptr178 = fconvcodetbl;
            ref fconvcodetbl ptr179 = ref array3[FONTTEX_YOKO_NUM];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_2>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_2
            };
            ptr179 = fconvcodetbl;
            ref fconvcodetbl ptr180 = ref array3[24];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_2>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_2
            };
            ptr180 = fconvcodetbl;
            ref fconvcodetbl ptr181 = ref array3[25];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_character_3>",
                code = CONTROL.IF_VOWEL_CHARACTER_3
            };
            ptr181 = fconvcodetbl;
            ref fconvcodetbl ptr182 = ref array3[26];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_character_3>",
                code = CONTROL.ELSE_CONSONANT_CHARACTER_3
            };
            ptr182 = fconvcodetbl;
            ref fconvcodetbl ptr183 = ref array3[27];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_character_3>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_3
            };
            ptr183 = fconvcodetbl;
            ref fconvcodetbl ptr184 = ref array3[28];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_character_3>",
                code = CONTROL.ENDIF_VOWEL_CHARACTER_3
            };
            ptr184 = fconvcodetbl;
            ref fconvcodetbl ptr185 = ref array3[29];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_1>",
                code = CONTROL.IF_VOWEL_I_NAME_1
            };
            ptr185 = fconvcodetbl;
            ref fconvcodetbl ptr186 = ref array3[30];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_1>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_1
            };
            ptr186 = fconvcodetbl;
            ref fconvcodetbl ptr187 = ref array3[31];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_1>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_1
            };
            ptr187 = fconvcodetbl;
            ref fconvcodetbl ptr188 = ref array3[32];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_1>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_1
            };
            ptr188 = fconvcodetbl;
            ref fconvcodetbl ptr189 = ref array3[33];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_2>",
                code = CONTROL.IF_VOWEL_I_NAME_2
            };
            ptr189 = fconvcodetbl;
            ref fconvcodetbl ptr190 = ref array3[34];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_2>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_2
            };
            ptr190 = fconvcodetbl;
            ref fconvcodetbl ptr191 = ref array3[35];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_2>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_2
            };
            ptr191 = fconvcodetbl;
            ref fconvcodetbl ptr192 = ref array3[36];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_2>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_2
            };
            ptr192 = fconvcodetbl;
            // Gender groups list an IF row for each of M, F and N, then one ENDIF, with no ELSE. A
            // block picks one of three branches.
            ref fconvcodetbl ptr193 = ref array3[37];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_M>",
                code = CONTROL.IF_I_NAME_1_M
            };
            ptr193 = fconvcodetbl;
            ref fconvcodetbl ptr194 = ref array3[38];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_F>",
                code = CONTROL.IF_I_NAME_1_F
            };
            ptr194 = fconvcodetbl;
            ref fconvcodetbl ptr195 = ref array3[39];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_1_N>",
                code = CONTROL.IF_I_NAME_1_N
            };
            ptr195 = fconvcodetbl;
            ref fconvcodetbl ptr196 = ref array3[40];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_1>",
                code = CONTROL.ENDIF_I_NAME_1
            };
            ptr196 = fconvcodetbl;
            // "<ENDIF_NAME_I_1>" has the words in a different order but maps to ENDIF_I_NAME_1,
            // the same as the row above. It is a second spelling, not a separate block.
            ref fconvcodetbl ptr197 = ref array3[41];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_NAME_I_1>",
                code = CONTROL.ENDIF_I_NAME_1
            };
            ptr197 = fconvcodetbl;
            ref fconvcodetbl ptr198 = ref array3[42];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_M>",
                code = CONTROL.IF_I_NAME_2_M
            };
            ptr198 = fconvcodetbl;
            ref fconvcodetbl ptr199 = ref array3[43];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_F>",
                code = CONTROL.IF_I_NAME_2_F
            };
            ptr199 = fconvcodetbl;
            ref fconvcodetbl ptr200 = ref array3[44];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_2_N>",
                code = CONTROL.IF_I_NAME_2_N
            };
            ptr200 = fconvcodetbl;
            ref fconvcodetbl ptr201 = ref array3[45];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_2>",
                code = CONTROL.ENDIF_I_NAME_2
            };
            ptr201 = fconvcodetbl;
            ref fconvcodetbl ptr202 = ref array3[46];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_M>",
                code = CONTROL.IF_I_NAME_3_M
            };
            ptr202 = fconvcodetbl;
            ref fconvcodetbl ptr203 = ref array3[47];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_F>",
                code = CONTROL.IF_I_NAME_3_F
            };
            ptr203 = fconvcodetbl;
            ref fconvcodetbl ptr204 = ref array3[48];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_3_N>",
                code = CONTROL.IF_I_NAME_3_N
            };
            ptr204 = fconvcodetbl;
            ref fconvcodetbl ptr205 = ref array3[49];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_3>",
                code = CONTROL.ENDIF_I_NAME_3
            };
            ptr205 = fconvcodetbl;
            ref fconvcodetbl ptr206 = ref array3[50];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_M>",
                code = CONTROL.IF_I_NAME_4_M
            };
            ptr206 = fconvcodetbl;
            ref fconvcodetbl ptr207 = ref array3[51];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_F>",
                code = CONTROL.IF_I_NAME_4_F
            };
            ptr207 = fconvcodetbl;
            ref fconvcodetbl ptr208 = ref array3[52];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_4_N>",
                code = CONTROL.IF_I_NAME_4_N
            };
            ptr208 = fconvcodetbl;
            ref fconvcodetbl ptr209 = ref array3[53];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_4>",
                code = CONTROL.ENDIF_I_NAME_4
            };
            ptr209 = fconvcodetbl;
            ref fconvcodetbl ptr210 = ref array3[54];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_M>",
                code = CONTROL.IF_I_NAME_5_M
            };
            ptr210 = fconvcodetbl;
            ref fconvcodetbl ptr211 = ref array3[55];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_F>",
                code = CONTROL.IF_I_NAME_5_F
            };
            ptr211 = fconvcodetbl;
            ref fconvcodetbl ptr212 = ref array3[56];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_I_NAME_5_N>",
                code = CONTROL.IF_I_NAME_5_N
            };
            ptr212 = fconvcodetbl;
            ref fconvcodetbl ptr213 = ref array3[57];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_I_NAME_5>",
                code = CONTROL.ENDIF_I_NAME_5
            };
            ptr213 = fconvcodetbl;
            // For the hero the ELSE and ENDIF tags use the short form "VOW" ("<ELSE_VOW_HERO>",
            // "<ENDIF_VOW_HERO>") while the IF tag says "VOWEL". Only these exact spellings are
            // recognised. The leader group below uses the long form throughout.
            ref fconvcodetbl ptr214 = ref array3[58];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_HERO>",
                code = CONTROL.IF_VOWEL_HERO
            };
            ptr214 = fconvcodetbl;
            ref fconvcodetbl ptr215 = ref array3[59];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_VOW_HERO>",
                code = CONTROL.ELSE_VOW_HERO
            };
            ptr215 = fconvcodetbl;
            ref fconvcodetbl ptr216 = ref array3[60];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOW_HERO>",
                code = CONTROL.ENDIF_VOW_HERO
            };
            ptr216 = fconvcodetbl;
            ref fconvcodetbl ptr217 = ref array3[61];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_LEADER>",
                code = CONTROL.IF_VOWEL_LEADER
            };
            ptr217 = fconvcodetbl;
            ref fconvcodetbl ptr218 = ref array3[62];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_LEADER>",
                code = CONTROL.ELSE_CONSONANT_LEADER
            };
            ptr218 = fconvcodetbl;
            ref fconvcodetbl ptr219 = ref array3[63];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_LEADER>",
                code = CONTROL.ENDIF_VOWEL_LEADER
            };
            ptr219 = fconvcodetbl;
            ref fconvcodetbl ptr220 = ref array3[64];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_LEADER>",
                code = CONTROL.ENDIF_VOWEL_LEADER
            };
            ptr220 = fconvcodetbl;
            ref fconvcodetbl ptr221 = ref array3[65];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_4>",
                code = CONTROL.IF_VOWEL_I_NAME_4
            };
            ptr221 = fconvcodetbl;
            ref fconvcodetbl ptr222 = ref array3[66];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_4>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_4
            };
            ptr222 = fconvcodetbl;
            ref fconvcodetbl ptr223 = ref array3[67];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_4>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_4
            };
            ptr223 = fconvcodetbl;
            ref fconvcodetbl ptr224 = ref array3[68];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_4>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_4
            };
            ptr224 = fconvcodetbl;
            ref fconvcodetbl ptr225 = ref array3[69];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL_I_NAME_5>",
                code = CONTROL.IF_VOWEL_I_NAME_5
            };
            ptr225 = fconvcodetbl;
            ref fconvcodetbl ptr226 = ref array3[70];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT_I_NAME_5>",
                code = CONTROL.ELSE_CONSONANT_I_NAME_5
            };
            ptr226 = fconvcodetbl;
            ref fconvcodetbl ptr227 = ref array3[71];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL_I_NAME_5>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_5
            };
            ptr227 = fconvcodetbl;
            ref fconvcodetbl ptr228 = ref array3[72];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL_I_NAME_5>",
                code = CONTROL.ENDIF_VOWEL_I_NAME_5
            };
            ptr228 = fconvcodetbl;
            // Number checks: "<IF_SING val_1>" has a space before the value name. Its ELSE and
            // ENDIF tags carry no value, so one "<ELSE_NOT_SING>"/"<ENDIF_SING>" pair serves every
            // "<IF_SING val_n>".
            ref fconvcodetbl ptr229 = ref array3[73];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_1>",
                code = CONTROL.IF_SING_VAL_1
            };
            ptr229 = fconvcodetbl;
            ref fconvcodetbl ptr230 = ref array3[74];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_SING>",
                code = CONTROL.ELSE_NOT_SING
            };
            ptr230 = fconvcodetbl;
            ref fconvcodetbl ptr231 = ref array3[75];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_SING>",
                code = CONTROL.ENDIF_SING
            };
            ptr231 = fconvcodetbl;
            ref fconvcodetbl ptr232 = ref array3[76];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SOLO>",
                code = CONTROL.IF_SOLO
            };
            ptr232 = fconvcodetbl;
            ref fconvcodetbl ptr233 = ref array3[77];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_SOLO>",
                code = CONTROL.ELSE_NOT_SOLO
            };
            ptr233 = fconvcodetbl;
            ref fconvcodetbl ptr234 = ref array3[78];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_SOLO>",
                code = CONTROL.ENDIF_SOLO
            };
            ptr234 = fconvcodetbl;
            ref fconvcodetbl ptr235 = ref array3[79];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_MALE>",
                code = CONTROL.IF_MALE
            };
            ptr235 = fconvcodetbl;
            ref fconvcodetbl ptr236 = ref array3[80];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_MALE>",
                code = CONTROL.ELSE_NOT_MALE
            };
            ptr236 = fconvcodetbl;
            ref fconvcodetbl ptr237 = ref array3[81];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_MALE>",
                code = CONTROL.ENDIF_MALE
            };
            ptr237 = fconvcodetbl;
            ref fconvcodetbl ptr238 = ref array3[82];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_character_2_MALE>",
                code = CONTROL.IF_CHARACTER_2_MALE
            };
            ptr238 = fconvcodetbl;
            ref fconvcodetbl ptr239 = ref array3[83];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_2_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_2_MALE
            };
            ptr239 = fconvcodetbl;
            ref fconvcodetbl ptr240 = ref array3[84];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_character_2_MALE>",
                code = CONTROL.ENDIF_CHARACTER_2_MALE
            };
            ptr240 = fconvcodetbl;
            // "<IF_SING val_2>" sits between the character-2 and character-1 gender groups rather
            // than beside val_1. Row order here does not group related tags.
            ref fconvcodetbl ptr241 = ref array3[85];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_2>",
                code = CONTROL.IF_SING_VAL_2
            };
            ptr241 = fconvcodetbl;
            ref fconvcodetbl ptr242 = ref array3[86];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_character_1_MALE>",
                code = CONTROL.IF_CHARACTER_1_MALE
            };
            ptr242 = fconvcodetbl;
            ref fconvcodetbl ptr243 = ref array3[87];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_1_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_1_MALE
            };
            ptr243 = fconvcodetbl;
            ref fconvcodetbl ptr244 = ref array3[88];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_character_1_MALE>",
                code = CONTROL.ENDIF_CHARACTER_1_MALE
            };
            ptr244 = fconvcodetbl;
            ref fconvcodetbl ptr245 = ref array3[89];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_VOWEL>",
                code = CONTROL.IF_VOWEL
            };
            ptr245 = fconvcodetbl;
            ref fconvcodetbl ptr246 = ref array3[90];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_CONSONANT>",
                code = CONTROL.ELSE_CONSONANT
            };
            ptr246 = fconvcodetbl;
            ref fconvcodetbl ptr247 = ref array3[91];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<END_IF_VOWEL>",
                code = CONTROL.ENDIF_VOWEL
            };
            ptr247 = fconvcodetbl;
            ref fconvcodetbl ptr248 = ref array3[92];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_VOWEL>",
                code = CONTROL.ENDIF_VOWEL
            };
            ptr248 = fconvcodetbl;
            ref fconvcodetbl ptr249 = ref array3[93];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_character_3_MALE>",
                code = CONTROL.IF_CHARACTER_3_MALE
            };
            ptr249 = fconvcodetbl;
            ref fconvcodetbl ptr250 = ref array3[94];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_character_3_MALE>",
                code = CONTROL.ELSE_NOT_CHARACTER_3_MALE
            };
            ptr250 = fconvcodetbl;
            ref fconvcodetbl ptr251 = ref array3[95];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_character_3_MALE>",
                code = CONTROL.ENDIF_CHARACTER_3_MALE
            };
            ptr251 = fconvcodetbl;
            ref fconvcodetbl ptr252 = ref array3[96];
            // "<IF_SING val_4>" to val_8 follow. No val_3 tag appears in this table.
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_4>",
                code = CONTROL.IF_SING_VAL_4
            };
            ptr252 = fconvcodetbl;
            ref fconvcodetbl ptr253 = ref array3[97];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_5>",
                code = CONTROL.IF_SING_VAL_5
            };
            ptr253 = fconvcodetbl;
            ref fconvcodetbl ptr254 = ref array3[98];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_6>",
                code = CONTROL.IF_SING_VAL_6
            };
            ptr254 = fconvcodetbl;
            ref fconvcodetbl ptr255 = ref array3[99];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_7>",
                code = CONTROL.IF_SING_VAL_7
            };
            ptr255 = fconvcodetbl;
            ref fconvcodetbl ptr256 = ref array3[100];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_SING val_8>",
                code = CONTROL.IF_SING_VAL_8
            };
            ptr256 = fconvcodetbl;
            ref fconvcodetbl ptr257 = ref array3[101];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_LAST_LETTER_S>",
                code = CONTROL.IF_LAST_LETTER_S
            };
            ptr257 = fconvcodetbl;
            ref fconvcodetbl ptr258 = ref array3[102];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_LAST_LETTER_S>",
                code = CONTROL.ELSE_NOT_LAST_LETTER_S
            };
            ptr258 = fconvcodetbl;
            ref fconvcodetbl ptr259 = ref array3[103];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_LAST_LETTER_S>",
                code = CONTROL.ENDIF_LAST_LETTER_S
            };
            ptr259 = fconvcodetbl;
            ref fconvcodetbl ptr260 = ref array3[104];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_STR_1_M>",
                code = CONTROL.IF_STR_1_M
            };
            ptr260 = fconvcodetbl;
            ref fconvcodetbl ptr261 = ref array3[105];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_STR_1_F>",
                code = CONTROL.IF_STR_1_F
            };
            ptr261 = fconvcodetbl;
            ref fconvcodetbl ptr262 = ref array3[106];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_STR_1_N>",
                code = CONTROL.IF_STR_1_N
            };
            ptr262 = fconvcodetbl;
            ref fconvcodetbl ptr263 = ref array3[107];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_STR_1>",
                code = CONTROL.ENDIF_STR_1
            };
            ptr263 = fconvcodetbl;
            // The R_VOWEL groups (IF, ELSE_NOT, ENDIF) repeat for HERO, LEADER, MOST_HEROIC,
            // NICKNAME, ITEM_1–5, VAL, VAL_1–5 and STRING_1–5. The same set then repeats with IN_.
            // Each group takes three consecutive slots.
            ref fconvcodetbl ptr264 = ref array3[108];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_HERO>",
                code = CONTROL.IF_R_VOWEL_HERO
            };
            ptr264 = fconvcodetbl;
            ref fconvcodetbl ptr265 = ref array3[109];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_HERO>",
                code = CONTROL.ELSE_NOT_R_VOWEL_HERO
            };
            ptr265 = fconvcodetbl;
            ref fconvcodetbl ptr266 = ref array3[110];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_HERO>",
                code = CONTROL.ENDIF_R_VOWEL_HERO
            };
            ptr266 = fconvcodetbl;
            ref fconvcodetbl ptr267 = ref array3[111];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_LEADER>",
                code = CONTROL.IF_R_VOWEL_LEADER
            };
            ptr267 = fconvcodetbl;
            ref fconvcodetbl ptr268 = ref array3[112];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_LEADER>",
                code = CONTROL.ELSE_NOT_R_VOWEL_LEADER
            };
            ptr268 = fconvcodetbl;
            ref fconvcodetbl ptr269 = ref array3[113];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_LEADER>",
                code = CONTROL.ENDIF_R_VOWEL_LEADER
            };
            ptr269 = fconvcodetbl;
            ref fconvcodetbl ptr270 = ref array3[114];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.IF_R_VOWEL_MOST_HEROIC
            };
            ptr270 = fconvcodetbl;
            ref fconvcodetbl ptr271 = ref array3[115];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.ELSE_NOT_R_VOWEL_MOST_HEROIC
            };
            ptr271 = fconvcodetbl;
            ref fconvcodetbl ptr272 = ref array3[116];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_MOST_HEROIC>",
                code = CONTROL.ENDIF_R_VOWEL_MOST_HEROIC
            };
            ptr272 = fconvcodetbl;
            ref fconvcodetbl ptr273 = ref array3[117];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_NICKNAME>",
                code = CONTROL.IF_R_VOWEL_NICKNAME
            };
            ptr273 = fconvcodetbl;
            ref fconvcodetbl ptr274 = ref array3[118];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_NICKNAME>",
                code = CONTROL.ELSE_NOT_R_VOWEL_NICKNAME
            };
            ptr274 = fconvcodetbl;
            ref fconvcodetbl ptr275 = ref array3[119];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_NICKNAME>",
                code = CONTROL.ENDIF_R_VOWEL_NICKNAME
            };
            ptr275 = fconvcodetbl;
            ref fconvcodetbl ptr276 = ref array3[120];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_1>",
                code = CONTROL.IF_R_VOWEL_ITEM_1
            };
            ptr276 = fconvcodetbl;
            ref fconvcodetbl ptr277 = ref array3[121];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_1
            };
            ptr277 = fconvcodetbl;
            ref fconvcodetbl ptr278 = ref array3[122];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_1>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_1
            };
            ptr278 = fconvcodetbl;
            ref fconvcodetbl ptr279 = ref array3[123];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_2>",
                code = CONTROL.IF_R_VOWEL_ITEM_2
            };
            ptr279 = fconvcodetbl;
            ref fconvcodetbl ptr280 = ref array3[124];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_2
            };
            ptr280 = fconvcodetbl;
            ref fconvcodetbl ptr281 = ref array3[125];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_2>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_2
            };
            ptr281 = fconvcodetbl;
            ref fconvcodetbl ptr282 = ref array3[126];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_3>",
                code = CONTROL.IF_R_VOWEL_ITEM_3
            };
            ptr282 = fconvcodetbl;
            ref fconvcodetbl ptr283 = ref array3[127];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_3
            };
            ptr283 = fconvcodetbl;
            // CFONT_STR_NUM indexes this slot between literals 127 and 129, so it must be 128 for
            // the table to have no gap or overwrite.
            ref fconvcodetbl ptr284 = ref array3[CFONT_STR_NUM];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_3>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_3
            };
            ptr284 = fconvcodetbl;
            ref fconvcodetbl ptr285 = ref array3[129];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_4>",
                code = CONTROL.IF_R_VOWEL_ITEM_4
            };
            ptr285 = fconvcodetbl;
            ref fconvcodetbl ptr286 = ref array3[130];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_4
            };
            ptr286 = fconvcodetbl;
            ref fconvcodetbl ptr287 = ref array3[131];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_4>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_4
            };
            ptr287 = fconvcodetbl;
            ref fconvcodetbl ptr288 = ref array3[132];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_ITEM_5>",
                code = CONTROL.IF_R_VOWEL_ITEM_5
            };
            ptr288 = fconvcodetbl;
            ref fconvcodetbl ptr289 = ref array3[133];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_ITEM_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_ITEM_5
            };
            ptr289 = fconvcodetbl;
            ref fconvcodetbl ptr290 = ref array3[134];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_ITEM_5>",
                code = CONTROL.ENDIF_R_VOWEL_ITEM_5
            };
            ptr290 = fconvcodetbl;
            ref fconvcodetbl ptr291 = ref array3[135];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL>",
                code = CONTROL.IF_R_VOWEL_VAL
            };
            ptr291 = fconvcodetbl;
            ref fconvcodetbl ptr292 = ref array3[136];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL
            };
            ptr292 = fconvcodetbl;
            ref fconvcodetbl ptr293 = ref array3[137];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL>",
                code = CONTROL.ENDIF_R_VOWEL_VAL
            };
            ptr293 = fconvcodetbl;
            ref fconvcodetbl ptr294 = ref array3[138];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_1>",
                code = CONTROL.IF_R_VOWEL_VAL_1
            };
            ptr294 = fconvcodetbl;
            ref fconvcodetbl ptr295 = ref array3[139];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_1
            };
            ptr295 = fconvcodetbl;
            ref fconvcodetbl ptr296 = ref array3[140];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_1>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_1
            };
            ptr296 = fconvcodetbl;
            ref fconvcodetbl ptr297 = ref array3[141];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_2>",
                code = CONTROL.IF_R_VOWEL_VAL_2
            };
            ptr297 = fconvcodetbl;
            ref fconvcodetbl ptr298 = ref array3[142];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_2
            };
            ptr298 = fconvcodetbl;
            ref fconvcodetbl ptr299 = ref array3[143];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_2>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_2
            };
            ptr299 = fconvcodetbl;
            ref fconvcodetbl ptr300 = ref array3[144];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_3>",
                code = CONTROL.IF_R_VOWEL_VAL_3
            };
            ptr300 = fconvcodetbl;
            ref fconvcodetbl ptr301 = ref array3[145];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_3
            };
            ptr301 = fconvcodetbl;
            ref fconvcodetbl ptr302 = ref array3[146];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_3>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_3
            };
            ptr302 = fconvcodetbl;
            ref fconvcodetbl ptr303 = ref array3[147];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_4>",
                code = CONTROL.IF_R_VOWEL_VAL_4
            };
            ptr303 = fconvcodetbl;
            ref fconvcodetbl ptr304 = ref array3[148];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_4
            };
            ptr304 = fconvcodetbl;
            ref fconvcodetbl ptr305 = ref array3[149];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_4>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_4
            };
            ptr305 = fconvcodetbl;
            ref fconvcodetbl ptr306 = ref array3[150];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_VAL_5>",
                code = CONTROL.IF_R_VOWEL_VAL_5
            };
            ptr306 = fconvcodetbl;
            ref fconvcodetbl ptr307 = ref array3[151];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_VAL_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_VAL_5
            };
            ptr307 = fconvcodetbl;
            ref fconvcodetbl ptr308 = ref array3[152];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_VAL_5>",
                code = CONTROL.ENDIF_R_VOWEL_VAL_5
            };
            ptr308 = fconvcodetbl;
            ref fconvcodetbl ptr309 = ref array3[153];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_1>",
                code = CONTROL.IF_R_VOWEL_STRING_1
            };
            ptr309 = fconvcodetbl;
            ref fconvcodetbl ptr310 = ref array3[154];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_1
            };
            ptr310 = fconvcodetbl;
            ref fconvcodetbl ptr311 = ref array3[155];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_1>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_1
            };
            ptr311 = fconvcodetbl;
            ref fconvcodetbl ptr312 = ref array3[156];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_2>",
                code = CONTROL.IF_R_VOWEL_STRING_2
            };
            ptr312 = fconvcodetbl;
            ref fconvcodetbl ptr313 = ref array3[157];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_2
            };
            ptr313 = fconvcodetbl;
            ref fconvcodetbl ptr314 = ref array3[158];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_2>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_2
            };
            ptr314 = fconvcodetbl;
            ref fconvcodetbl ptr315 = ref array3[159];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_3>",
                code = CONTROL.IF_R_VOWEL_STRING_3
            };
            ptr315 = fconvcodetbl;
            ref fconvcodetbl ptr316 = ref array3[160];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_3
            };
            ptr316 = fconvcodetbl;
            ref fconvcodetbl ptr317 = ref array3[161];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_3>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_3
            };
            ptr317 = fconvcodetbl;
            ref fconvcodetbl ptr318 = ref array3[162];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_4>",
                code = CONTROL.IF_R_VOWEL_STRING_4
            };
            ptr318 = fconvcodetbl;
            ref fconvcodetbl ptr319 = ref array3[163];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_4
            };
            ptr319 = fconvcodetbl;
            ref fconvcodetbl ptr320 = ref array3[164];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_4>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_4
            };
            ptr320 = fconvcodetbl;
            ref fconvcodetbl ptr321 = ref array3[165];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_STRING_5>",
                code = CONTROL.IF_R_VOWEL_STRING_5
            };
            ptr321 = fconvcodetbl;
            ref fconvcodetbl ptr322 = ref array3[166];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_STRING_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_STRING_5
            };
            ptr322 = fconvcodetbl;
            ref fconvcodetbl ptr323 = ref array3[167];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_STRING_5>",
                code = CONTROL.ENDIF_R_VOWEL_STRING_5
            };
            ptr323 = fconvcodetbl;
            // The IN_ variants start here, with the same three-slot pattern and the same subject
            // order as the R_VOWEL block above.
            ref fconvcodetbl ptr324 = ref array3[168];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_HERO>",
                code = CONTROL.IF_R_VOWEL_IN_HERO
            };
            ptr324 = fconvcodetbl;
            ref fconvcodetbl ptr325 = ref array3[169];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_HERO>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_HERO
            };
            ptr325 = fconvcodetbl;
            ref fconvcodetbl ptr326 = ref array3[170];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_HERO>",
                code = CONTROL.ENDIF_R_VOWEL_IN_HERO
            };
            ptr326 = fconvcodetbl;
            ref fconvcodetbl ptr327 = ref array3[171];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_LEADER>",
                code = CONTROL.IF_R_VOWEL_IN_LEADER
            };
            ptr327 = fconvcodetbl;
            ref fconvcodetbl ptr328 = ref array3[172];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_LEADER>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_LEADER
            };
            ptr328 = fconvcodetbl;
            ref fconvcodetbl ptr329 = ref array3[173];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_LEADER>",
                code = CONTROL.ENDIF_R_VOWEL_IN_LEADER
            };
            ptr329 = fconvcodetbl;
            ref fconvcodetbl ptr330 = ref array3[174];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.IF_R_VOWEL_IN_MOST_HEROIC
            };
            ptr330 = fconvcodetbl;
            // LINE_NO_END indexes this slot between literals 174 and 176, so it must be 175.
            ref fconvcodetbl ptr331 = ref array3[LINE_NO_END];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_MOST_HEROIC
            };
            ptr331 = fconvcodetbl;
            ref fconvcodetbl ptr332 = ref array3[176];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_MOST_HEROIC>",
                code = CONTROL.ENDIF_R_VOWEL_IN_MOST_HEROIC
            };
            ptr332 = fconvcodetbl;
            ref fconvcodetbl ptr333 = ref array3[177];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.IF_R_VOWEL_IN_NICKNAME
            };
            ptr333 = fconvcodetbl;
            ref fconvcodetbl ptr334 = ref array3[178];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_NICKNAME
            };
            ptr334 = fconvcodetbl;
            ref fconvcodetbl ptr335 = ref array3[179];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_NICKNAME>",
                code = CONTROL.ENDIF_R_VOWEL_IN_NICKNAME
            };
            ptr335 = fconvcodetbl;
            ref fconvcodetbl ptr336 = ref array3[180];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_1
            };
            ptr336 = fconvcodetbl;
            ref fconvcodetbl ptr337 = ref array3[181];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_1
            };
            ptr337 = fconvcodetbl;
            ref fconvcodetbl ptr338 = ref array3[182];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_1
            };
            ptr338 = fconvcodetbl;
            ref fconvcodetbl ptr339 = ref array3[183];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_2
            };
            ptr339 = fconvcodetbl;
            ref fconvcodetbl ptr340 = ref array3[184];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_2
            };
            ptr340 = fconvcodetbl;
            ref fconvcodetbl ptr341 = ref array3[185];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_2
            };
            ptr341 = fconvcodetbl;
            ref fconvcodetbl ptr342 = ref array3[186];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_3
            };
            ptr342 = fconvcodetbl;
            ref fconvcodetbl ptr343 = ref array3[187];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_3
            };
            ptr343 = fconvcodetbl;
            ref fconvcodetbl ptr344 = ref array3[188];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_3
            };
            ptr344 = fconvcodetbl;
            ref fconvcodetbl ptr345 = ref array3[189];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_4
            };
            ptr345 = fconvcodetbl;
            ref fconvcodetbl ptr346 = ref array3[190];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_4
            };
            ptr346 = fconvcodetbl;
            ref fconvcodetbl ptr347 = ref array3[191];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_4
            };
            ptr347 = fconvcodetbl;
            ref fconvcodetbl ptr348 = ref array3[192];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.IF_R_VOWEL_IN_ITEM_5
            };
            ptr348 = fconvcodetbl;
            ref fconvcodetbl ptr349 = ref array3[193];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_ITEM_5
            };
            ptr349 = fconvcodetbl;
            ref fconvcodetbl ptr350 = ref array3[194];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_ITEM_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_ITEM_5
            };
            ptr350 = fconvcodetbl;
            ref fconvcodetbl ptr351 = ref array3[195];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL>",
                code = CONTROL.IF_R_VOWEL_IN_VAL
            };
            ptr351 = fconvcodetbl;
            ref fconvcodetbl ptr352 = ref array3[196];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL
            };
            ptr352 = fconvcodetbl;
            ref fconvcodetbl ptr353 = ref array3[197];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL
            };
            ptr353 = fconvcodetbl;
            ref fconvcodetbl ptr354 = ref array3[198];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_1>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_1
            };
            ptr354 = fconvcodetbl;
            ref fconvcodetbl ptr355 = ref array3[199];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_1
            };
            ptr355 = fconvcodetbl;
            ref fconvcodetbl ptr356 = ref array3[200];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_1
            };
            ptr356 = fconvcodetbl;
            ref fconvcodetbl ptr357 = ref array3[201];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_2>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_2
            };
            ptr357 = fconvcodetbl;
            ref fconvcodetbl ptr358 = ref array3[202];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_2
            };
            ptr358 = fconvcodetbl;
            ref fconvcodetbl ptr359 = ref array3[203];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_2
            };
            ptr359 = fconvcodetbl;
            ref fconvcodetbl ptr360 = ref array3[204];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_3>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_3
            };
            ptr360 = fconvcodetbl;
            ref fconvcodetbl ptr361 = ref array3[205];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_3
            };
            ptr361 = fconvcodetbl;
            ref fconvcodetbl ptr362 = ref array3[206];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_3
            };
            ptr362 = fconvcodetbl;
            ref fconvcodetbl ptr363 = ref array3[207];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_4>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_4
            };
            ptr363 = fconvcodetbl;
            ref fconvcodetbl ptr364 = ref array3[208];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_4
            };
            ptr364 = fconvcodetbl;
            ref fconvcodetbl ptr365 = ref array3[209];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_4
            };
            ptr365 = fconvcodetbl;
            ref fconvcodetbl ptr366 = ref array3[210];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_VAL_5>",
                code = CONTROL.IF_R_VOWEL_IN_VAL_5
            };
            ptr366 = fconvcodetbl;
            ref fconvcodetbl ptr367 = ref array3[211];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_VAL_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_VAL_5
            };
            ptr367 = fconvcodetbl;
            ref fconvcodetbl ptr368 = ref array3[212];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_VAL_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_VAL_5
            };
            ptr368 = fconvcodetbl;
            ref fconvcodetbl ptr369 = ref array3[213];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_1>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_1
            };
            ptr369 = fconvcodetbl;
            ref fconvcodetbl ptr370 = ref array3[214];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_1>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_1
            };
            ptr370 = fconvcodetbl;
            ref fconvcodetbl ptr371 = ref array3[215];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_1>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_1
            };
            ptr371 = fconvcodetbl;
            ref fconvcodetbl ptr372 = ref array3[216];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_2>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_2
            };
            ptr372 = fconvcodetbl;
            ref fconvcodetbl ptr373 = ref array3[217];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_2>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_2
            };
            ptr373 = fconvcodetbl;
            ref fconvcodetbl ptr374 = ref array3[218];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_2>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_2
            };
            ptr374 = fconvcodetbl;
            ref fconvcodetbl ptr375 = ref array3[219];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_3>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_3
            };
            ptr375 = fconvcodetbl;
            ref fconvcodetbl ptr376 = ref array3[220];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_3>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_3
            };
            ptr376 = fconvcodetbl;
            ref fconvcodetbl ptr377 = ref array3[221];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_3>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_3
            };
            ptr377 = fconvcodetbl;
            ref fconvcodetbl ptr378 = ref array3[222];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_4>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_4
            };
            ptr378 = fconvcodetbl;
            ref fconvcodetbl ptr379 = ref array3[223];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_4>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_4
            };
            ptr379 = fconvcodetbl;
            ref fconvcodetbl ptr380 = ref array3[224];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_4>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_4
            };
            ptr380 = fconvcodetbl;
            ref fconvcodetbl ptr381 = ref array3[225];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<IF_R_VOWEL_IN_STRING_5>",
                code = CONTROL.IF_R_VOWEL_IN_STRING_5
            };
            ptr381 = fconvcodetbl;
            ref fconvcodetbl ptr382 = ref array3[226];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ELSE_NOT_R_VOWEL_IN_STRING_5>",
                code = CONTROL.ELSE_NOT_R_VOWEL_IN_STRING_5
            };
            ptr382 = fconvcodetbl;
            ref fconvcodetbl ptr383 = ref array3[227];
            fconvcodetbl = new fconvcodetbl
            {
                cp = "<ENDIF_R_VOWEL_IN_STRING_5>",
                code = CONTROL.ENDIF_R_VOWEL_IN_STRING_5
            };
            ptr383 = fconvcodetbl;
            // Closing entry at index 228, with no tag text and a default code. It is counted in
            // the size of 229.
            ref fconvcodetbl ptr384 = ref array3[228];
            fconvcodetbl = new fconvcodetbl
            {
                cp = string.Empty
            };
            ptr384 = fconvcodetbl;
            FconvCodeTbl_invisi = array3;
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

/*
 * Converts between font control codes (the CONTROL enum) and their text macro forms by scanning
 * lookup tables: the visible and invisible conversion tables first, then FontCodeTbl.
 * StrCatControlCode appends the first matching form, GetStrControlCode collects every form, and
 * GetCodeFromStr finds the earliest macro in a string from a given offset. Each scan stops at a
 * terminator entry (an empty string, a zero byte, or a ProportionalTbl entry whose b and first two
 * offsets are zero), so every table must end with one or the index runs past the array. Also holds
 * the byte-to-code lookups, a fixed texture filename pair, and the enums and structs that the rest
 * of the font class shares.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class font
{
	/// <summary>
	/// The message is logged through Unity's Debug.Log only while the DBGPRINT_FONT always-flag is
	/// set; string.Format runs inside the check, so no formatting work is done when the flag is
	/// off.
	/// </summary>
	public static void myprintf(string fmt, params object[] args)
	{
		if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.DBGPRINT_FONT))
		{
			Debug.Log(string.Format(fmt, args));
		}
	}
	public static void SetFontId(int id)
	{
	}
	/// <summary>
	/// Returns a fixed id and reads no state, so SetFontId has no effect on it.
	/// </summary>
	public static int GetFontId()
	{
		return 3;
	}
	/// <summary>
	/// Appends the text form of code to str and returns the number of characters added, or 0 with
	/// str unchanged when nothing matches. The first match wins in the order visible table,
	/// invisible table, FontCodeTbl, so a code listed in several tables gets the earlier table's
	/// text. NUM_I_NAME_1_VAL_1 returns 0 before any search.
	/// </summary>
	public static int StrCatControlCode(ref string str, font.CONTROL code)
	{
		if (code == font.CONTROL.NUM_I_NAME_1_VAL_1)
		{
			return 0;
		}
		font.fconvcodetbl[][] conv_tbls = new font.fconvcodetbl[][]
		{
			font.FconvCodeTbl_visible,
			font.FconvCodeTbl_invisi
		};
		for (int i = 0; i < conv_tbls.Length; i++)
		{
			// The entry with an empty cp ends the table and is never compared.
			for (int j = 0; conv_tbls[i][j].cp.Length != 0; j++)
			{
				if (code == conv_tbls[i][j].code)
				{
					str += conv_tbls[i][j].cp;
					return conv_tbls[i][j].cp.Length;
				}
			}
		}
		// FontCodeTbl ends at its first entry with an empty str, the same rule as the conversion
		// tables.
		for (int k = 0; 0 < font.FontCodeTbl[k].str.Length; k++)
		{
			if (code == font.FontCodeTbl[k].code)
			{
				str += font.FontCodeTbl[k].str;
				return font.FontCodeTbl[k].str.Length;
			}
		}
		return 0;
	}
	/// <summary>
	/// Unlike StrCatControlCode, this collects every text form of code instead of stopping at the
	/// first. It returns null for NUM_I_NAME_1_VAL_1 or when no form exists, and never an empty
	/// array.
	/// </summary>
	public static string[] GetStrControlCode(font.CONTROL code)
	{
		if (code == font.CONTROL.NUM_I_NAME_1_VAL_1)
		{
			return null;
		}
		List<string> str_list = new List<string>();
		// KAKUSHI_KAIGYOU also has the literal "[-]" form, the one GetCodeFromStr checks for
		// first; it goes at the front of the array.
		if (code == font.CONTROL.KAKUSHI_KAIGYOU)
		{
			str_list.Add("[-]");
		}
		font.fconvcodetbl[][] conv_tbls = new font.fconvcodetbl[][]
		{
			font.FconvCodeTbl_visible,
			font.FconvCodeTbl_invisi
		};
		for (int i = 0; i < conv_tbls.Length; i++)
		{
			for (int j = 0; conv_tbls[i][j].cp.Length != 0; j++)
			{
				// There is no break, so matching entries within a table and across tables are all
				// added, in table order.
				if (code == conv_tbls[i][j].code)
				{
					str_list.Add(conv_tbls[i][j].cp);
				}
			}
		}
		for (int k = 0; 0 < font.FontCodeTbl[k].str.Length; k++)
		{
			if (code == font.FontCodeTbl[k].code)
			{
				str_list.Add(font.FontCodeTbl[k].str);
			}
		}
		if (str_list.Count == 0)
		{
			return null;
		}
		return str_list.ToArray();
	}
	/// <summary>
	/// Ids 0 and 1 map to the two fixed texture file names and return true; any other id sets
	/// filename to empty and returns false. dummy is not read.
	/// </summary>
	public static bool GetFontTexturePack(int dummy, int id, out string filename)
	{
		switch (id)
		{
		case 0:
			filename = "FontTex_s3_europe_Challenge_0.tm2";
			break;
		case 1:
			filename = "FontTex_l3_europe_Challenge_0.tm2";
			break;
		default:
			filename = string.Empty;
			return false;
		}
		return true;
	}
	/// <summary>
	/// Returns the FontCodeTbl index of the first entry whose code is fontno, or 65535 when there
	/// is none, so callers must check for 65535 before indexing with the result. Example: a code
	/// held in entry 4 returns 4.
	/// </summary>
	public static int GetFontCodeTblNo(font.CONTROL fontno)
	{
		for (int i = 0; font.FontCodeTbl[i].str.Length != 0; i++)
		{
			if (fontno == font.FontCodeTbl[i].code)
			{
				return i;
			}
		}
		return 65535;
	}
	/// <summary>
	/// Passes the text of the first FontCodeTbl entry whose code, cast to ushort, equals in_code,
	/// together with its length, to Conversion.strncpy, and returns that length. It returns 0 for a
	/// null out_ptr or no match, so callers must pass an initialized string, even an empty one.
	/// CONTROL values above 65535 wrap in the cast; IF_R_VOWEL_HERO (65536) compares as 0.
	/// </summary>
	private static int WriteMacroFromCode(ushort in_code, ref string out_ptr)
	{
		if (out_ptr == null)
		{
			return 0;
		}
		for (int i = 0; font.FontCodeTbl[i].str.Length > 0; i++)
		{
			if ((ushort)font.FontCodeTbl[i].code == in_code)
			{
				Conversion.strncpy(out out_ptr, font.FontCodeTbl[i].str, font.FontCodeTbl[i].str.Length);
				return font.FontCodeTbl[i].str.Length;
			}
		}
		return 0;
	}
	/// <summary>
	/// The byte widens to ushort, and the result is the ProportionalTbl index or 65535.
	/// </summary>
	private static ushort GetCodeFromByte(byte bt)
	{
		return font.GetLineNoFromByte(bt);
	}
	public static int BinConvFromStr(string src_ptr, ref string dst_ptr)
	{
		return 0;
	}
	public static int GetMacroFromByte(byte in_byte, ref string out_ptr)
	{
		if (out_ptr == null)
		{
			return 0;
		}
		return 1;
	}
	/// <summary>
	/// Linear search of OujiConvTbl_ouji. The table ends at an entry whose _byte is 0, so input
	/// byte 0 never matches and, like any unlisted byte, gives CONTROL.None.
	/// </summary>
	public static font.CONTROL GetFontNoFromOujiByte_ouji(byte in_byte)
	{
		for (int i = 0; font.OujiConvTbl_ouji[i]._byte != 0; i++)
		{
			if (in_byte == font.OujiConvTbl_ouji[i]._byte)
			{
				return font.OujiConvTbl_ouji[i].code;
			}
		}
		return font.CONTROL.None;
	}
	/// <summary>
	/// Codes 0 and SPACE give ' ', KAIGYOU gives '\n', GAIJI35A gives '*', and every other code
	/// falls back to ' '.
	/// </summary>
	public static char GetByteFromCode(ushort code)
	{
		if (code == 0 || code == (ushort)font.CONTROL.SPACE)
		{
			return ' ';
		}
		if (code == (ushort)font.CONTROL.KAIGYOU)
		{
			return '\n';
		}
		if (code == (ushort)font.CONTROL.GAIJI35A)
		{
			return '*';
		}
		return ' ';
	}
	/// <summary>
	/// str_top is line_top itself and the result is its length; a null line_top throws on Length.
	/// </summary>
	public static int GetStrFromLineData(string line_top, out string str_top)
	{
		str_top = line_top;
		return str_top.Length;
	}
	/// <summary>
	/// Finds the macro that starts earliest at or after start. It returns that macro's CONTROL
	/// value, sets find_pos to its index and macro_len to its length. With a null src_ptr or no
	/// match, it returns FONTNO_NOT_FOUND with find_pos int.MaxValue and macro_len 0. start must
	/// lie within 0..src_ptr.Length or IndexOf throws.
	/// </summary>
	public static int GetCodeFromStr(string src_ptr, int start, out int macro_len, out int find_pos)
	{
		int pos;
		int result = (int)font.CONTROL.FONTNO_NOT_FOUND;
		macro_len = 0;
		find_pos = int.MaxValue;
		if (src_ptr == null)
		{
			return result;
		}
		macro_len = 0;
		// "[-]" is checked first, and later candidates must be strictly earlier to replace it, so
		// it wins ties. Example: for "ab[-]c" from 0 the result is KAKUSHI_KAIGYOU with find_pos 2
		// and macro_len 3, unless a table string occurs at index 0 or 1.
		if ((pos = src_ptr.IndexOf("[-]", start)) != -1)
		{
			find_pos = pos;
			macro_len = 3;
			result = (int)font.CONTROL.KAKUSHI_KAIGYOU;
		}
		font.fconvcodetbl[][] conv_tbls = new font.fconvcodetbl[][]
		{
			font.FconvCodeTbl_visible,
			font.FconvCodeTbl_invisi
		};
		for (int i = 0; i < conv_tbls.Length; i++)
		{
			for (int j = 0; conv_tbls[i][j].cp.Length != 0; j++)
			{
				pos = src_ptr.IndexOf(conv_tbls[i][j].cp, start);
				// The strict < keeps the first candidate found at a position, not the longest one,
				// so when one macro is a prefix of another at the same index, table order decides.
				if (pos != -1 && pos < find_pos)
				{
					find_pos = pos;
					macro_len = conv_tbls[i][j].cp.Length;
					result = (int)conv_tbls[i][j].code;
				}
			}
		}
		for (int k = 0; 0 < font.FontCodeTbl[k].str.Length; k++)
		{
			pos = src_ptr.IndexOf(font.FontCodeTbl[k].str, start);
			if (pos != -1 && pos < find_pos)
			{
				find_pos = pos;
				macro_len = font.FontCodeTbl[k].str.Length;
				result = (int)font.FontCodeTbl[k].code;
			}
		}
		return result;
	}
	/// <summary>
	/// Returns the index of the first ProportionalTbl entry whose b equals b, or 65535. The loop
	/// ends only at an entry with b 0 and offset_w[0] and [1] both 0, so an entry with b 0 and a
	/// nonzero offset is still searched and matches input 0. Example: a value in the third entry
	/// gives 2.
	/// </summary>
	public static ushort GetLineNoFromByte(ushort b)
	{
		ushort line_no = 0;
		for (int i = 0; font.ProportionalTbl[i].b != 0 || (font.ProportionalTbl[i].offset_w[0] != 0 || font.ProportionalTbl[i].offset_w[1] != 0); i++)
		{
			if (b == font.ProportionalTbl[i].b)
			{
				return line_no;
			}
			line_no += 1;
		}
		return 65535;
	}
	/// <summary>
	/// Pairs a macro string cp with its code; an entry with an empty cp ends a conversion table.
	/// </summary>
	public struct fconvcodetbl
	{
		public string cp;
		public font.CONTROL code;
	}
	/// <summary>
	/// Entry type for FontCodeTbl; an empty str marks the end of the table.
	/// </summary>
	public struct fontcodetbl
	{
		public string str;
		public font.CONTROL code;
	}
	public enum FONT_MODE
	{
		LARGE,
		SMALL
	}
	public enum ACTIVE_MODE
	{
		NORMAL,
		INACTIVE
	}
	/// <summary>
	/// HELP is pinned to 4, so SYSMES is 5 and values 2 and 3 have no name.
	/// </summary>
	public enum MESWIN
	{
		TALK,
		DUNG,
		HELP = 4,
		SYSMES
	}
	/// <summary>
	/// Values 1 and 7 have no name; BLACK_OUTLINE2 is pinned to 8, so ANTIALIASING is 9 and
	/// TOUCH_NORMAL is 10.
	/// </summary>
	public enum FUCHI
	{
		NONE,
		BLACK_TRANSLUCENT_SHADOW = 2,
		BLACK_OUTLINE,
		BLACK_GRAY_SHADOW,
		BLACK_SHADOW,
		BLACK_TRANSLUCENT_OUTLINE,
		BLACK_OUTLINE2 = 8,
		ANTIALIASING,
		TOUCH_NORMAL
	}
	/// <summary>
	/// Num follows the nine named colors, so its value is 9, their count.
	/// </summary>
	public enum ColorChangeTag
	{
		Def,
		Red,
		Blue,
		Green,
		Gray,
		Yellow,
		Brown,
		Orange,
		Lightblue,
		Num
	}
	/// <summary>
	/// Glyph codes count up from None = 0; from GAIJI01 on, values are pinned in blocks, and the
	/// lookups in this class compare them with table codes and with ushort values.
	/// </summary>
	public enum CONTROL
	{
		None,
		EXCLAMATION,
		SHARP,
		DOLLAR,
		PERCENT,
		AND,
		MARK_1,
		MARUKAKKO_L,
		MARUKAKKO_R,
		ASTERISK,
		PLUS,
		COMMA,
		HYPHEN,
		PERIOD,
		SLASH,
		_0,
		_1,
		_2,
		_3,
		_4,
		_5,
		_6,
		_7,
		_8,
		_9,
		COLON,
		SEMICOLON,
		LESS_THAN,
		EQUAL,
		GREATER_THAN,
		QUESTION,
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M,
		N,
		O,
		P,
		Q,
		R,
		S,
		T,
		U,
		V,
		W,
		X,
		Y,
		Z,
		KAKUKAKKO_L,
		KAKUKAKKO_R,
		UNDERBAR,
		a,
		b,
		c,
		d,
		e,
		f,
		g,
		h,
		i,
		j,
		k,
		l,
		m,
		n,
		o,
		p,
		q,
		r,
		s,
		t,
		u,
		v,
		w,
		x,
		y,
		z,
		NYOROKAKKO_L,
		NYOROKAKKO_R,
		OE,
		RAYA,
		oe,
		INV_EXCLAMATION,
		DBL_BRACE_L,
		DEGREE_MARK,
		PLUSMINUS_MARK,
		STRAIGHT_SINGLE_QUOTE,
		DBL_BRACE_R,
		INV_QUESTION,
		A_ACCENT_GRAVE,
		A_ACCENT_AIGUE,
		A_ACCENT_CIRCONFLEXE,
		A_UMLAUT,
		C_CEDILLE,
		E_ACCENT_GRAVE,
		E_ACCENT_AIGUE,
		E_ACCENT_CIRCONFLEXE,
		E_UMLAUT,
		I_ACCENT_GRAVE,
		I_ACCENT_AIGUE,
		I_ACCENT_CIRCONFLEXE,
		I_UMLAUT,
		N_ENYA,
		O_ACCENT_GRAVE,
		O_ACCENT_AIGUE,
		O_ACCENT_CIRCONFLEXE,
		O_UMLAUT,
		U_ACCENT_GRAVE,
		U_ACCENT_AIGUE,
		U_ACCENT_CIRCONFLEXE,
		U_UMLAUT,
		ss,
		a_ACCENT_GRAVE,
		a_ACCENT_AIGUE,
		a_ACCENT_CIRCONFLEXE,
		a_UMLAUT,
		c_CEDILLE,
		e_ACCENT_GRAVE,
		e_ACCENT_AIGUE,
		e_ACCENT_CIRCONFLEXE,
		e_UMLAUT,
		i_ACCENT_GRAVE,
		i_ACCENT_AIGUE,
		i_ACCENT_CIRCONFLEXE,
		i_UMLAUT,
		n_ENYA,
		o_ACCENT_GRAVE,
		o_ACCENT_AIGUE,
		o_ACCENT_CIRCONFLEXE,
		o_UMLAUT,
		u_ACCENT_GRAVE,
		u_ACCENT_AIGUE,
		u_ACCENT_CIRCONFLEXE,
		u_UMLAUT,
		MARK_11,
		MARK_99G,
		MARK_66,
		MARK_9,
		MARK_6,
		EM_DASH,
		RAYA_DABURI,
		L_ARROW,
		R_ARROW,
		U_ARROW,
		D_ARROW,
		_2WAY_ARROW,
		DOUB_ARROW,
		STAR,
		BLK_STAR,
		SNOW,
		TILDE,
		MUSIC,
		MUSIC2,
		CIRCLE,
		BLK_CIRCLE,
		TRIANGLE,
		BLK_TRIANGLE,
		INV_TRIANGLE,
		INV_BLK_TRIANGLE,
		SQUARE,
		BLK_SQUARE,
		MARU_R,
		TM,
		EN_DASH,
		MARK_99,
		O_ENYA,
		o_ENYA,
		/// <summary>
		/// 64768 is 0xFD00, the start of the pinned high range.
		/// </summary>
		GAIJI01 = 64768,
		GAIJI02,
		GAIJI03,
		GAIJI04,
		GAIJI05,
		GAIJI06,
		GAIJI07,
		GAIJI08,
		GAIJI09,
		GAIJI10,
		GAIJI14 = 64781,
		GAIJI15,
		GAIJI16,
		GAIJI17,
		GAIJI18,
		GAIJI19,
		GAIJI20,
		GAIJI21,
		GAIJI22,
		GAIJI23,
		GAIJI24,
		GAIJI25,
		GAIJI26,
		GAIJI27,
		GAIJI28,
		GAIJI29,
		GAIJI30,
		GAIJI31,
		GAIJI32,
		GAIJI33,
		GAIJI34,
		GAIJI35,
		/// <summary>
		/// Counting from GAIJI14 = 64781 also gives GAIJI35 the value 64802, so GAIJI35 and
		/// GAIJI35A compare equal. GAIJI35B therefore follows GAIJI52 as 64820.
		/// </summary>
		GAIJI35A = 64802,
		GAIJI37 = 64804,
		GAIJI38,
		GAIJI39,
		GAIJI40,
		GAIJI41,
		GAIJI42,
		GAIJI43,
		GAIJI44,
		GAIJI45,
		GAIJI46,
		GAIJI47,
		GAIJI48,
		GAIJI49,
		GAIJI50,
		GAIJI51,
		GAIJI52,
		GAIJI35B,
		GAIJI_END,
		/// <summary>
		/// WAIT_MIN..WAIT_MAX spans 0xFE00..0xFEFF, 256 values, so KAIGYOU is 65280 (0xFF00).
		/// </summary>
		WAIT_MIN = 65024,
		WAIT_MAX = 65279,
		KAIGYOU,
		END,
		SPACE,
		PAGE,
		SE_LOW,
		SE_DEF,
		SE_HIGH,
		CLOSE,
		FRACTION_START,
		FRACTION_BORDER,
		FRACTION_END,
		SET_X,
		COLOR_DEF,
		COLOR_RED,
		COLOR_BLUE,
		COLOR_GREEN,
		COLOR_GRAY,
		WAIT_SHORT,
		WAIT_MIDDLE,
		WAIT_LONG,
		COLOR_YELLOW,
		SPACE_13,
		COLOR_PINCHI,
		COLOR_HINSHI,
		COLOR_DEAD,
		CAP_TOP,
		COLOR_BROWN,
		KAKUSHI_KAIGYOU,
		HYPHEN_SP,
		ELLIPSIS,
		COLON_SP,
		EXCLAMATION_SP,
		QUESTION_SP,
		COLON_SP2,
		COLOR_ORANGE,
		COLOR_LIGHTBLUE,
		IF_STR_1_M = 65344,
		IF_STR_1_F,
		IF_STR_1_N,
		ENDIF_STR_1,
		IF_VOWEL_CHARACTER_1 = 65360,
		ELSE_CONSONANT_CHARACTER_1,
		ENDIF_VOWEL_CHARACTER_1,
		IF_VOWEL_CHARACTER_2,
		ELSE_CONSONANT_CHARACTER_2,
		ENDIF_VOWEL_CHARACTER_2,
		IF_VOWEL_CHARACTER_3,
		ELSE_CONSONANT_CHARACTER_3,
		ENDIF_VOWEL_CHARACTER_3,
		IF_VOWEL_I_NAME_1,
		ELSE_CONSONANT_I_NAME_1,
		ENDIF_VOWEL_I_NAME_1,
		IF_VOWEL_I_NAME_2,
		ELSE_CONSONANT_I_NAME_2,
		ENDIF_VOWEL_I_NAME_2,
		IF_I_NAME_1_M = 65376,
		IF_I_NAME_1_F,
		IF_I_NAME_1_N,
		ENDIF_I_NAME_1,
		IF_I_NAME_2_M,
		IF_I_NAME_2_F,
		IF_I_NAME_2_N,
		ENDIF_I_NAME_2,
		IF_I_NAME_3_M,
		IF_I_NAME_3_F,
		IF_I_NAME_3_N,
		ENDIF_I_NAME_3,
		IF_I_NAME_4_M,
		IF_I_NAME_4_F,
		IF_I_NAME_4_N,
		ENDIF_I_NAME_4,
		IF_I_NAME_5_M,
		IF_I_NAME_5_F,
		IF_I_NAME_5_N,
		ENDIF_I_NAME_5,
		IF_VOWEL_HERO,
		ELSE_VOW_HERO,
		ENDIF_VOW_HERO,
		IF_VOWEL_LEADER,
		ELSE_CONSONANT_LEADER,
		ENDIF_VOWEL_LEADER,
		IF_VOWEL_I_NAME_4,
		ELSE_CONSONANT_I_NAME_4,
		ENDIF_VOWEL_I_NAME_4,
		IF_VOWEL_I_NAME_5,
		ELSE_CONSONANT_I_NAME_5,
		ENDIF_VOWEL_I_NAME_5,
		IF_SING_VAL_1,
		ELSE_NOT_SING,
		ENDIF_SING,
		IF_SOLO,
		ELSE_NOT_SOLO,
		ENDIF_SOLO,
		IF_MALE,
		ELSE_NOT_MALE,
		ENDIF_MALE,
		IF_CHARACTER_2_MALE,
		ELSE_NOT_CHARACTER_2_MALE,
		ENDIF_CHARACTER_2_MALE,
		IF_SING_VAL_2,
		IF_CHARACTER_1_MALE,
		ELSE_NOT_CHARACTER_1_MALE,
		ENDIF_CHARACTER_1_MALE,
		IF_VOWEL,
		ELSE_CONSONANT,
		ENDIF_VOWEL,
		IF_CHARACTER_3_MALE,
		ELSE_NOT_CHARACTER_3_MALE,
		ENDIF_CHARACTER_3_MALE,
		IF_SING_VAL_4,
		IF_SING_VAL_5,
		IF_SING_VAL_6,
		IF_SING_VAL_7,
		IF_SING_VAL_8,
		IF_LAST_LETTER_S,
		ELSE_NOT_LAST_LETTER_S,
		ENDIF_LAST_LETTER_S,
		NUM_I_NAME_1_VAL_1 = 65441,
		DEF_ART_SGL_NOM_I_NAME_2 = 65504,
		INDEF_ART_SGL_ACC_I_NAME_2,
		DEF_ART_SGL_ACC_I_NAME_3,
		INDEF_ART_PLR_I_NAME_1,
		DEF_ART_SGL_ACC_I_NAME_4 = 65520,
		INDEF_ART_SGL_ACC_I_NAME_1,
		DEF_ART_SGL_ACC_I_NAME_1,
		DEF_PLR_I_NAME_1,
		DEF_ART_SGL_ACC_I_NAME_2,
		DEF_ART_SGL_NOM_I_NAME_4,
		DEF_ART_SGL_ACC_I_NAME_5,
		INDEF_SGL_ACC_I_NAME_5,
		DEF_ART_SGL_ACC_STR_1,
		DEF_ART_SGL_NOM_I_NAME_1,
		DEF_SGL_ACC_I_NAME_1,
		INDEF_SGL_NOM_I_NAME_4,
		INDEF_ART_PLR_ACC_I_NAME_1,
		INDEF_SGL_ACC_I_NAME_4,
		INDEF_PLR_ACC_I_NAME_1,
		/// <summary>
		/// Counting from 65520 makes this 65535, the largest ushort and the same number
		/// GetFontCodeTblNo and GetLineNoFromByte return when nothing is found.
		/// </summary>
		FONTNO_NOT_FOUND,
		/// <summary>
		/// From here on, values exceed 65535 and wrap when cast to ushort.
		/// </summary>
		IF_R_VOWEL_HERO,
		ELSE_NOT_R_VOWEL_HERO,
		ENDIF_R_VOWEL_HERO,
		IF_R_VOWEL_LEADER,
		ELSE_NOT_R_VOWEL_LEADER,
		ENDIF_R_VOWEL_LEADER,
		IF_R_VOWEL_MOST_HEROIC,
		ELSE_NOT_R_VOWEL_MOST_HEROIC,
		ENDIF_R_VOWEL_MOST_HEROIC,
		IF_R_VOWEL_NICKNAME,
		ELSE_NOT_R_VOWEL_NICKNAME,
		ENDIF_R_VOWEL_NICKNAME,
		IF_R_VOWEL_ITEM_1,
		ELSE_NOT_R_VOWEL_ITEM_1,
		ENDIF_R_VOWEL_ITEM_1,
		IF_R_VOWEL_ITEM_2,
		ELSE_NOT_R_VOWEL_ITEM_2,
		ENDIF_R_VOWEL_ITEM_2,
		IF_R_VOWEL_ITEM_3,
		ELSE_NOT_R_VOWEL_ITEM_3,
		ENDIF_R_VOWEL_ITEM_3,
		IF_R_VOWEL_ITEM_4,
		ELSE_NOT_R_VOWEL_ITEM_4,
		ENDIF_R_VOWEL_ITEM_4,
		IF_R_VOWEL_ITEM_5,
		ELSE_NOT_R_VOWEL_ITEM_5,
		ENDIF_R_VOWEL_ITEM_5,
		IF_R_VOWEL_VAL,
		ELSE_NOT_R_VOWEL_VAL,
		ENDIF_R_VOWEL_VAL,
		IF_R_VOWEL_VAL_1,
		ELSE_NOT_R_VOWEL_VAL_1,
		ENDIF_R_VOWEL_VAL_1,
		IF_R_VOWEL_VAL_2,
		ELSE_NOT_R_VOWEL_VAL_2,
		ENDIF_R_VOWEL_VAL_2,
		IF_R_VOWEL_VAL_3,
		ELSE_NOT_R_VOWEL_VAL_3,
		ENDIF_R_VOWEL_VAL_3,
		IF_R_VOWEL_VAL_4,
		ELSE_NOT_R_VOWEL_VAL_4,
		ENDIF_R_VOWEL_VAL_4,
		IF_R_VOWEL_VAL_5,
		ELSE_NOT_R_VOWEL_VAL_5,
		ENDIF_R_VOWEL_VAL_5,
		IF_R_VOWEL_STRING_1,
		ELSE_NOT_R_VOWEL_STRING_1,
		ENDIF_R_VOWEL_STRING_1,
		IF_R_VOWEL_STRING_2,
		ELSE_NOT_R_VOWEL_STRING_2,
		ENDIF_R_VOWEL_STRING_2,
		IF_R_VOWEL_STRING_3,
		ELSE_NOT_R_VOWEL_STRING_3,
		ENDIF_R_VOWEL_STRING_3,
		IF_R_VOWEL_STRING_4,
		ELSE_NOT_R_VOWEL_STRING_4,
		ENDIF_R_VOWEL_STRING_4,
		IF_R_VOWEL_STRING_5,
		ELSE_NOT_R_VOWEL_STRING_5,
		ENDIF_R_VOWEL_STRING_5,
		IF_R_VOWEL_IN_HERO,
		ELSE_NOT_R_VOWEL_IN_HERO,
		ENDIF_R_VOWEL_IN_HERO,
		IF_R_VOWEL_IN_LEADER,
		ELSE_NOT_R_VOWEL_IN_LEADER,
		ENDIF_R_VOWEL_IN_LEADER,
		IF_R_VOWEL_IN_MOST_HEROIC,
		ELSE_NOT_R_VOWEL_IN_MOST_HEROIC,
		ENDIF_R_VOWEL_IN_MOST_HEROIC,
		IF_R_VOWEL_IN_NICKNAME,
		ELSE_NOT_R_VOWEL_IN_NICKNAME,
		ENDIF_R_VOWEL_IN_NICKNAME,
		IF_R_VOWEL_IN_ITEM_1,
		ELSE_NOT_R_VOWEL_IN_ITEM_1,
		ENDIF_R_VOWEL_IN_ITEM_1,
		IF_R_VOWEL_IN_ITEM_2,
		ELSE_NOT_R_VOWEL_IN_ITEM_2,
		ENDIF_R_VOWEL_IN_ITEM_2,
		IF_R_VOWEL_IN_ITEM_3,
		ELSE_NOT_R_VOWEL_IN_ITEM_3,
		ENDIF_R_VOWEL_IN_ITEM_3,
		IF_R_VOWEL_IN_ITEM_4,
		ELSE_NOT_R_VOWEL_IN_ITEM_4,
		ENDIF_R_VOWEL_IN_ITEM_4,
		IF_R_VOWEL_IN_ITEM_5,
		ELSE_NOT_R_VOWEL_IN_ITEM_5,
		ENDIF_R_VOWEL_IN_ITEM_5,
		IF_R_VOWEL_IN_VAL,
		ELSE_NOT_R_VOWEL_IN_VAL,
		ENDIF_R_VOWEL_IN_VAL,
		IF_R_VOWEL_IN_VAL_1,
		ELSE_NOT_R_VOWEL_IN_VAL_1,
		ENDIF_R_VOWEL_IN_VAL_1,
		IF_R_VOWEL_IN_VAL_2,
		ELSE_NOT_R_VOWEL_IN_VAL_2,
		ENDIF_R_VOWEL_IN_VAL_2,
		IF_R_VOWEL_IN_VAL_3,
		ELSE_NOT_R_VOWEL_IN_VAL_3,
		ENDIF_R_VOWEL_IN_VAL_3,
		IF_R_VOWEL_IN_VAL_4,
		ELSE_NOT_R_VOWEL_IN_VAL_4,
		ENDIF_R_VOWEL_IN_VAL_4,
		IF_R_VOWEL_IN_VAL_5,
		ELSE_NOT_R_VOWEL_IN_VAL_5,
		ENDIF_R_VOWEL_IN_VAL_5,
		IF_R_VOWEL_IN_STRING_1,
		ELSE_NOT_R_VOWEL_IN_STRING_1,
		ENDIF_R_VOWEL_IN_STRING_1,
		IF_R_VOWEL_IN_STRING_2,
		ELSE_NOT_R_VOWEL_IN_STRING_2,
		ENDIF_R_VOWEL_IN_STRING_2,
		IF_R_VOWEL_IN_STRING_3,
		ELSE_NOT_R_VOWEL_IN_STRING_3,
		ENDIF_R_VOWEL_IN_STRING_3,
		IF_R_VOWEL_IN_STRING_4,
		ELSE_NOT_R_VOWEL_IN_STRING_4,
		ENDIF_R_VOWEL_IN_STRING_4,
		IF_R_VOWEL_IN_STRING_5,
		ELSE_NOT_R_VOWEL_IN_STRING_5,
		ENDIF_R_VOWEL_IN_STRING_5
	}
	public struct RECT
	{
		public RECT(int x_, int y_, int w_, int h_)
		{
			this.x = x_;
			this.y = y_;
			this.w = w_;
			this.h = h_;
		}
		public int x;
		public int y;
		public int w;
		public int h;
	}
	/// <summary>
	/// Pairs a source byte with its code; an entry with _byte 0 ends OujiConvTbl_ouji.
	/// </summary>
	private struct oujiconvtbl
	{
		public oujiconvtbl(font.CONTROL code, byte bt)
		{
			this.code = code;
			this._byte = bt;
		}
		public font.CONTROL code;
		public byte _byte;
	}
	/// <summary>
	/// Entry type for ProportionalTbl, matched on b by GetLineNoFromByte.
	/// </summary>
	private class proportionaltbl
	{
		public proportionaltbl(ushort b, sbyte[] offset_w)
		{
			this.b = b;
			this.offset_w = offset_w;
		}
		public ushort b;
		/// <summary>
		/// The constructor replaces this three-element default with the array it is passed, so the
		/// length depends on the caller; GetLineNoFromByte reads indices 0 and 1, so each array
		/// needs at least two elements.
		/// </summary>
		public sbyte[] offset_w = new sbyte[3];
	}
}

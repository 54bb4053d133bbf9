/*
 * Static helpers that the dialogue system uses to turn script text into display text. They test
 * whether a word starts with a vowel or ends in an s-sound so grammar can be chosen, copy text up
 * to '@' or to the 0xFF01 code, swap readable and colour tags for formal codes, and apply the
 * article and ending tables to tags such as [defm] and [gen]. Tag finders such as
 * WordCommandAnalysis, CheckItem2Code and GetKOKOKO report a position and a length so a caller can
 * step past each tag. Name and code lookups go through tables held by CMessage, font and
 * MessageManager. GetWinRect reads a CMessage to build its frame rectangle, and no method in this
 * class writes to the static tables.
 */
using System.Text;

/// <summary>
/// Static text helpers for the dialogue system. Several methods accept null and return 0, false or
/// null; the index-taking ones expect the index to lie inside the string.
/// </summary>
public static class message
{
    //-------------------------------------------------
    // 定数
    //-------------------------------------------------
    public const int MAKE_MES_STR_SIZE = 800;						// 演出メッセージを作るのに必要なバッファサイズ
    /// <summary>
    /// The item control offsets below count down from 254 and skip from 251 to 242.
    /// GetFontNoFromItemN adds an offset to 0xFB00, so a changed value moves the font code of that
    /// item.
    /// </summary>
    public const int MESWINTBL_MAX = 512;
    public const int MESWINTBL_WORK = 650;

    public const float DQWINCX_DEF = 0.5f;
    /// <summary>
    /// When DQWinCP[1] holds one of these ratios, the flip in GetWinRect makes a larger ratio give
    /// a smaller y. DQWINCY_UPPER 0.25 gives (0.75 - 0.5) * 960 = 240, against -349 for
    /// DQWINCY_LOWER.
    /// </summary>
    public static float DQWINCY_LOWER { get { return (0.86458f); } }
    public static float DQWINCY_UPPER { get { return (0.250000f); } }
    /// <summary>
    /// DQWINCY_DEF returns DQWINCY_LOWER, and DQSHOPWINCY_DEF below returns DQWINCY_DEF, so
    /// changing the lower ratio moves both defaults at once.
    /// </summary>
    public static float DQWINCY_DEF { get { return (DQWINCY_LOWER); } }
    public static uint AUTO_LINE_FEED_LEN_TALK { get { return (600); } }

    /// <summary>
    /// GetWinRect uses these as the text area for MESWIN_TOUCH_BALLOON windows. With FontW 20 the
    /// frame becomes 8 + 20 + 600 + 8 + 20 = 656 wide and 13 + 160 + 13 = 186 tall.
    /// </summary>
    public const int DQ_FIXWIN_W = 600;
    public const int DQ_FIXWIN_H = 160;
    public const int DQ_FIXWIN_GYOU = 3;

    /// <summary>
    /// GetWinRect uses this pair for MESWIN_DQ_FUKIDASHI_SHOP in the same way as the fixed window
    /// pair, so both window kinds get the same frame size while the values match.
    /// </summary>
    public const int DQ_SHOPWIN_W = 600;
    public const int DQ_SHOPWIN_H = 160;

    public const float DQSHOPWINCX_DEF = 0.7f;
    public static float DQSHOPWINCY_DEF { get { return (DQWINCY_DEF); } }
    public static uint AUTO_LINE_FEED_LEN_SHOP { get { return (600); } }

    //
    public const int MES_LINE_NUM = 100;
    public const int MES_STR_NUM = 28;
    public const int MES_STR_LEN = 58;
    /// <summary>
    /// GetFontNoFromItemN accepts item numbers 1 up to this value and indexes
    /// CMessage.ControlItemOffsetTbl with item_no - 1, so the table needs at least this many
    /// entries. The sixteen CONTROL_ITEM offset constants below match this count.
    /// </summary>
    public const int MES_ITEMNO_NUM = 16;
    public const int MES_VALUE2_NUM = 20;
    public const int MES_TAGCOLOR_NUM = 4;
    public const int PAGE_MAX = 24;
    public const int AUTOLINEFEED_SPACEW_MIN = 6;

    // バッファメッセージのコントロールコードオフセット
    public const int CONTROL_ITEM_01_OFST = 254;
    public const int CONTROL_ITEM_02_OFST = 253;
    public const int CONTROL_ITEM_03_OFST = 252;
    public const int CONTROL_ITEM_04_OFST = 251;
    public const int CONTROL_ITEM_05_OFST = 242;
    public const int CONTROL_ITEM_06_OFST = 241;
    public const int CONTROL_ITEM_07_OFST = 240;
    public const int CONTROL_ITEM_08_OFST = 239;
    public const int CONTROL_ITEM_09_OFST = 238;
    public const int CONTROL_ITEM_10_OFST = 237;
    public const int CONTROL_ITEM_11_OFST = 236;
    public const int CONTROL_ITEM_12_OFST = 235;
    public const int CONTROL_ITEM_13_OFST = 234;
    public const int CONTROL_ITEM_14_OFST = 233;
    public const int CONTROL_ITEM_15_OFST = 232;
    public const int CONTROL_ITEM_16_OFST = 231;

    //
    public const float FONT_DRAW_SPEED_DEF = 0f;
    public const float HALF_FONT_W_PERCENT_DEF = 0.55f;
    public const int TALK_WIN_OFFSET_L = -8;

    public const int ITEM_NAME_LEN = 128;
    public const int ONE_COMMAND_LEN = 32;

    // メッセージウィンドウ
    public const int MESWIN_NOTHING = 0;
    /// <summary>
    /// GetWinRect computes its own rectangle only for modes 9, 1 and 2. Any other mode, such as
    /// MESWIN_CLOSEDCAPTION or MESWIN_TOUCH_NORMAL, keeps the rectangle produced by SetAbsWinData.
    /// </summary>
    public const int MESWIN_DQ_FUKIDASHI = 1;
    public const int MESWIN_DQ_FUKIDASHI_SHOP = 2;
    public const int MESWIN_CLOSEDCAPTION = 7;
    /// <summary>
    /// MESWIN_TOUCH_BALLOON below shares the value 9 with this mode, and MESWIN_DQ_FUKIDASHI_NEW
    /// shares 1 with MESWIN_DQ_FUKIDASHI, so a comparison against one name also matches the other.
    /// </summary>
    public const int MESWIN_DQ_FUKIDASHI_2 = 9;				// 古いインタフェイスウィンドウ
    public const int MESWIN_DQ_FUKIDASHI_NEW = 1;					// ★ 本体会話ウィンドウ
    public const int MESWIN_TOUCH_NORMAL = 10;					// ★ 本体会話ウィンドウ
    public const int MESWIN_TOUCH_BALLOON = 9;					// ★ 本体会話ウィンドウ

    // 名前タグ
    public const string TAG_CAPHERO = "<Cap><hero>";
    /// <summary>
    /// A Cap tag is a separate prefix in front of the plain tag. At a start where
    /// "&lt;Cap&gt;&lt;hero&gt;" sits, only the Cap test in CheckKyousyu matches, and its returned
    /// length of 11 covers both parts.
    /// </summary>
    public const string TAG_HERO = "<hero>";
    public const string TAG_CAPLEADER = "<Cap><leader>";
    public const string TAG_LEADER = "<leader>";
    public const string TAG_CAPMOSTHEROIC = "<Cap><most_heroic>";
    public const string TAG_MOSTHEROIC = "<most_heroic>";
    public const string TAG_CAPNICKNAME = "<Cap><nickname>";
    public const string TAG_NICKNAME = "<nickname>";

    public enum WINDOW_KIND
    {
        NORMAL = 0,
        BROWN,
    }

    public enum FONT_DRAW_MODE
    {
        NORMAL = 0,
        SUDDEN,
    }

    // 語尾変換コード
    private const byte _non = 1;
    /// <summary>
    /// StrCopy_NounConv_core turns each code into a suffix: _non adds nothing, _ap an apostrophe,
    /// then "en", "es", "s", "n" and "r" in that order. Any other value appends "[" instead, so a
    /// table row must use only these seven codes.
    /// </summary>
    private const byte _ap = 2;
    private const byte _en = 3;
    private const byte _es = 4;
    private const byte _s = 5;
    private const byte _n = 6;
    private const byte _r = 7;
    /// <summary>
    /// Article modes for GetKOKOKO_DATA. CheckItem2Code returns the same numbers 0..3 as out_art,
    /// so the order of these members has to stay as it is.
    /// </summary>
    public enum MODE
    {
        INDEF_ART_SGL = 0,
        DEF_ART_SGL = 1,
        SGL = 2,
        PLR = 3,
        /// <summary>
        /// DEF_PLR and INDEF_SGL lie outside the 0..3 range that CheckItem2Code produces and that
        /// the GetKOKOKO_DATA rows use.
        /// </summary>
        DEF_PLR = 4,
        INDEF_SGL = 5
    }

    // 冠詞コード
    private const int _der_ = 1;
    /// <summary>
    /// StrCopy_ArtConv_core maps each code to one German article word plus a trailing space. The
    /// value 0 is not among the codes, so a zero in an article table row would reach the default
    /// branch and write "[".
    /// </summary>
    private const int _des_ = 2;
    private const int _dem_ = 3;
    private const int _den_ = 4;
    private const int _die_ = 5;
    private const int _das_ = 6;
    private const int _ein_ = 7;
    private const int _eines_ = 8;
    private const int _einem_ = 9;
    private const int _einen_ = 10;
    private const int _eine_ = 11;
    private const int _einer_ = 12;

    //
    private static message.nountbl[] nounTbl = new message.nountbl[]
    {
        new message.nountbl("[g']", 4, _non, _non, _ap, _ap, _non, _non, _non, _non),
        new message.nountbl("[gen]", 5, _non, _non, _en, _en, _non, _non, _non, _non),
        new message.nountbl("[ges]", 5, _non, _non, _es, _es, _non, _non, _non, _non),
        new message.nountbl("[gs]", 4, _non, _non, _s, _s, _non, _non, _non, _non),
        new message.nountbl("[sgl_inf_1]", 11, _non, _non, _n, _n, _n, _n, _n, _n),
        new message.nountbl("[sgl_inf_2]", 11, _non, _non, _en, _en, _en, _en, _en, _en),
        new message.nountbl("[sgl_inf_3]", 11, _non, _non, _s, _s, _en, _en, _en, _en),
        new message.nountbl("[adjm]", 6, _non, _r, _n, _n, _n, _n, _n, _n),
        new message.nountbl("[adjn]", 6, _non, _s, _n, _n, _n, _n, _non, _s),
        new message.nountbl("[adjf]", 6, _non, _non, _n, _n, _n, _n, _non, _non),
        new message.nountbl("[adjp]", 6, _n, _non, _n, _r, _n, _n, _n, _non),

        new message.nountbl("[plr_inf_1]", 11, _non, _non, _non, _n, _n, _n, _non, _non),
        // 本体が独自に使用しているコマンドのようだ
        new message.nountbl("[dn]", 4, _non, _non, _non, _non, _n, _n, _non, _non),
    };

    // 冠詞変換テーブル
    private static message.arttbl[] artTbl = new message.arttbl[]
    {
        new message.arttbl("[defm]", 6, _der_, _des_, _dem_, _den_),
        new message.arttbl("[deff]", 6, _die_, _der_, _der_, _die_),
        new message.arttbl("[defn]", 6, _das_, _des_, _dem_, _das_),
        new message.arttbl("[defplr]", 8, _die_, _der_, _den_, _die_),
        new message.arttbl("[indefm]", 8, _ein_, _eines_, _einem_, _einen_),
        new message.arttbl("[indeff]", 8, _eine_, _einer_, _einer_, _eine_),
        new message.arttbl("[indefn]", 8, _ein_, _eines_, _einem_, _ein_)
    };
    //-------------------------------------------------
    // 構造体
    //-------------------------------------------------
    public struct FontData
    {
        public font.CONTROL no;

        public void Reset()
        {
            no = font.CONTROL.None;
        }
    }

    /**
    冠詞変換用構造体
    */
    private class nountbl
    {
        /// <summary>
        /// len holds the command length, for example 5 for "[gen]", but both scanning loops step
        /// past a tag with command.Length rather than len, so the two values must agree only for
        /// readers of len.
        /// </summary>
        public string command;
        public byte len;
        /// <summary>
        /// The eight endings are indexed as first parameter * 2 + second parameter in
        /// StrCopy_NounConv_core. For [adjm], index 1 holds _r, so an adjective stem followed by
        /// [adjm] gets "r" in that slot and nothing in slot 0.
        /// </summary>
        public byte[] data;
        public nountbl(string cmd, byte _len
        , byte data0, byte data1, byte data2, byte data3, byte data4
        , byte data5, byte data6, byte data7)
        {
            command = cmd;
            len = _len;
            // The array size of 8 fixes the valid index range. The first parameter of the ending
            // pass must therefore be 0..3 and the second 0..1, or the switch lookup goes out of
            // range.
            data = new byte[8];
            data[0] = data0;
            data[1] = data1;
            data[2] = data2;
            data[3] = data3;
            data[4] = data4;
            data[5] = data5;
            data[6] = data6;
            data[7] = data7;
        }
    };

    /// <summary>
    /// Row of the article table. data always has exactly 4 entries.
    /// </summary>
    private class arttbl
    {
        public string command;
        public byte len;
        /// <summary>
        /// StrCopy_ArtConv_core indexes this array directly with its param3, so param3 must be
        /// 0..3. For [defm], the four entries give der, des, dem and den in that order.
        /// </summary>
        public byte[] data;
        public arttbl(string cmd, byte _len, byte data0, byte data1, byte data2, byte data3)
        {
            command = cmd;
            len = _len;
            data = new byte[4];
            data[0] = data0;
            data[1] = data1;
            data[2] = data2;
            data[3] = data3;
        }
    };

    private struct GetKOKOKO_Data
    {
        public string name;
        public int n;
        public message.MODE art;
    }

    /// <summary>
    /// Tags that GetKOKOKO looks for. n is the item slot 1..5, and art is the article mode that
    /// goes with the tag.
    /// </summary>
    private static readonly GetKOKOKO_Data[] GetKOKOKO_DATA = new message.GetKOKOKO_Data[]
    {
        new message.GetKOKOKO_Data() { name = "<INDEF_ART_SGL_I_NAME_1>", n = 1, art = message.MODE.INDEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<INDEF_ART_SGL_I_NAME_2>", n = 2, art = message.MODE.INDEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<INDEF_ART_SGL_I_NAME_3>", n = 3, art = message.MODE.INDEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<INDEF_ART_SGL_I_NAME_4>", n = 4, art = message.MODE.INDEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<INDEF_ART_SGL_I_NAME_5>", n = 5, art = message.MODE.INDEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<DEF_ART_SGL_I_NAME_1>", n = 1, art = message.MODE.DEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<DEF_ART_SGL_I_NAME_2>", n = 2, art = message.MODE.DEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<DEF_ART_SGL_I_NAME_3>", n = 3, art = message.MODE.DEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<DEF_ART_SGL_I_NAME_4>", n = 4, art = message.MODE.DEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<DEF_ART_SGL_I_NAME_5>", n = 5, art = message.MODE.DEF_ART_SGL },
        new message.GetKOKOKO_Data() { name = "<SGL_I_NAME_1>", n = 1, art = message.MODE.SGL },
        new message.GetKOKOKO_Data() { name = "<SGL_I_NAME_2>", n = 2, art = message.MODE.SGL },
        new message.GetKOKOKO_Data() { name = "<SGL_I_NAME_3>", n = 3, art = message.MODE.SGL },
        new message.GetKOKOKO_Data() { name = "<SGL_I_NAME_4>", n = 4, art = message.MODE.SGL },
        new message.GetKOKOKO_Data() { name = "<SGL_I_NAME_5>", n = 5, art = message.MODE.SGL },
        new message.GetKOKOKO_Data() { name = "<PLR_I_NAME_1>", n = 1, art = message.MODE.PLR },
        new message.GetKOKOKO_Data() { name = "<PLR_I_NAME_2>", n = 2, art = message.MODE.PLR },
        new message.GetKOKOKO_Data() { name = "<PLR_I_NAME_3>", n = 3, art = message.MODE.PLR },
        new message.GetKOKOKO_Data() { name = "<PLR_I_NAME_4>", n = 4, art = message.MODE.PLR },
        new message.GetKOKOKO_Data() { name = "<PLR_I_NAME_5>", n = 5, art = message.MODE.PLR },
    };

    //-------------------------------------------------
    // 関数
    //-------------------------------------------------
    // 母音、子音チェック関連
    // 文字列用
    public static bool IsSeStr(
    string str)   // 入力文字列
    {
        // The result is true only when the string begins with "<se_". A "<se_" found later in the
        // string does not count, because the test needs IndexOf to return 0. Null and empty
        // strings both give false before any search.
        if (str == null)
        {
            return false;
        }

        if (str == string.Empty)
        {
            return false;
        }

        if (str.IndexOf("<se_") == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Wraps every '?' and '!' as "&lt;?&gt;" and "&lt;!&gt;" unless the previous character is
    /// '&lt;', so a tag that is already wrapped is not wrapped again. dst_ptr must be non-null on
    /// entry even though it is overwritten. For example, "Hi?" becomes "Hi&lt;?&gt;" and the method
    /// returns 5.
    /// </summary>
    public static int WriteStr_ConvQuEx(
        string src_ptr,			// 入力文字列
        ref string dst_ptr)		// 出力文字列
    {
        if (src_ptr == null || dst_ptr == null)
        {
            return 0;
        }

        int i = 0;
        // dst_ptr is reset here, so any text the caller passed in is discarded and only its
        // non-null state matters.
        dst_ptr = string.Empty;

        while (i < src_ptr.Length)
        {
            // The look-back reads the source, not the output. A '?' that follows '<' in the source
            // is copied as it is, so "<?>" comes out unchanged. "?!" becomes "<?><!>", because
            // neither mark follows a '<'.
            if (src_ptr[i] == '?' && (i == 0 || src_ptr[i - 1] != '<'))
            {
                dst_ptr = dst_ptr + "<?>";
                i++;
            }
            else if (src_ptr[i] == '!' && (i == 0 || src_ptr[i - 1] != '<'))
            {
                dst_ptr = dst_ptr + "<!>";
                i++;
            }
            else
            {
                dst_ptr = dst_ptr + src_ptr[i];
                i++;
            }
        }

        return dst_ptr.Length;
    }


    /// <summary>
    /// True when the character at start is a Latin letter other than e/i/o/u, which means 'y'
    /// counts as a consonant. Digits, symbols, tags and non-ASCII letters give false. start must be
    /// a valid index.
    /// </summary>
    public static bool CheckConsonantOne_str(
    string str,      // 入力文字列
    int start)    // チェック開始
    {
        if (str == null)
        {
            return false;
        }

        char c = str[start];

        // The strict '<' excludes 'a' itself, which then falls through to false, the same result a
        // vowel would get.
        if ('a' < c && c <= 'z')
        {
            if (c != 'e' && c != 'i' && c != 'o' && c != 'u')
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if ('A' < c && c <= 'Z')
        {
            if (c != 'E' && c != 'I' && c != 'O' && c != 'U')
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /*
      文字列の頭が母音で始まるかを判定する関数
      母音でなければ0, 1文字の母音なら1, タグ表記の母音なら4を返す
    */
    public static int CheckVowelOne_str(
        string str,			// 入力文字列
        int start)		// チェック開始
    {
        if (str == null)
        {
            return 0;
        }

        // start must be a valid index. For a '<', the method reads up to start + 3, so a tag cut
        // off at the end of the string can throw.
        char c = str[start];

        if (c == 'A' || c == 'E' || c == 'I' || c == 'O' || c == 'U' ||
                c == 'a' || c == 'e' || c == 'i' || c == 'o' || c == 'u')
            return 1;
        else if (c == '<')
        {
            // Two tag shapes count as a vowel start. The first is a four-character accent tag such
            // as "<`a>" or "<:U>", where one of ` ' ^ : sits before a vowel and a '>' closes it.
            // The second is one of the fixed tags <OE>, <oe>, <~O> and <~o>. Both shapes return 4,
            // which is also their length.
            c = str[start + 1];
            // コードを解決
            if (c == '`' || c == '\'' || c == '^' || c == ':')
            {
                c = str[start + 2];
                if (c == 'A' || c == 'E' || c == 'I' || c == 'O' || c == 'U' ||
                        c == 'a' || c == 'e' || c == 'i' || c == 'o' || c == 'u')
                {
                    if (str[start + 3] == '>')
                    {
                        return 4;
                    }
                }
            }
            // いろんな文字使用時にはここに判定処理を追加する
            if (str.IndexOf("<OE>", start) == start)
            {
                return 4;
            }
            else if (str.IndexOf("<oe>", start) == start)
            {
                return 4;
            }
            else if (str.IndexOf("<~O>", start) == start)
            {
                return 4;
            }
            else if (str.IndexOf("<~o>", start) == start)
            {
                return 4;
            }
        }

        return 0;
    }


    //
    public static bool CheckVowelTwo_str(
    string str,      // 入力文字列
    int start)    // チェック開始
    {
        if (str == null)
        {
            return false;
        }

        // A 'Y' or 'y' followed by a consonant counts as a vowel start. "Yttrium" gives true
        // because 't' is a consonant, while "Yes" gives false because of the 'e'. start + 1 must
        // be a valid index whenever the character at start is 'Y'.
        if (str[start] != 'Y' && str[start] != 'y')
        {
            return false;
        }

        return CheckConsonantOne_str(str, start + 1);
    }

    /// <summary>
    /// True when the word at start is one of the fixed names, the registered hero name or a
    /// registered monster team name, and that name begins with 'h' or 'H'. These names are treated
    /// as starting with a vowel. The registered names are read again on every call.
    /// </summary>
    public static bool CheckVowelThree_str(
        string str,      // 入力文字列
        int start)    // チェック開始
    {
        // The hero name and the team names are fetched before the first character is checked, so
        // both lookups run even when str starts with neither 'h' nor 'H'. registnamebuf has two
        // slots, and the returned monstercnt then acts as the number of slots to check.
        string namebuf = user_param.GetNameregistUnit(0);
        string[] registnamebuf = new string[] { string.Empty, string.Empty };

        int monstercnt = user_monsteam.GetMonsterTeamRegistName(registnamebuf);

        if (str[start] == 'h')
        {
            // Each fixed name is a prefix test only, so a word that starts with "herbe" also
            // matches, for example "herbes". The comparison is case-sensitive, which is why each
            // letter case has its own list.
            if (str.IndexOf("herbe", start) == start)     // トロデーちゃん
            {
                return true;
            }

            if (str.IndexOf("hippovol", start) == start)  // オヴェちゃん
            {
                return true;
            }

            // The hero name is compared only when its first letter equals the branch letter. A
            // registered name that starts with 'H' is therefore checked only in the upper-case
            // branch below.
            if (namebuf[0] == 'h')
            {
                if (str.IndexOf(namebuf, start) == start)
                {
                    return true;
                }
            }

            // monstercnt limits how many of the two registered slots are checked. An empty slot is
            // skipped before its first character is read.
            if (0 < monstercnt && 0 < registnamebuf[0].Length)
            {
                if (registnamebuf[0][0] == 'h')
                {
                    if (str.IndexOf(registnamebuf[0], start) == start)
                    {
                        return true;
                    }
                }

                if (1 < monstercnt && 0 < registnamebuf[1].Length)
                {
                    if (registnamebuf[1][0] == 'h')
                    {
                        if (str.IndexOf(registnamebuf[1], start) == start)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        // This branch repeats the same steps with its own fixed list. At most one of the two
        // branches runs per call, because str[start] can equal only one of the two letters.
        if (str[start] == 'H')
        {
            if (str.IndexOf("Hachzilla", start) == start)    // ハチたん
            {
                return true;
            }

            if (str.IndexOf("Hazel", start) == start)     // 兄貴
            {
                return true;
            }

            if (str.IndexOf("Hev", start) == start)       // へヴィたん
            {
                return true;
            }

            if (str.IndexOf("Hori", start) == start)      // ホイミちゃん
            {
                return true;
            }

            if (namebuf[0] == 'H')
            {
                if (str.IndexOf(namebuf, start) == start)
                {
                    return true;
                }
            }

            if (0 < monstercnt && 0 < registnamebuf[0].Length)
            {
                if (registnamebuf[0][0] == 'H')
                {
                    if (str.IndexOf(registnamebuf[0], start) == start)
                    {
                        return true;
                    }
                }

                if (1 < monstercnt && 0 < registnamebuf[1].Length)
                {
                    if (registnamebuf[1][0] == 'H')
                    {
                        if (str.IndexOf(registnamebuf[1], start) == start)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks run from most to least specific: the name list, then 'Y' followed by a consonant,
    /// then a plain or tagged vowel. The first check that matches decides the result.
    /// </summary>
    public static bool CheckVowel(
        string str0,   // 入力文字列
        int start)  // チェック開始
    {
        if (str0 == null)
        {
            return false;
        }

        bool result = false;

        if (!result)
        {
            // CheckVowelThree_str has no null check of its own and relies on the null test above.
            result = CheckVowelThree_str(str0, start);
        }  // 母音は３文字あって、音が母音でなくても母音扱いしちまう奴を場所引数にして

        if (!result)
        {
            result = CheckVowelTwo_str(str0, start);
        }  // 母音は２文字で、音は子音でも母音扱いしちまう奴を場所引数にして
        if (!result)
        {
            // CheckVowelOne_str returns a tag length of 1 or 4. Only whether that length is
            // non-zero matters here, so a caller that needs the length must call CheckVowelOne_str
            // itself.
            result = (0 != CheckVowelOne_str(str0, start));
        }

        return result;
    }

    // ローカル版
    // checkVowel()をless版でも使用できるように
    public static bool CheckRVowel(char target)
    {
        // lang_func.IsVowel decides which characters count as vowels. The string and int overloads
        // below both end in this call with a single character.
        return lang_func.IsVowel(target);
    }

    /// <summary>
    /// Tests only the last character. An empty string throws.
    /// </summary>
    public static bool CheckRVowel(string str)
    {
        return (CheckRVowel(str[str.Length - 1]));
    }

    public static bool CheckRVowel(int num)
    {
        // For an int, the test looks at its last decimal digit, for example 25 tests '5'.
        return (CheckRVowel(num.ToString()));
    }

    /// <summary>
    /// This follows the same pattern as CheckRVowel but goes through lang_func.IsVowelIn. The
    /// string form tests the last character and the int form tests the last decimal digit, so the
    /// string must not be empty.
    /// </summary>
    public static bool CheckRVowelIn(char target)
    {
        return (lang_func.IsVowelIn(target));
    }

    public static bool CheckRVowelIn(string str)
    {
        return (CheckRVowelIn(str[str.Length - 1]));
    }

    public static bool CheckRVowelIn(int num)
    {
        return (CheckRVowelIn(num.ToString()));
    }


    public static int CheckVowelOne_bin(ushort code)
    {
        return (0);
    }

    public static int CheckConsonantOne_bin(
        ushort code)	// チェック開始
    {
        return 0;
    }

    //
    public static bool CheckLastLetterS(string str0, int pos)
    {
        if (str0 == null)
        {
            return false;
        }

        // The character at pos is tested directly. For "Haus" with pos 3, the 's' gives true. A
        // '>' at pos starts the tag tests below. For "Fu<ss>" with pos 5, the method looks for
        // "<ss>" starting at index 2.
        char c = str0[pos];

        if (c == 's' || c == 'z' || c == 'x' || c == 'S' || c == 'Z' || c == 'X')
        {
            return true;
        }

        if (c != '>')
        {
            return false;
        }

        // The tag must fit before pos: "<ss>" needs 3 earlier characters and "<SCHARFEN_S>" needs
        // 11. These guards also keep the IndexOf start from going negative.
        if (pos < 3)
        {
            return false;
        }

        if (str0.IndexOf("<ss>", pos - 3) == pos - 3)
        {
            return true;
        }

        if (pos < 11)
        {
            return false;
        }

        if (str0.IndexOf("<SCHARFEN_S>", pos - 11) == pos - 11)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// In French a count of 0 is grammatically singular. Every other language treats only 1 as
    /// singular.
    /// </summary>
    public static bool CheckSingVal(int val)
    {
        if (lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_FRA && val == 0)
        {
            return (true);
        }

        // Outside French, 0 and negative values also give false, because only an exact 1 passes.
        return (val == 1);   // その他の言語は１のときが単数
    }

    /// <summary>
    /// Copies up to and including the first '@'. Comments are dropped from their marker through the
    /// newline that ends them. The return value counts the characters kept, including '@', not the
    /// characters consumed.
    /// </summary>
    public static int StrCopy(
        string src_ptr,		// 入力文字列
        ref string dst_ptr)		// 出力文字列（@までコピー）
    {
        if (src_ptr == null || dst_ptr == null)
        {
            return 0;
        }

        // dst_ptr must be non-null on entry, but its old text is replaced by the buffer at the
        // end.
        StringBuilder buffer = new StringBuilder();

        int i = 0;
        int j = 0;

        while (i < src_ptr.Length)
        {
            // The scan stops at the first '@' after copying it, and text beyond it is not read.
            // "ab@cd" gives "ab@" and a return value of 3. A source with no '@' is copied whole,
            // minus its comments.
            if (src_ptr[i] == '@')
            {
                buffer.Append(src_ptr[i]);
                j++;
                break;
            }
            else if (CMessage.IsCommentStr(src_ptr, i))
            {
                // コメントは、\n でコメント終了なのでそこまでとばす
                i += 2;

                while (i < src_ptr.Length)
                {
                    if (src_ptr[i] == '\n')
                    {
                        i++;
                        break;
                    }

                    i++;
                }

                continue;
            }
            else
            {
                buffer.Append(src_ptr[i]);

                i++;
                j++;
            }
        }

        dst_ptr = buffer.ToString();

        return j;
    }


    /// <summary>
    /// Copies until the 0xFF01 terminator or the end of src. With end_flg set, the method writes
    /// 0xFF01 after the copied data, so dst must be at least one longer than the data copied. The
    /// return value includes the terminator.
    /// </summary>
    public static int BinCopy(
    int[] src_ptr,		// 入力文字列
    int[] dst_ptr,		// 出力文字列（@までコピーした後に終端コード入り）
    bool end_flg)		// 終端をコピーするか否かのフラグ
    {
        if (src_ptr == null || dst_ptr == null)
        {
            return 0;
        }

        int i = 0;

        // i keeps its value after the loop, so it is either the index of the 0xFF01 or src.Length.
        // For src {10, 20, 0xFF01, 30}, two values are copied. With end_flg set, dst[2] becomes
        // 0xFF01 and the method returns 3; without it, the method returns 2. The value 30 after
        // the terminator is never read.
        for (i = 0; i < src_ptr.Length; i++)
        {
            // バイナリ文字列終了の判断
            if (src_ptr[i] == 0xFF01)
            {
                break;
            }

            dst_ptr[i] = src_ptr[i];
        }

        if (end_flg != false)
        {
            dst_ptr[i] = 0xFF01;
            i++;
        }

        return i;
    }

    // 共通→バッファ変換(未対応番号):65535

    public static int GetControlNo(
    int base_no,
    int n)
    {
        // The method maps a base control code and a variant number n to the code for that variant,
        // and n 1 returns the base itself. The step differs between groups: 65360 with n 2 gives
        // 65363, a step of 3, while 65376 with n 2 gives 65380, a step of 4. An n a group lacks,
        // such as 3 for 65369, falls out of the inner switch to the break and reaches the 65535
        // result.
        switch (base_no)
        {
            case 65360:
                {
                    switch (n)
                    {
                        case 1:
                            return 65360;
                        case 2:
                            return 65363;
                        case 3:
                            return 65366;
                    }
                }
                break;
            case 65361:
                {
                    switch (n)
                    {
                        case 1:
                            return 65361;
                        case 2:
                            return 65364;
                        case 3:
                            return 65367;
                    }
                }
                break;
            case 65362:
                {
                    switch (n)
                    {
                        case 1:
                            return 65362;
                        case 2:
                            return 65365;
                        case 3:
                            return 65368;
                    }
                }
                break;
            case 65369:
                {
                    switch (n)
                    {
                        case 1:
                            return 65369;
                        case 2:
                            return 65372;
                        case 4:
                            return 65402;
                        case 5:
                            return 65405;
                    }
                }
                break;
            case 65370:
                {
                    switch (n)
                    {
                        case 1:
                            return 65370;
                        case 2:
                            return 65373;
                        case 4:
                            return 65403;
                        case 5:
                            return 65406;
                    }
                }
                break;
            case 65371:
                {
                    switch (n)
                    {
                        case 1:
                            return 65371;
                        case 2:
                            return 65374;
                        case 4:
                            return 65404;
                        case 5:
                            return 65407;
                    }
                }
                break;
            case 65376:
                {
                    switch (n)
                    {
                        case 1:
                            return 65376;
                        case 2:
                            return 65380;
                        case 3:
                            return 65384;
                        case 4:
                            return 65388;
                        case 5:
                            return 65392;
                    }
                }
                break;
            case 65377:
                {
                    switch (n)
                    {
                        case 1:
                            return 65377;
                        case 2:
                            return 65381;
                        case 3:
                            return 65385;
                        case 4:
                            return 65389;
                        case 5:
                            return 65393;
                    }
                }
                break;
            case 65378:
                {
                    switch (n)
                    {
                        case 1:
                            return 65378;
                        case 2:
                            return 65382;
                        case 3:
                            return 65386;
                        case 4:
                            return 65390;
                        case 5:
                            return 65394;
                    }
                }
                break;
            case 65379:
                {
                    switch (n)
                    {
                        case 1:
                            return 65379;
                        case 2:
                            return 65383;
                        case 3:
                            return 65387;
                        case 4:
                            return 65391;
                        case 5:
                            return 65395;
                    }
                }
                break;
            // These four bases accept only n 1 and return themselves. Any other n for them gives
            // 65535.
            case 65344:
            case 65345:
            case 65346:
            case 65347:
                {
                    switch (n)
                    {
                        case 1:
                            return (base_no);
                    }
                }
                break;
            // This group lists n 1, 2 and 4 to 8 with no entry for 3. Its n 2 result, 65420, is
            // also one of the codes that CheckBranchCommand reports.
            case 65408:
                {
                    switch (n)
                    {
                        case 1:
                            return 65408;
                        case 2:
                            return 65420;
                        case 4:
                            return 65430;
                        case 5:
                            return 65431;
                        case 6:
                            return 65432;
                        case 7:
                            return 65433;
                        case 8:
                            return 65434;
                    }
                }
                break;
            // In this group and the next two, n 2 gives a code below the base; for example, 65421
            // gives 65417. Callers must not assume that the variants rise with n.
            case 65421:
                {
                    switch (n)
                    {
                        case 1:
                            return 65421;
                        case 2:
                            return 65417;
                        case 3:
                            return 65427;
                    }
                }
                break;
            case 65422:
                {
                    switch (n)
                    {
                        case 1:
                            return 65422;
                        case 2:
                            return 65418;
                        case 3:
                            return 65428;
                    }
                }
                break;
            case 65423:
                {
                    switch (n)
                    {
                        case 1:
                            return 65423;
                        case 2:
                            return 65419;
                        case 3:
                            return 65429;
                    }
                }
                break;
            case 65548:
                {
                    switch (n)
                    {
                        case 1:
                            return 65548;
                        case 2:
                            return 65551;
                        case 3:
                            return 65554;
                        case 4:
                            return 65557;
                        case 5:
                            return 65560;
                    }
                }
                break;
            case 65549:
                {
                    switch (n)
                    {
                        case 1:
                            return 65549;
                        case 2:
                            return 65552;
                        case 3:
                            return 65555;
                        case 4:
                            return 65558;
                        case 5:
                            return 65561;
                    }
                }
                break;
            case 65550:
                {
                    switch (n)
                    {
                        case 1:
                            return 65550;
                        case 2:
                            return 65553;
                        case 3:
                            return 65556;
                        case 4:
                            return 65559;
                        case 5:
                            return 65562;
                    }
                }
                break;
            case 65566:
                {
                    switch (n)
                    {
                        case 1:
                            return 65566;
                        case 2:
                            return 65569;
                        case 3:
                            return 65572;
                        case 4:
                            return 65575;
                        case 5:
                            return 65578;
                    }
                }
                break;
            case 65567:
                {
                    switch (n)
                    {
                        case 1:
                            return 65567;
                        case 2:
                            return 65570;
                        case 3:
                            return 65573;
                        case 4:
                            return 65576;
                        case 5:
                            return 65579;
                    }
                }
                break;
            case 65568:
                {
                    switch (n)
                    {
                        case 1:
                            return 65568;
                        case 2:
                            return 65571;
                        case 3:
                            return 65574;
                        case 4:
                            return 65577;
                        case 5:
                            return 65580;
                    }
                }
                break;
            case 65581:
                {
                    switch (n)
                    {
                        case 1:
                            return 65581;
                        case 2:
                            return 65584;
                        case 3:
                            return 65587;
                        case 4:
                            return 65590;
                        case 5:
                            return 65593;
                    }
                }
                break;
            case 65582:
                {
                    switch (n)
                    {
                        case 1:
                            return 65582;
                        case 2:
                            return 65585;
                        case 3:
                            return 65588;
                        case 4:
                            return 65591;
                        case 5:
                            return 65594;
                    }
                }
                break;
            case 65583:
                {
                    switch (n)
                    {
                        case 1:
                            return 65583;
                        case 2:
                            return 65586;
                        case 3:
                            return 65589;
                        case 4:
                            return 65592;
                        case 5:
                            return 65595;
                    }
                }
                break;
            case 65608:
                {
                    switch (n)
                    {
                        case 1:
                            return 65608;
                        case 2:
                            return 65611;
                        case 3:
                            return 65614;
                        case 4:
                            return 65617;
                        case 5:
                            return 65620;
                    }
                }
                break;
            case 65609:
                {
                    switch (n)
                    {
                        case 1:
                            return 65609;
                        case 2:
                            return 65612;
                        case 3:
                            return 65615;
                        case 4:
                            return 65618;
                        case 5:
                            return 65621;
                    }
                }
                break;
            case 65610:
                {
                    switch (n)
                    {
                        case 1:
                            return 65610;
                        case 2:
                            return 65613;
                        case 3:
                            return 65616;
                        case 4:
                            return 65619;
                        case 5:
                            return 65622;
                    }
                }
                break;
            case 65626:
                {
                    switch (n)
                    {
                        case 1:
                            return 65626;
                        case 2:
                            return 65629;
                        case 3:
                            return 65632;
                        case 4:
                            return 65635;
                        case 5:
                            return 65638;
                    }
                }
                break;
            case 65627:
                {
                    switch (n)
                    {
                        case 1:
                            return 65627;
                        case 2:
                            return 65630;
                        case 3:
                            return 65633;
                        case 4:
                            return 65636;
                        case 5:
                            return 65639;
                    }
                }
                break;
            case 65628:
                {
                    switch (n)
                    {
                        case 1:
                            return 65628;
                        case 2:
                            return 65631;
                        case 3:
                            return 65634;
                        case 4:
                            return 65637;
                        case 5:
                            return 65640;
                    }
                }
                break;
            case 65641:
                {
                    switch (n)
                    {
                        case 1:
                            return 65641;
                        case 2:
                            return 65644;
                        case 3:
                            return 65647;
                        case 4:
                            return 65650;
                        case 5:
                            return 65653;
                    }
                }
                break;
            case 65642:
                {
                    switch (n)
                    {
                        case 1:
                            return 65642;
                        case 2:
                            return 65645;
                        case 3:
                            return 65648;
                        case 4:
                            return 65651;
                        case 5:
                            return 65654;
                    }
                }
                break;
            case 65643:
                {
                    switch (n)
                    {
                        case 1:
                            return 65643;
                        case 2:
                            return 65646;
                        case 3:
                            return 65649;
                        case 4:
                            return 65652;
                        case 5:
                            return 65655;
                    }
                }
                break;

            default:
                break;
        }

        // 65535 is the shared value for an unknown base or variant, and CheckBranchCommand treats
        // the same value from font.GetCodeFromStr as a reason to stop.
        return (65535);// エラー
    }

    // 任意の文字列から所望の記号を使って変数文字列内の位置を取得する
    //	arg	1)src,2)文字列のアドレス、3)検索開始位置、4)コード
    //	ret	見つかった文字列の位置
    public static int GetStrPtr(
    string src_ptr0,	// 文字列
    int start,			// 開始位置
    int code0)			// 変数のバッファコード
    {
        //
        string[] tag = font.GetStrControlCode((font.CONTROL)code0);
        // font.GetStrControlCode turns the control code into its tag spellings, and only the first
        // spelling, tag[0], is searched. A null result gives -1, the same value IndexOf gives when
        // nothing is found, so -1 covers both an unknown code and a missing tag.
        if (tag == null)
        {
            // エラー
            return (-1);
        }

        return GetStrPtr(src_ptr0, start, tag[0]);
    }

    /// <summary>
    /// The result is the absolute index of the tag at or after start, not an offset from start.
    /// </summary>
    public static int GetStrPtr(
        string src_ptr0,
        int start,
        string tag)
    {
        //
        return (src_ptr0.IndexOf(tag, start));
    }



    /** 母音変換用
      バイナリ変換に母音が利用されているコントロールコードか調べる
    **/
    public static int BinConv_IfVowel(
    ushort[] src_ptr)
    {
        return 0;
    }

    public static int BinConv_IfLastLetterS(
    ushort[] src_ptr)
    {
        return 0;
    }

    /** 選択肢判定
      選択肢があるメッセージかを探す
    **/
    public static int CheckBranchCommand(
        string src_ptr0)
    {
        if (src_ptr0 == null)
        {
            return 0;
        }

        string src_ptr;

        int tagVal;
        int last;
        // cut is the first '@'. A message without one is scanned whole, and with one only the text
        // before it is scanned.
        int cut = src_ptr0.IndexOf("@");

        if (cut == -1)
        {
            src_ptr = src_ptr0;
        }
        else
        {
            src_ptr = src_ptr0.Substring(0, cut);// 戦闘メッセージはあまって表示することがあるのでとりあえず後ろはカットする
        }

        int i = 0;

        // The scan moves one whole code at a time, using the end index reported by GetCodeFromStr,
        // so text inside a tag is never read as another code.
        while (i < src_ptr.Length)
        {
            // font.GetCodeFromStr reads one code at i and sets last to its final index, which must
            // be at least i for the loop to move forward. A return of 65535 ends the search at
            // once with 0, even when a branch code comes later. Each listed code maps to a fixed
            // result from 1 to 69, the first listed code in the text decides the result, and
            // unlisted codes let the scan go on.
            switch (font.GetCodeFromStr(src_ptr, i, out tagVal, out last))
            {
                case 65535: { return 0; }
                case 65408: { return 1; }

                case 65420: { return 2; }
                case 65411: { return 3; }
                case 65414: { return 4; }

                case 65421: { return 5; }
                case 65417: { return 6; }

                case 65424: { return 7; }

                case 65376: { return 8; }
                case 65380: { return 9; }
                case 65384: { return 10; }
                case 65388: { return 11; }
                case 65392: { return 12; }

                case 65430: { return 13; }
                case 65431: { return 14; }
                case 65432: { return 15; }
                case 65433: { return 16; }
                case 65434: { return 17; }
                case 65427: { return 18; }

                case 65360: { return 19; }
                case 65363: { return 20; }
                case 65366: { return 21; }

                case 65402: { return 22; }
                case 65405: { return 23; }

                case 65369: { return 24; }
                case 65372: { return 25; }

                case 65396: { return 26; }
                case 65399: { return 27; }

                case 65435: { return 28; }

                case 65344: { return 29; }

                // ＤＱ６選択肢追加
                case 65536: { return 30; }
                case 65539: { return 31; }
                case 65542: { return 32; }

                // 主人公・兵士の名前
                case 65545: { return 33; }
                case 65548: { return 34; }
                case 65551: { return 35; }

                // ＤＱ６用一時ワーク
                case 65554: { return 36; }
                case 65557: { return 37; }
                case 65560: { return 38; }
                case 65563: { return 39; }
                case 65566: { return 40; }

                // 数字追加
                case 65569: { return 41; }
                case 65572: { return 42; }
                case 65575: { return 43; }
                case 65578: { return 44; }
                case 65581: { return 45; }

                // 子供たちの追加
                case 65584: { return 46; }
                case 65587: { return 47; }
                case 65590: { return 48; }
                case 65593: { return 49; }
                case 65596: { return 50; }
                case 65599: { return 51; }
                case 65602: { return 52; }
                case 65605: { return 53; }

                // 兵士名追加
                case 65608: { return 54; }
                case 65611: { return 55; }
                case 65614: { return 56; }
                case 65617: { return 57; }
                case 65620: { return 58; }
                case 65623: { return 59; }
                case 65626: { return 60; }
                case 65629: { return 61; }
                case 65632: { return 62; }
                case 65635: { return 63; }
                case 65638: { return 64; }

                case 65641: { return 65; }
                case 65644: { return 66; }
                case 65647: { return 67; }
                case 65650: { return 68; }
                case 65653: { return 69; }
            }

            i = last + 1;
        }

        return 0;
    }

    /// <summary>
    /// This overload works on an already converted code array. It stops at 0xFF01 and returns the
    /// same numbers as the string overload.
    /// </summary>
    public static int CheckBranchCommand(
        int[] src_ptr0)
    {
        if (src_ptr0 == null)
        {
            return 0;
        }

        int[] src_ptr = src_ptr0;

        {
            for (int i = 0; i < src_ptr.Length; i++)
            {
                // Unlike the string overload, this loop passes over a 65535 entry and reads one
                // element at a time rather than one parsed code. Its list of codes and results
                // must stay in step with the string overload; for example, 65420 gives 2 in both.
                if (src_ptr[i] == 0xFF01)
                {
                    break;
                }
                else if (src_ptr[i] == 65408) { return 1; }

                else if (src_ptr[i] == 65420) { return 2; }
                else if (src_ptr[i] == 65411) { return 3; }
                else if (src_ptr[i] == 65414) { return 4; }

                else if (src_ptr[i] == 65421) { return 5; }
                else if (src_ptr[i] == 65417) { return 6; }

                else if (src_ptr[i] == 65424) { return 7; }

                else if (src_ptr[i] == 65376) { return 8; }
                else if (src_ptr[i] == 65380) { return 9; }
                else if (src_ptr[i] == 65384) { return 10; }
                else if (src_ptr[i] == 65388) { return 11; }
                else if (src_ptr[i] == 65392) { return 12; }

                else if (src_ptr[i] == 65430) { return 13; }
                else if (src_ptr[i] == 65431) { return 14; }
                else if (src_ptr[i] == 65432) { return 15; }
                else if (src_ptr[i] == 65433) { return 16; }
                else if (src_ptr[i] == 65434) { return 17; }
                else if (src_ptr[i] == 65427) { return 18; }

                else if (src_ptr[i] == 65360) { return 19; }
                else if (src_ptr[i] == 65363) { return 20; }
                else if (src_ptr[i] == 65366) { return 21; }

                else if (src_ptr[i] == 65402) { return 22; }
                else if (src_ptr[i] == 65405) { return 23; }

                else if (src_ptr[i] == 65369) { return 24; }
                else if (src_ptr[i] == 65372) { return 25; }

                else if (src_ptr[i] == 65396) { return 26; }
                else if (src_ptr[i] == 65399) { return 27; }

                else if (src_ptr[i] == 65435) { return 28; }

                else if (src_ptr[i] == 65344) { return 29; }

                // ＤＱ６選択肢追加
                else if (src_ptr[i] == 65536) { return 30; }
                else if (src_ptr[i] == 65539) { return 31; }
                else if (src_ptr[i] == 65542) { return 32; }

                // 主人公・兵士の名前
                else if (src_ptr[i] == 65545) { return 33; }
                else if (src_ptr[i] == 65548) { return 34; }
                else if (src_ptr[i] == 65551) { return 35; }

                // ＤＱ６用一時ワーク
                else if (src_ptr[i] == 65554) { return 36; }
                else if (src_ptr[i] == 65557) { return 37; }
                else if (src_ptr[i] == 65560) { return 38; }
                else if (src_ptr[i] == 65563) { return 39; }
                else if (src_ptr[i] == 65566) { return 40; }

                // 数字追加
                else if (src_ptr[i] == 65569) { return 41; }
                else if (src_ptr[i] == 65572) { return 42; }
                else if (src_ptr[i] == 65575) { return 43; }
                else if (src_ptr[i] == 65578) { return 44; }
                else if (src_ptr[i] == 65581) { return 45; }

                // 子供たちの追加
                else if (src_ptr[i] == 65584) { return 46; }
                else if (src_ptr[i] == 65587) { return 47; }
                else if (src_ptr[i] == 65590) { return 48; }
                else if (src_ptr[i] == 65593) { return 49; }
                else if (src_ptr[i] == 65596) { return 50; }
                else if (src_ptr[i] == 65599) { return 51; }
                else if (src_ptr[i] == 65602) { return 52; }
                else if (src_ptr[i] == 65605) { return 53; }

                // 兵士名追加
                else if (src_ptr[i] == 65608) { return 54; }
                else if (src_ptr[i] == 65611) { return 55; }
                else if (src_ptr[i] == 65614) { return 56; }
                else if (src_ptr[i] == 65617) { return 57; }
                else if (src_ptr[i] == 65620) { return 58; }
                else if (src_ptr[i] == 65623) { return 59; }
                else if (src_ptr[i] == 65626) { return 60; }
                else if (src_ptr[i] == 65629) { return 61; }
                else if (src_ptr[i] == 65632) { return 62; }
                else if (src_ptr[i] == 65635) { return 63; }
                else if (src_ptr[i] == 65638) { return 64; }

                else if (src_ptr[i] == 65641) { return 65; }
                else if (src_ptr[i] == 65644) { return 66; }
                else if (src_ptr[i] == 65647) { return 67; }
                else if (src_ptr[i] == 65650) { return 68; }
                else if (src_ptr[i] == 65653) { return 69; }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the length of the hero tag found at start, or 0. cap_flg is only ever set to true
    /// here, never cleared, so the caller must reset it. CheckSentou, CheckYuusyu and CheckBoy
    /// follow the same rule for their own tags.
    /// </summary>
    public static int CheckKyousyu(
        string str,
        int start,
        ref bool cap_flg)
    {
        if (str == null)
        {
            return 0;
        }

        if (str.IndexOf(TAG_CAPHERO, start) == start)
        {
            cap_flg = true;
            return TAG_CAPHERO.Length;
        }

        if (str.IndexOf(TAG_HERO, start) == start)
        {
            return TAG_HERO.Length;
        }

        return 0;
    }

    public static int CheckSentou(
        string str,
        int start,
        ref bool cap_flg)
    {
        if (str == null)
        {
            return 0;
        }

        // The method returns 13 for "<Cap><leader>" and 8 for "<leader>", so a caller can add the
        // result to start to step past the tag.
        if (str.IndexOf(TAG_CAPLEADER, start) == start)
        {
            cap_flg = true;
            return TAG_CAPLEADER.Length;
        }

        if (str.IndexOf(TAG_LEADER, start) == start)
        {
            return TAG_LEADER.Length;
        }

        return 0;
    }

    public static int CheckYuusyu(
        string str,
        int start,
        ref bool cap_flg)
    {
        if (str == null)
        {
            return 0;
        }

        // The method returns 18 for "<Cap><most_heroic>" and 13 for "<most_heroic>".
        if (str.IndexOf(TAG_CAPMOSTHEROIC, start) == start)
        {
            cap_flg = true;
            return TAG_CAPMOSTHEROIC.Length;
        }

        if (str.IndexOf(TAG_MOSTHEROIC, start) == start)
        {
            return TAG_MOSTHEROIC.Length;
        }

        return 0;
    }


    public static int CheckBoy(
        string str,
        int start,
        ref bool cap_flg)
    {
        if (str == null)
        {
            return 0;
        }

        // The method returns 15 for "<Cap><nickname>" and 10 for "<nickname>".
        if (str.IndexOf(TAG_CAPNICKNAME, start) == start)
        {
            cap_flg = true;
            return TAG_CAPNICKNAME.Length;
        }

        if (str.IndexOf(TAG_NICKNAME, start) == start)
        {
            return TAG_NICKNAME.Length;
        }

        return 0;
    }


    /**
    読みやすい形式のタグを正式なタグに統一する。
    */
    // "○強主○"		->	"<hero>"
    public static string TagUnification(
        string msg)
    {
        return TagUnification(msg, 0);
    }

    public static string TagUnification(
        string msg,
        int start)
    {
        // end is msg.Length, so everything from start to the end of the string is converted. A
        // null msg throws here, at msg.Length.
        return TagUnification(
                msg,
                start,
                msg.Length);
    }

    /// <summary>
    /// Only msg[start, end) is returned, so text outside that range is dropped. start and end must
    /// lie within msg, or Substring throws.
    /// </summary>
    public static string TagUnification(
        string msg,
        int start,
        int end)
    {
        // 部分文字列を取り出し
        string workMsg;

        workMsg = msg.Substring(start, end - start);

        // The replacements run in a fixed order: the four name spellings, then the number, item
        // and person tables. Each pass works on the output of the one before it, so a replacement
        // text that contains a later key is rewritten again.
        workMsg = workMsg.Replace("○強主○", TAG_HERO);
        workMsg = workMsg.Replace("○先頭○", TAG_LEADER);
        workMsg = workMsg.Replace("○優主○", TAG_MOSTHEROIC);
        workMsg = workMsg.Replace("○ボーイ○", TAG_NICKNAME);

        // 数字
        for (int i = 0; i < CMessage.ValCodeTbl_rep.Length; ++i)
        {
            // Each _rep row pairs a readable key cp with no, an index into ValCodeTbl, and that
            // row's cp is the formal code written in place of the key. no must be a valid index
            // into ValCodeTbl, and the item and person loops below follow the same rule with their
            // own tables.
            workMsg = workMsg.Replace(CMessage.ValCodeTbl_rep[i].cp, CMessage.ValCodeTbl[CMessage.ValCodeTbl_rep[i].no].cp);
        }

        // アイテム
        for (int i = 0; i < CMessage.ItemCodeTbl_rep.Length; ++i)
        {
            workMsg = workMsg.Replace(CMessage.ItemCodeTbl_rep[i].cp, CMessage.ItemCodeTbl[CMessage.ItemCodeTbl_rep[i].no].cp);
        }

        // 人名
        for (int i = 0; i < CMessage.StrCodeTbl_rep.Length; ++i)
        {
            workMsg = workMsg.Replace(CMessage.StrCodeTbl_rep[i].cp, CMessage.StrCodeTbl[CMessage.StrCodeTbl_rep[i].no].cp);
        }

        return workMsg;
    }

    /**
    簡易文字修飾タグを置換する
    Unityで解釈できる形に書き換える
    (例) <def> -> [=]
    */
    public static string ReplaceSimpleTag(
        string msg)
    {
        string workMsg = msg;

        // デフォルト色
        workMsg = workMsg.Replace("<def>", "[=]");

        // 赤
        workMsg = workMsg.Replace("<red>", "[ff4444]");

        // 青
        workMsg = workMsg.Replace("<blue>", "[6060c0]");		// 通常の文章色より強い青

        // 緑
        workMsg = workMsg.Replace("<green>", "[90ff90]");

        // 灰色
        workMsg = workMsg.Replace("<gray>", "[909090]");

        // 黄
        workMsg = workMsg.Replace("<yellow>", "[f0f040]");

        // 茶
        workMsg = workMsg.Replace("<brown>", "[b97a57]");

        // オレンジ
        workMsg = workMsg.Replace("<orange>", "[ff7f27]");

        // 水色
        workMsg = workMsg.Replace("<lightblue>", "[9dd9ea]");

        return (workMsg);
    }

    /**
    空白を表すタグの置換
    現在は変換せずにそのまま返す
    */
    public static string ReplaceSpaceTag(
    string msg)
    {
        return (msg);
    }

    public static string ReplaceGaiji(string text)
    {
        // Only the "[||>>]" sequence is replaced, and it becomes the arrow mark text from
        // MsgUtility.MarkRArrow. A null text throws at Replace.
        text = text.Replace("[||>>]", MsgUtility.MarkRArrow);

        return text;
    }

    /// <summary>
    /// id 0..3 maps to common message bodies 65400..65403. Any other id returns null.
    /// </summary>
    public static string GetNameCallMolly(
        int id)
    {
        if (id < 0 || 3 < id)
        {
            return null;
        }

        int msgbodyID = 65400 + id;

        return MessageManager.GetCommonMsgBody(msgbodyID, true);
    }

    /// <summary>
    /// item_no is 1-based in the range 1..MES_ITEMNO_NUM. For example, item 1 gives 0xFB00 + the
    /// first table offset. Out of range gives 0.
    /// </summary>
    public static ushort GetFontNoFromItemN(int item_no)
    {
        if (0 < item_no && item_no <= MES_ITEMNO_NUM)
        {
            // If the table holds the CONTROL_ITEM offsets in order, item 1 gives 64256 + 254 =
            // 64510 and item 5 gives 64256 + 242 = 64498. Item 0 and item 17 both give 0.
            return (ushort)(64256 + CMessage.ControlItemOffsetTbl[item_no - 1]); //64256 = 0xFB00
        }

        return (0);
    }

    /// <summary>
    /// This is the inverse of GetFontNoFromItemN. The offset table must end with a 0 entry, which
    /// stops the loop. Returns the 1-based item number, or 0 when nothing matches.
    /// </summary>
    public static int GetItemNoFromFontNo(ushort fontno)
    {
        for (int i = 0; CMessage.ControlItemOffsetTbl[i] != 0; i++)
        {
            // The sum is compared as an int, so a fontno below 64256 never matches. If the table
            // holds the same offset twice, the first matching slot wins.
            if (fontno == (64256 + CMessage.ControlItemOffsetTbl[i])) //64256 = 0xFB00
            {
                return (i + 1);
            }
        }

        return (0);
    }


    /*
        語尾変換コアメソッド
    */
    public static int StrCopy_NounConv_core(
    string src_ptr,					// 入力文字列
    ref string dst_ptr,					// 出力文字列
    int param2,						// 単複判定
    int param3)						// 格パラ
    {
        if (src_ptr == null)
        {
            return 0;
        }

        int pos;
        int tagPos;
        int tagNo;
        int nextStart = 0;				// 活用形の直後からコピーを始める
        dst_ptr = string.Empty;

        while (true)
        {
            tagNo = -1;
            pos = src_ptr.Length;

            // Picks the earliest tag position. The strict '<' means that when two tags start at
            // the same position, the earlier table row wins.
            for (int i = 0; i < nounTbl.Length; i++)
            {
                tagPos = src_ptr.IndexOf(nounTbl[i].command, nextStart);

                if (0 <= tagPos && tagPos < pos)
                {
                    pos = tagPos;
                    tagNo = i;
                }
            }

            // The text between the previous tag and the next one, or the rest of the source when
            // no tag is left, is appended before the ending for the tag.
            dst_ptr = dst_ptr + src_ptr.Substring(nextStart, pos - nextStart);

            if (tagNo == -1)
            {
                break;
            }

            // Copying resumes just past the tag, so the tag text itself never reaches the output.
            nextStart = pos + nounTbl[tagNo].command.Length;

            // For "Held[gen]" with param2 1 and param3 0, the index is 2. [gen] holds _en there,
            // so the result is "Helden". With param2 0, the entry is _non and the result is
            // "Held". param2 * 2 + param3 must stay within 0..7.
            switch (nounTbl[tagNo].data[param2 * 2 + param3])
            {

                case _non:
                    {
                        break;
                    }
                case _ap:
                    {
                        dst_ptr += "'";
                        break;
                    }
                case _en:
                    {
                        dst_ptr += "en";
                        break;
                    }
                case _es:
                    {
                        dst_ptr += "es";
                        break;
                    }
                case _s:
                    {
                        dst_ptr += "s";
                        break;
                    }
                case _n:
                    {
                        dst_ptr += "n";
                        break;
                    }
                case _r:
                    {
                        dst_ptr += "r";
                        break;
                    }
                default:
                    {
                        dst_ptr += "[";
                        break;
                    }
            }
        }

        return dst_ptr.Length;
    }

    // 通常用
    public static int StrCopy_NounConv(
    string src_ptr,        // 入力文字列
    ref string dst_ptr,        // 出力文字列
    int dummy,          //
    int param2,         // 単数か複数形か
    int param3)         // 格パラ
    {
        // dummy is ignored, and param2 and param3 go straight to the core as the two parts of the
        // ending index.
        return (StrCopy_NounConv_core(src_ptr, ref dst_ptr, param2, param3));
    }

    /*
        冠詞を変換してから語尾変換コアメソッドを呼び出す
    */
    public static int StrCopy_ArtConv_core(
        string src_ptr,					// 入力文字列
        ref string dst_ptr,					// 出力文字列
        int param1,						// 不定冠詞か定冠詞判定
        int param3)						// 格パラ
    {
        // ポインタチェック
        if (src_ptr == null || dst_ptr == null)
        {
            // Unlike the ending core, this method also returns 0 when dst_ptr is null, and in that
            // case dst_ptr is left as it was.
            return 0;
        }

        int pos;
        int tagPos;
        int tagNo;
        int nextStart = 0;				// 活用形の直後からコピーを始める

        string str_ptr1 = string.Empty;

        while (true)
        {
            tagNo = -1;
            pos = src_ptr.Length;

            for (int i = 0; i < artTbl.Length; i++)
            {
                tagPos = src_ptr.IndexOf(artTbl[i].command, nextStart);

                if (0 <= tagPos && tagPos < pos)
                {
                    pos = tagPos;
                    tagNo = i;
                }
            }

            // The articles are collected in str_ptr1 first, so the ending tags in the text are
            // still present when the second pass reads them.
            str_ptr1 = str_ptr1 + src_ptr.Substring(nextStart, pos - nextStart);

            if (tagNo == -1)
            {
                break;
            }

            nextStart = pos + artTbl[tagNo].command.Length;

            // For "[defm]Schild" with param3 2, the entry is _dem_ and the text becomes "dem
            // Schild". For "[indeff]Truhe" with param3 1, the entry is _einer_ and the text
            // becomes "einer Truhe". The trailing space in each article separates it from the noun
            // that follows the tag.
            switch (artTbl[tagNo].data[param3])
            {
                case _der_:
                    {
                        str_ptr1 += "der ";
                        break;
                    }
                case _des_:
                    {
                        str_ptr1 += "des ";
                        break;
                    }
                case _dem_:
                    {
                        str_ptr1 += "dem ";
                        break;
                    }
                case _den_:
                    {
                        str_ptr1 += "den ";
                        break;
                    }
                case _die_:
                    {
                        str_ptr1 += "die ";
                        break;
                    }
                case _das_:
                    {
                        str_ptr1 += "das ";
                        break;
                    }
                case _ein_:
                    {
                        str_ptr1 += "ein ";
                        break;
                    }
                case _eines_:
                    {
                        str_ptr1 += "eines ";
                        break;
                    }
                case _einem_:
                    {
                        str_ptr1 += "einem ";
                        break;
                    }
                case _einen_:
                    {
                        str_ptr1 += "einen ";
                        break;
                    }
                case _eine_:
                    {
                        str_ptr1 += "eine ";
                        break;
                    }
                case _einer_:
                    {
                        str_ptr1 += "einer ";
                        break;
                    }
                default:
                    {
                        str_ptr1 += "[";
                        break;
                    }
            }
        }

        // The ending pass gets param3 as its first index and param1 as its second, so the ending
        // index is param3 * 2 + param1. For example, param3 = 1 and param1 = 1 read data[3].
        return StrCopy_NounConv_core(str_ptr1, ref dst_ptr, param3, param1);
    }

    public static int StrCopy_ArtConv(
        string src_ptr,					// 入力文字列
        ref string dst_ptr,					// 出力文字列
        int param1,						// 不定冠詞か定冠詞判定
        int param2,
        int param3)						// 格パラ
    {
        // param2 is ignored, and param1 and param3 are passed on to the core unchanged.
        return (StrCopy_ArtConv_core(src_ptr, ref dst_ptr, param1, param3));
    }

    /// <summary>
    /// Only "&lt;1&gt;" becomes an apostrophe. A null src_ptr throws.
    /// </summary>
    public static int StrConv_macro2byte(
        string src_ptr,		// 入力文字列
        out string dst_ptr)			// 出力文字列
    {
        // これだけは専用の置換えになる
        dst_ptr = src_ptr.Replace("<1>", "'");

        return (dst_ptr.Length);
    }

    // a. 何についてのパラメータ（不定冠詞なのか、定冠詞なのか）
    public static int WordCommandAnalysis(
    string src_ptr0,	// a. 解析する対象の文字列
    int start,		// b. 解析開始位置
    out int param1,	// c. 解析結果。コマンドの種類。
    out int param2,	// d. 解析結果。多数か単数か
    out int param3,	// e. 格情報
    out int param4,	// f. 対象の単語の種類
    out int pos)		// 見つかったコマンドの先頭 == -1　->　見つからなかった
    {
        //
        param1 = 0;
        param2 = 0;
        param3 = 0;
        param4 = 0;

        //
        pos = src_ptr0.IndexOf("<", start);
        // Only the first '<' at or after start is examined. If that tag is not a word command, the
        // method returns 0 with pos set to -1 rather than looking for a later tag.
        if (pos == -1)
        {
            // tag not found
            return 0;
        }

        // len0 starts as the index just past the closing '>'.
        int len0 = src_ptr0.IndexOf(">", pos) + 1;

        // With no closing '>', the rest of the string is taken as the tag.
        if (len0 == 0)
        {
            len0 = src_ptr0.Length;
        }

        string str_buf = src_ptr0.Substring(pos, len0 - pos);
        // len0 here is the tag length minus one. Each word-kind match adds one back to give the
        // full length.
        len0 = len0 - pos - 1;

        //
        if (str_buf.IndexOf("DEF_") != -1)
        {
            if (str_buf.IndexOf("DEF_ART_") != -1)
            {
                param1 = 3;
            }
            else
            {
                param1 = 1;
            }
        }

        // "INDEF_" also contains "DEF_", so this check must come after the DEF_ check in order to
        // overwrite param1 for indefinite tags.
        if (str_buf.IndexOf("INDEF_") != -1)
        {
            if (str_buf.IndexOf("INDEF_ART_") != -1)
            {
                param1 = 4;
            }
            else
            {
                param1 = 2;
            }
        }

        //
        if (str_buf.IndexOf("SGL_") != -1)
        {
            param2 = 1;
        }

        // PLR_ is tested after SGL_, so a tag that contains both gets param2 2.
        if (str_buf.IndexOf("PLR_") != -1)
        {
            param2 = 2;
        }

        //
        if (str_buf.IndexOf("NOM_") != -1)
        {
            param3 = 1;
        }

        if (str_buf.IndexOf("GEN_") != -1)
        {
            param3 = 2;
        }

        if (str_buf.IndexOf("DAT_") != -1)
        {
            param3 = 3;
        }

        if (str_buf.IndexOf("ACC_") != -1)
        {
            param3 = 4;
        }


        if (str_buf.IndexOf("ACTOR>") != -1)
        {
            param4 = 1;
            len0++;
        }

        if (str_buf.IndexOf("TARGET>") != -1)
        {
            param4 = 2;
            len0++;
        }

        if (str_buf.IndexOf("TARGET_1>") != -1)
        {
            param4 = 3;
            len0++;
        }

        if (str_buf.IndexOf("TARGET_2>") != -1)
        {
            param4 = 4;
            len0++;
        }

        if (str_buf.IndexOf("ACTION>") != -1)
        {
            param4 = 5;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME>") != -1)
        {
            param4 = 6;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME_1>") != -1)
        {
            param4 = 7;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME_2>") != -1)
        {
            param4 = 8;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME_3>") != -1)
        {
            param4 = 9;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME_4>") != -1)
        {
            param4 = 10;
            len0++;
        }

        if (str_buf.IndexOf("I_NAME_5>") != -1)
        {
            param4 = 11;
            len0++;
        }

        // A tag must name an article kind or a number, and also a word kind. "<I_NAME_1>" alone
        // has param1 and param2 at 0, so it is rejected with pos -1. The length returned on
        // success is measured from pos, not from start.
        if ((param1 == 0 && param2 == 0) || param4 == 0)
        {
            pos = -1;
            return 0;
        }

        return len0;
    }

    /// <summary>
    /// Finds the earliest item-name tag at or after start and fills in n, art and tagStr. When tags
    /// tie on position, the earlier row wins. Returns false, with first equal to str.Length, when
    /// nothing is found, and the ref values are then left unchanged.
    /// </summary>
    public static bool GetKOKOKO(string str, int start, ref int n, ref message.MODE art, ref string tagStr, ref int first)
    {
        first = str.Length;
        int currentPos;

        for (var index = 0; index < GetKOKOKO_DATA.Length; index++)
        {
            // Every one of the twenty rows is searched from start across the rest of str, so a tag
            // far along the string is still found.
            int pos = str.IndexOf(GetKOKOKO_DATA[index].name, start);
            currentPos = pos;

            if (0 <= pos && currentPos < first)
            {
                first = currentPos;
                n = GetKOKOKO_DATA[index].n;
                art = GetKOKOKO_DATA[index].art;
                tagStr = GetKOKOKO_DATA[index].name;
            }
        }

        return first != str.Length;
    }

    // バッファーメッセージコードを値数値に変換して返す。
    //	arg	)	int　fontno　...　バッファー変数のコード
    //	return	)	int	...	常に0
    public static int GetValueNoFromFontNo(
    int fontno)
    {
        return (0);
    }

    /// <summary>
    /// Six units per step, scaled by the message draw speed and the frame-rate step rate, then
    /// truncated to an int.
    /// </summary>
    public static int GetMesWinTblDY()
    {
        // With both rates at 1.0 the result is 6. With a draw rate of 0.5 and a step rate of 1.5,
        // the product 4.5 is truncated to 4.
        return (int)(6f * mloop.getMessDrawSpeedRate() * mloop_sub.GetStepRateByFrameRate());
    }

    /// <summary>
    /// Returns the earliest position of any number code and its table index. Returns -1 when none
    /// is found, and index may still point at a row in that case.
    /// </summary>
    public static int CheckValCodeFirstPos(
    string str, int start, out int index)
    {
        int ret = -1;
        index = -1;
        int curpos;

        for (int i = 0; i < CMessage.ValCodeTbl.Length; i++)
        {
            curpos = str.IndexOf(CMessage.ValCodeTbl[i].cp, start);
            // While nothing has been found, each row's result, including -1, replaces the current
            // one, so the first row that matches is taken regardless of which row came first.
            if (ret == -1)
            {
                ret = curpos;
                index = i;
            }
            else if (0 <= curpos && curpos < ret)
            {
                ret = curpos;
                index = i;
            }
        }

        return ret;
    }

    /// <summary>
    /// This runs the same search over CMessage.ItemCodeTbl and handles the rows the same way while
    /// nothing has been found yet.
    /// </summary>
    public static int CheckItemCodeFirstPos(
    string str, int start, out int index)
    {
        int ret = -1;
        index = -1;
        int curpos;

        for (int i = 0; i < CMessage.ItemCodeTbl.Length; i++)
        {
            curpos = str.IndexOf(CMessage.ItemCodeTbl[i].cp, start);

            if (ret == -1)
            {
                ret = curpos;
                index = i;
            }
            else if (0 <= curpos && curpos < ret)
            {
                ret = curpos;
                index = i;
            }
        }

        return (ret);
    }

    // アイテム名コマンド（<..._I_NAME_n>）を解析して、
    // アイテム番号と冠詞の種類を返す
    public static int CheckItem2Code(string str, int start,
    out int out_n, out int out_art)
    {
        out_n = out_art = 0;
        if (str == null)
        {
            return 0;
        }

        // The tag must start exactly at start. WordCommandAnalysis then searches from start, so
        // the '<' it finds is this one.
        if (str[start] != '<')
        {
            return 0;
        }

        int c;
        int p1, p2, p3, p4, p5;
        c = WordCommandAnalysis(str, start, out p1, out p2, out p3, out p4, out p5); // <I_NAME_1>だったら
        if (c <= 0)
        {
            return 0;
        }

        int tmp = 0;

        // p3 must be 0, so a tag that carries a case marker such as NOM_ leaves tmp at 0.
        if (p1 == 4 && p2 == 1 && p3 == 0)
        {
            tmp = 0;
        }
        else if (p1 == 3 && p2 == 1 && p3 == 0)
        {
            tmp = 1;
        }
        else if (p1 == 0 && p2 == 1 && p3 == 0)
        {
            tmp = 2;
        }
        else if (p1 == 0 && p2 == 2 && p3 == 0)
        {
            tmp = 3;
        }

        int tmp2 = 0;

        // I_NAME_1 to I_NAME_5 give slots 1 to 5. A plain I_NAME> (p4 6) or any other word kind
        // leaves tmp2 at 0.
        if (p4 == 7)
        {
            tmp2 = 1;
        }
        else if (p4 == 8)
        {
            tmp2 = 2;
        }
        else if (p4 == 9)
        {
            tmp2 = 3;
        }
        else if (p4 == 10)
        {
            tmp2 = 4;
        }
        else if (p4 == 11)
        {
            tmp2 = 5;
        }

        // INDEF_ART_SGL also maps to 0, so a tag is rejected only when both the slot and the mode
        // come out as 0.
        if (tmp2 == 0 && tmp == 0)
        {
            return 0;
        }

        out_n = tmp2;
        out_art = tmp;
        // The return value is the full tag length from WordCommandAnalysis, for example 14 for
        // "<SGL_I_NAME_1>". "<PLR_I_NAME_3>" gives out_n 3 and out_art 3.
        return c;
    }

    /*
     共通コードテーブルを探索し、開始位置で見つかったものを返す。
     見つからなかったら、nullを返す。
    */
    public static CMessage.codetbl GetStrCodePtr(
        string str,
        int start)
    {
        int pos;

        CMessage.codetbl ret = GetStrCodePtr(str, start, out pos);

        // The earliest code at or after start must begin exactly at start. A code found further
        // along gives null here, even though the three-argument form found it.
        if (start == pos)
        {
            return ret;
        }

        return null;
    }

    /*
        共通コードテーブルを探索し、最初に見つかったものを返す。
        見つからなかったら、nullを返す。
    */
    public static CMessage.codetbl GetStrCodePtr(
        string str,
        int start,
        out int pos)
    {
        int[] ret;

        // The position of every row is collected first and compared afterwards. For rows found at
        // -1, 7 and 3, n moves from 0 to 1 and then to 2, and pos becomes 3.
        ret = new int[CMessage.StrCodeTbl.Length];
        int n;

        int i = 0;

        for (i = 0; i < CMessage.StrCodeTbl.Length; i++)
        {
            ret[i] = str.IndexOf(CMessage.StrCodeTbl[i].cp, start);
        }

        n = 0;

        // n starts at row 0 and moves to any row found earlier in the string. On ties the lower
        // row is kept.
        for (i = 1; i < CMessage.StrCodeTbl.Length; i++)
        {
            if (ret[i] != -1)
            {
                if (ret[n] == -1 || ret[i] < ret[n])
                {
                    n = i;
                }
            }
        }

        // pos is -1 when no row is found, so the start == pos test in the two-argument form fails
        // for any valid start.
        pos = ret[n];

        if (ret[n] != -1)
        {
            return (CMessage.StrCodeTbl[n]);
        }
        else
        {
            return null;
        }
    }

    //------------------------------------------------------------
    // トロデの名前を返す
    //------------------------------------------------------------
    public static string GetTorodeName()
    {
        // This fetches common message body 65404 through the same call that GetNameCallMolly uses
        // for 65400 to 65403.
        int att37 = 65404;

        return MessageManager.GetCommonMsgBody(att37, true);
    }

    public static int GetVoiceTime(
        int in_no)
    {
        return 0;
    }


    /**
      文章の先頭文字を大文字に変換する
    **/
    public static void CapSyori(
        ref string str)
    {
        if (str == null)
        {
            return;
        }

        if (str.Length == 0)
        {
            return;
        }

        int i;

        // The table is read until the first row whose s_str is empty, which ends it. A
        // whole-string match is replaced by its b_str before any other rule runs.
        for (i = 0; i < CMessage.CapTbl.Length; i++)
        {
            if (CMessage.CapTbl[i].s_str.Length == 0)
            {
                break;
            }

            if (str == CMessage.CapTbl[i].s_str)
            {
                str = CMessage.CapTbl[i].b_str;
                return;
            }
        }

        // Otherwise a lower-case first letter is upper-cased with char.ToUpper, which follows the
        // current culture, and the rest is kept, so "ein Schwert" becomes "Ein Schwert".
        if (char.IsLower(str[0]))
        {
            str = char.ToUpper(str[0]) + str.Substring(1);
            return;
        }
        else
        {
            // When the first character is not lowercase, a table prefix at index 0 is replaced
            // with b_str.
            for (i = 0; i < CMessage.CapTbl.Length; i++)
            {
                if (CMessage.CapTbl[i].s_str.Length == 0)
                {
                    break;
                }

                if (str.IndexOf(CMessage.CapTbl[i].s_str) == 0)
                {
                    str = CMessage.CapTbl[i].b_str + str.Substring(CMessage.CapTbl[i].s_str.Length);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Compares only the first 4 characters against each b_str. Later matching rows overwrite
    /// earlier ones.
    /// </summary>
    public static void InvCapSyori(
        ref string str)
    {
        if (str == null)
        {
            return;
        }

        int i;

        for (i = 0; i < CMessage.CapTbl.Length; i++)
        {
            // Unlike CapSyori, this loop has no stop at an empty row, and on a match the whole
            // string becomes s_str rather than only its prefix.
            if (Conversion.strncmp(str, CMessage.CapTbl[i].b_str, 4) == 0)
            {
                str = string.Copy(CMessage.CapTbl[i].s_str);
            }
        }
    }

    // 広域変数コードのパラメータ番号を返す
    //	arg	)	code -> 文字コード
    //		n -> パラメータの番号を格納する
    public static int GetParamFromCode(
    ushort code,
    ref int n,
    ref int param1,
    ref int param2,
    ref int param3)
    {
        return (0);
    }

    public static void SetRGBA(
        ref RGBAQ_TYPE c,
        byte r,
        byte g,
        byte b,
        byte a)
    {

        // c is passed by ref, so the caller's RGBAQ_TYPE is updated in place.
        c.r = r;
        c.g = g;
        c.b = b;
        c.a = a;
    }

    //--------------------------------------------------------------
    //
    //	矩形スケーリング
    //
    //--------------------------------------------------------------
    public static void CalcRectScale(
        font.RECT src,
        float scale,
        out font.RECT dst)
    {
        // The scaled rectangle keeps the same centre, and integer division truncates the halves.
        // For x 10, y 20, w 100, h 50 and scale 0.5, the result is w 50, h 25, x 10 + 50 - 25 = 35
        // and y 20 + 25 - 12 = 33.
        dst.w = (int)(src.w * scale);
        dst.h = (int)(src.h * scale);
        dst.x = src.x + (src.w / 2) - (dst.w / 2);
        dst.y = src.y + (src.h / 2) - (dst.h / 2);
    }

    // 矩形内の相対位置から座標を返す
    public static void GetPos_AbsPosSet(
        font.RECT m,
        int cw,
        int ch,
        float xp,
        float yp,
        out int cxp,
        out int cyp)
    {
        //
        int x, y;

        // xp and yp from 0 to 1 place a cw by ch box inside m. At 0 the box sits at m.x, and at 1
        // its right edge meets the right edge of m. With m.w 600, cw 100 and xp 0.5, x = 250 +
        // m.x.
        x = (int)((m.w - cw) * xp);
        x += m.x;
        cxp = x;

        y = (int)((m.h - ch) * yp);
        y += m.y;
        cyp = y;
    }

    //
    public static float CalcAutoPosSet(
        float min,
        float max,
        float w,
        float scale)
    {
        // The space left after w is scaled and then offset by min. With min 0, max 640, w 100 and
        // scale 0.5, the result is 270.
        float avail = max - min - w;
        avail *= scale;
        return (avail + min);
    }

    //-----　↓　（05.10.24）
    public static CMessage.COLOR_ID ColorIdFromUint(uint color)
    {
        // Each listed value maps to one id, and UintFromColorId below holds the same pairs in
        // reverse, so the two switches must change together. Any other value gives NOTHING.
        switch (color)
        {
            case 2153273947u: { return (CMessage.COLOR_ID.WHITE); }
            case 2149589024u: { return (CMessage.COLOR_ID.BLACK); }
            case 2149720703u: { return (CMessage.COLOR_ID.RED); }
            case 2153787440u: { return (CMessage.COLOR_ID.BLUE); }
            case 2152233032u: { return (CMessage.COLOR_ID.GREEN); }
            case 2152220744u: { return (CMessage.COLOR_ID.GRAY); }
            case 2149613696u: { return (CMessage.COLOR_ID.YELLOW); }
            case 2150786176u: { return (CMessage.COLOR_ID.PINCHI); }
            case 2150779763u: { return (CMessage.COLOR_ID.HINSHI); }
            case 2150839142u: { return (CMessage.COLOR_ID.DEAD); }
            case 2148472607u: { return (CMessage.COLOR_ID.BROWN); }
        }

        return (CMessage.COLOR_ID.NOTHING);
    }

    /// <summary>
    /// Unknown ids give 0.
    /// </summary>
    public static uint UintFromColorId(CMessage.COLOR_ID id)
    {
        // NOTHING and any other unlisted id give 0, and ColorIdFromUint maps 0 back to NOTHING
        // because 0 is not one of its cases.
        switch (id)
        {
            case CMessage.COLOR_ID.WHITE: { return 2153273947u; }
            case CMessage.COLOR_ID.BLACK: { return 2149589024u; }
            case CMessage.COLOR_ID.RED: { return 2149720703u; }
            case CMessage.COLOR_ID.BLUE: { return 2153787440u; }
            case CMessage.COLOR_ID.GREEN: { return 2152233032u; }
            case CMessage.COLOR_ID.GRAY: { return 2152220744u; }
            case CMessage.COLOR_ID.YELLOW: { return 2149613696u; }
            case CMessage.COLOR_ID.PINCHI: { return 2150786176u; }
            case CMessage.COLOR_ID.HINSHI: { return 2150779763u; }
            case CMessage.COLOR_ID.DEAD: { return 2150839142u; }
            case CMessage.COLOR_ID.BROWN: { return 2148472607u; }
        }

        return (0x00000000);
    }
    //-----　↑

    //-----　↓　（05.10.26）
    public static int CalcIntFromScale(int now, int center, float scale)
    {
        // The offset from center is scaled and truncated toward zero. With center 200 and scale
        // 0.5, 300 gives 250, 100 gives 150, and 101 gives (int)(-49.5) + 200 = 151.
        return (int)((now - center) * scale) + center;
    }

    // 数字を文字列型に変換する
    public static void IntTo1ByteStr(int val, out string str)
    {
        // 値を文字列化して、
        str = string.Format("{0:d}", val);
    }
    //-----　↑

    //-----　↓　（2006/03/08）
    // 文字列の左右を切り揃える
    //	ARG	... dst	[in]		切り揃え結果を格納
    //		... src	[in]		切り揃え対象文字列
    //		... dir	[in, enum]	切り揃え
    //		... num	[in]		切り揃える文字数（全角）
    public static void MakeStrAligned(
        ref string dst,
        string src,
        int dir,
        int num)
    {
        // dst is appended to, not replaced, so the caller must pass the text that should come
        // before the result.
        if (dst == null || src == null)
        {
            font.myprintf("ERR\tMakeStrAligned()\n");
            return;
        }

        // 終端まで数える
        int c = src.Length;

        // 切り揃え文字数
        if ((c % 2) != 0 || num < (c / 2))
        {
            // Two characters of src count as one full-width cell. An odd length, or a src wider
            // than num cells, is reported through font.myprintf and leaves dst as it was.
            font.myprintf("ERR\tMakeStrAligned()\n");
            return;
        }

        // 左揃えの場合
        if (dir == 0)
        {
            // dir 0 means left alignment, with src first and the padding after it. Any other dir
            // puts the padding first.
            dst += src;
        }

        // 足りない文字数を全角スペースで埋める
        for (int i = 0; i < (num - (c / 2)); i++)
        {
            // With a src of length 4 and num 5, three full-width spaces are added.
            dst += "　";
        }

        // 右揃えだったらここで文字列を連結
        if (dir != 0)
        {
            dst += src;
        }
    }
    //-----　↑

    // ウィンドウの種類から対象とする枠矩形の論理座標を得る
    // update_mes_window()でウィンドウの汎用スクロール座標を求める前に実行することが必要
    public static void GetWinRect(
        CMessage mes,
        ref font.RECT o)
    {
        // This test uses the bool conversion that CMessage provides. When it fails, o is left
        // untouched.
        if (!mes)
        {
            return;
        }

        // baseX and baseY scale the 0..1 ratios in DQWinCP into offsets when no absolute position
        // is set.
        int baseX = 640;
        int baseY = 960;
        int cx = mes.NowYokoHaba;
        int cy = mes.NowTateHaba;
        int x = mes.MesWinX;
        int y = mes.MesWinY;

        font.RECT senddata;
        // 外枠矩形算出

        //	外枠矩形左上(mes.m_nNowYokoHaba,mes.m_nNowTateHaba)→汎用スクロール座標(x,y)
        senddata.x = 0;
        senddata.y = 0;
        senddata.w = cx;
        senddata.h = cy;
        // Both calls rewrite senddata in place, and the second call uses the result of the first.
        mes.SetOuterRectXYFromFukidashiPos(ref senddata);   // 個別ウィンドウから外枠XY座標算出
        //	外枠矩形左上汎用スクロール座標(senddata.x,senddata.y)→枠矩形スクロール座標Ｐ(x,y)
        mes.SetAbsWinData(ref senddata);

        // For the balloon and shop modes, the fixed window size replaces the current text size
        // before the frame padding is added.
        if (mes.WindowMode == message.MESWIN_TOUCH_BALLOON)
        {
            cx = message.DQ_FIXWIN_W;	// ★タッチパネル用ウィンドウ対応用
            cy = message.DQ_FIXWIN_H;	// ★タッチパネル用ウィンドウ対応用
        }

        if (mes.WindowMode == message.MESWIN_DQ_FUKIDASHI_SHOP)
        {
            cx = message.DQ_SHOPWIN_W;	// ★タッチパネル用ウィンドウ対応用
            cy = message.DQ_SHOPWIN_H;	// ★タッチパネル用ウィンドウ対応用
        }

        // ウィンドウモード修正分
        if ((mes.WindowMode == message.MESWIN_TOUCH_BALLOON)
                || (mes.WindowMode == message.MESWIN_DQ_FUKIDASHI_NEW)
                || (mes.WindowMode == message.MESWIN_DQ_FUKIDASHI_SHOP))
        {
            //　座標を出します。
            if (mes.AbsWinXFlg)
            {
                // An absolute position set on the message takes precedence over the DQWinCP ratio
                // and is converted by CMessage.ConvWinPosX_PS2ToTouch.
                x = (CMessage.ConvWinPosX_PS2ToTouch(mes.AbsWinX, mes));
            }
            else
            {
                // DQWinCP holds a 0..1 centre ratio, and 0.5 maps to x 0 on a 640-wide base.
                x = (int)((mes.DQWinCP[0] - 0.5f) * baseX);
            }

            if (mes.AbsWinYFlg)
            {
                y = (CMessage.ConvWinPosY_PS2ToTouch(mes.AbsWinY, mes));
            }
            else
            {
                // Y is flipped. For example, DQWINCY_LOWER 0.86458 gives (0.13542 - 0.5) * 960,
                // which truncates to -349.
                y = (int)(((1.0f - mes.DQWinCP[1]) - 0.5f) * baseY);
            }

            senddata.x = x;
            senddata.y = y;

            // With FontW 20 and cx 600, the new talk window gets 8 + 20 + 600 + 4 = 632, while the
            // balloon and shop modes get 656.
            if (mes.WindowMode == message.MESWIN_DQ_FUKIDASHI_NEW)
            {
                // The width adds frame padding and one font width to the text width. Modes other
                // than the new talk window add a second padding and font width on the right.
                senddata.w = 8 + mes.FontW + cx + 4;// 本体
            }
            else
            {
                senddata.w = 8 + mes.FontW + cx + 8 + mes.FontW;	// 本体
            }

            // 13 is added above and below, so DQ_FIXWIN_H 160 gives 186.
            senddata.h = 13 + cy + 13;

            // ○○コマンドで、ウィンドウの座標とか変更されると困るので、
            if (0 <= mes.Window.GetAbsRectX())
            {
                senddata.x = mes.Window.GetAbsRectX();
            }

            if (0 <= mes.Window.GetAbsRectY())
            {
                senddata.y = mes.Window.GetAbsRectY();
            }

            if (0 <= mes.Window.GetAbsRectW())
            {
                senddata.w = mes.Window.GetAbsRectW();
            }

            if (0 <= mes.Window.GetAbsRectH())
            {
                senddata.h = mes.Window.GetAbsRectH();
            }
        }

        // 汎用スクロール座標矩形→論理座標矩形
        o.x = senddata.x;
        o.y = senddata.y;
        o.w = senddata.w;
        o.h = senddata.h;
    }
}

static public partial class font
{
 public const int LINE_NO_END = (0xaf);//片仮名ーのSJIS下位
 
 #region カラーコード

 /// <summary>
 /// Each string is a bracketed tag placed inside label text; the colour constants hold six hex
 /// digits, and DEF holds an "=" in place of digits.
 /// </summary>
 public const string NGUI_LABEL_COLOR_DEF		= "[=]";
 public const string NGUI_LABEL_COLOR_RED		= "[ff4444]";
 public const string NGUI_LABEL_COLOR_BLUE		= "[6060c0]";
 public const string NGUI_LABEL_COLOR_GREEN		= "[90ff90]";
 public const string NGUI_LABEL_COLOR_GRAY		= "[909090]";
 public const string NGUI_LABEL_COLOR_YELLOW	= "[f0f040]";
 public const string NGUI_LABEL_COLOR_BROWN		= "[b97a57]";
 public const string NGUI_LABEL_COLOR_ORANGE	= "[ff7f27]";
 public const string NGUI_LABEL_COLOR_LIGHTBLUE	= "[9dd9ea]";
 
 #endregion

 #region FONT COLOR
 /// <summary>
 /// Every constant in this group shares the high byte 0x80, so only the lower three bytes differ
 /// from one colour to the next.
 /// </summary>
 public const uint FONT_WHITE  = 0x80585a5b;//白
 public const uint FONT_BLACK  = 0x80202020;//黒
 public const uint FONT_RED    = 0x8022227f;//赤
 public const uint FONT_BLUE   = 0x80603030;//青
 public const uint FONT_GREEN  = 0x80487848;//緑
 public const uint FONT_GRAY   = 0x80484848;//灰
 public const uint FONT_YELLOW = 0x80208080;//黄
 public const uint FONT_BROWN  = 0x800f171f;
 public const uint FONT_COLOR_PINCHI  = 0x80326480;
 public const uint FONT_COLOR_HINSHI  = 0x80324b73;//瀕死
 public const uint FONT_COLOR_DEAD    = 0x80333366;//死亡
 #endregion

#region 字の大きさ

 /// <summary>
 /// If FONTTEX_YOKO_NUM cells of DST_FONT_W are laid side by side, 23 × 22 = 506, which stays
 /// within the 512 texture width.
 /// </summary>
 public const int FONT_TEX_W = (512);
 public const int FONT_TEX_H = (380);
 public const int DST_FONT_W = (22);//描画する字の大きさ
 public const int DST_FONT_H = (26);//フォントの高さは26ドットぴったし
 public const int FONTTEX_YOKO_NUM = (23);
 /// <summary>
 /// Adding this to a width shrinks the step, for example 22 + (-1) = 21.
 /// </summary>
 public const int FONT_SPACE_W = (-1);
 public const int FONT_SPACE_H = (4);
 public const int FONT_HABA = (17);//表示するフォントの幅
 #endregion
 /// <summary>
 /// Same value as DST_FONT_H, 26, though declared outside that region.
 /// </summary>
 public const int FONT_TAKASA = (26);

 #region  NPCcode

 /// <summary>
 /// The seven control ranges each span 256 codes, running without gaps or overlap from 0xf700 up to
 /// 0xfdff.
 /// </summary>
 public const ushort CONTROL_SPACEAUTOSET_MIN	= 0xf700;
 public const ushort CONTROL_SPACEAUTOSET_MAX	= 0xf7ff;

 public const ushort CONTROL_SPACESET_MIN	= 0xf800;
 public const ushort CONTROL_SPACESET_MAX	= 0xf8ff;

 public const ushort CONTROL_SPACE_MIN	= 0xf900;
 public const ushort CONTROL_SPACE_MAX	= 0xf9ff;

 public const ushort CONTROL_NAME_MIN			= 0xfa00;
 /// <summary>
 /// These five values step down by 4 (0xfae8 to 0xfad8) and all lie inside
 /// CONTROL_NAME_MIN..CONTROL_NAME_MAX.
 /// </summary>
 public const ushort CONTROL_DEF_ART_SGL_I_NAME_1 = 0xfae8;
 public const ushort CONTROL_DEF_ART_SGL_I_NAME_2 = 0xfae4;
 public const ushort CONTROL_DEF_ART_SGL_I_NAME_3 = 0xfae0;
 public const ushort CONTROL_DEF_ART_SGL_I_NAME_4 = 0xfadc;
 public const ushort CONTROL_DEF_ART_SGL_I_NAME_5 = 0xfad8;
 /// <summary>
 /// Four consecutive codes, 0xfafa to 0xfafd, just below CONTROL_NAME_MAX.
 /// </summary>
 public const ushort CONTROL_HERO				= 0xfafa;
 public const ushort CONTROL_LEADER			= 0xfafb;
 public const ushort CONTROL_NICKNAME			= 0xfafc;
 public const ushort CONTROL_MOST_HEROIC		= 0xfafd;
 public const ushort CONTROL_NAME_MAX			= 0xfaff;

 public const ushort CONTROL_ITEM_MIN			= 0xfb00;
 public const ushort CONTROL_ITEM_MAX			= 0xfbff;

 public const ushort CONTROL_COLOR_MIN			= 0xfc00;
 public const ushort CONTROL_COLOR_MAX			= 0xfcff;

 public const ushort CONTROL_GAIJI_MIN			= 0xfd00;
 public const ushort CONTROL_GAIJI_MAX			= 0xfdff;

 #endregion NPCcode
 
 public const int DEF_KANJI_CLEARANCE = (0);

 public const int CLUT_NUM = 2;

//静的領域
 public const int CFONT_STR_NUM = 128;
 /// <summary>
 /// Declared without an initializer, so these arrays stay null until assigned.
 /// </summary>
 public static font.fontcodetbl[] FontCodeTbl;//font cg書き換え用データ
 public static font.fconvcodetbl[] FconvCodeTbl_visible;//表示用変換テーブルデス
 public static font.fconvcodetbl[] FconvCodeTbl_invisi;//不可視用変換テーブルデス
 /// <summary>
 /// Being static readonly, this can only be assigned in an initializer or this class's static
 /// constructor.
 /// </summary>
 static readonly font.oujiconvtbl[] OujiConvTbl_ouji;
 static readonly font.proportionaltbl[] ProportionalTbl;//プロポーショナルフォントのデータテーブル
}

using UnityEngine;

/* プロジェクトのグローバルコード記述用型定義ファイル */

public static class xglobal
{
    /* デモプレイ中のキャプチャの種類 */
    public const int CAP_NONE = 0;
    public const int CAP_KEY = 1;
    public const int CAP_PLAY = 2;
    public const int CAP_PLAY_REC = 3;

    /* initarg_bit(InitLoopArg) の詳細を定義しています */
    public const int INITARG_BIT_SNDOFF = ( 1 << 0 );	/* サウンド無し */
    public const int INITARG_BIT_TITLE = ( 1 << 1 );		/* タイトル画面であることを示す */
    public const int INITARG_BIT_SOFTRESET = ( 1 << 2 );	/* ソフトリセットの場合 */
    /// <summary>
    /// These three are uint because 1 &lt;&lt; 31 does not fit in a positive int. Mixing them with
    /// the int flags above needs casts.
    /// </summary>
    public const uint INITARG_BIT_SLOT = ( 1 << 29 );	/* スロット画面から開始 */
    public const uint INITARG_BIT_BINGO = ( 1 << 30 );	/* ビンゴ画面から開始 */
    public const uint INITARG_BIT_ROULETT = ( 1u << 31 );	/* ルーレット画面から開始 */

    /* 画面をMapChipで塗りつぶす数値 1MC = 20メートル */
    public const float METER = 20.0f;         



    /// <summary>
    /// The array order is the index order, so entries must not be reordered or removed without
    /// updating every index that refers to them.
    /// </summary>
    public static readonly string[] LANG_TRIGRAPH = new string[]{
	"p2j", /* Japanese Pond2Jump*/
	"eng", /* English */
	"ger", /* Deutsch */
	"fre", /* Francais */
	"ita", /* Italian */
	"spa", /* Espanol */
	"jpn", /* Japanese */
	"kan", /* Japanese Kanji*/
    "han", /* Japanese hangeul*/
	"kor"  /* Korean I don't use. ( Because this language has not example )*/
    };
}

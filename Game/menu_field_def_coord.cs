/// <summary>
/// Static class of compile-time layout constants for the field menu screens: per-frame cursor
/// movement rates, pixel offsets and repeat pitches for the item bag and belongings grids, item
/// image size, and top-bar placement. It holds no state and needs no call order.
/// </summary>
public static class menu_field_def_coord {
    // やりくり画面のカーソル移動速度.
    public const float DEF_CURSOR_MOVERATE_DEF  = 0.6f;     //まいふれーむ何dot動かすか.
    /// <summary>
    /// At 0.28 the slow rate is just under half the default 0.6 per frame.
    /// </summary>
    public const float DEF_CURSOR_MOVERATE_SLOW = 0.28f;    //まいふれーむ何dot動かすか.

    /// <summary>
    /// Same value as DEF_CURSOR_MOVERATE_DEF.
    /// </summary>
    public const float DEF_CURSOR_MOVERATE  = 0.6f;

    // 道具袋の中身の位置調整用構造体.
    public const int DEF_ITEMWIN_OFS_X = 4;//調整用Ｘ枠.
    public const int DEF_ITEMWIN_OFS_Y = 4;//道具ニューの調整用Ｙ枠.

    public const int ITEMBRD_TATENUM = 3;//道具ニューの最大縦並び.
    /// <summary>
    /// Together with the row count this gives a 3 by 4 grid of 12 cells.
    /// </summary>
    public const int ITEMBRD_YOKONUM = 4;//道具ニューの最大横並び.

    public const int DEF_CHRBAG_ITEMBRD_OFS_X = 32; //持ち物管理のアイテムブロックのＸ位置補正ｐｘ.
    public const int DEF_CHRBAG_ITEMBRD_OFS_Y = 22; //持ち物管理のアイテムブロックのＹ位置補正ｐｘ.
    public const int DEF_CHRBAG_ITEMBRD_REPW = 48;//持ち物管理の、アイテムブロック横繰り返し表示のピッチ.
    public const int DEF_CHRBAG_ITEMBRD_REPH = 48;//持ち物管理の、アイテムブロック縦繰り返し表示のピッチ.

    /// <summary>
    /// A 46-pixel image in a 48-pixel pitch leaves a 2-pixel gap between neighbouring cells.
    /// </summary>
    public const int DEF_ITEMPUTSIZE_W = 46;//道具袋、持ち物管理のアイテムの枠内に表示する画像の、表示する横幅.
    public const int DEF_ITEMPUTSIZE_H = 46;//道具袋、持ち物管理のアイテムの枠内に表示する画像の、表示する縦幅.

    // パーク内道具袋.
    public const int HUKURO_TATENUM          = 3;               // 縦に並ぶアイテム数.
    public const int HUKURO_YOKONUM          = 4;               // 横に並ぶアイテム数.
    public const int HUKURO_ONEPAGEONE_NUM   = 6;               // 1ページに何種類表示できるか.
    public const int DEF_HUKUROBRD_OFS_X     = 24;          // 広場の道具袋グレー背景の左上開始Ｘ位置ｐｘ.
    public const int DEF_HUKUROBRD_OFS_Y     = 20;          // 広場の道具袋グレー背景の左上開始Ｙ位置ｐｘ.
    public const int HUKURO_ITEMBRD_REPX     = 48;          // 広場の道具袋の、アイテムブロック横繰り返し表示のピッチ.
    public const int HUKURO_ITEMBRD_REPY     = 48;          // 広場の道具袋の、アイテムブロック縦繰り返し表示のピッチ.
    public const int DEF_FIELD_UBAR_BASEX    = 20;         // フィールド画面の上バーのX基本値.
    public const int DEF_FIELD_UBAR_BASEY    = 60;         // フィールド画面の上バーのY基本値.
    public const int DEF_FIELD_UBAR_BASEH    = 66;         // フィールド画面の上バーの高さ.
    public const int DEF_FIELD_UBAR_PARAM_H  = 86;         // フィールド画面の上バーの高さ.
    public const int DEF_TEXCRD_ITEMBRD_NAMEBRDW = 16;           // アイテムブロックの名前ブロックの幅.
    public const int DEF_PUTCRD_ITEMBRD_NAMEBRD_CENTERX = 114;   // アイテムブロックの名前ブロックの表示位置中心Ｘ.
    /// <summary>
    /// Negative, so the offset moves the item cursor 30 pixels to the left.
    /// </summary>
    public const int DEF_CURSOR_OFS_ITEM_X   = -30;    // 道具カーソル表示補正X.
    public const int DEF_CURSOR_OFS_ITEM_Y   = 8;    // 道具カーソル表示補正Y.
};

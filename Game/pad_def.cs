public static class pad_def {
    /// <summary>
    /// The values 32 and 64 are on a different scale from the BTN_ indices below, so keep them out
    /// of BTN_ lookups.
    /// </summary>
    public const int PAD_OK = 32;
    public const int PAD_CANCEL = 64;

    // チュートリアル終了
    public const int GAMEPAD_BTN_TUTORIAL_END = 240;

    // アクションボタン
    public const int BTN_ACTION = 0;
    // キャンセルボタン
    public const int BTN_CANCEL = 1;
    // カメラ回転・右
    public const int BTN_CAMROT_R = 2;
    // カメラ回転・左
    public const int BTN_CAMROT_L = 3;
    // カメラ回転・戻す
    public const int BTN_CAMROT_B = 4;
    // メニューを開く
    public const int BTN_OPEN_MENU = 5;
    // 目線
    public const int BTN_EYE_VIEW = 6;
    // 上
    public const int BTN_UP = 7;
    // 下
    public const int BTN_DOWN = 8;
    // 右
    public const int BTN_RIGHT = 9;
    // 左
    public const int BTN_LEFT = 10;

    //Btn OnUp
    public const int BTN_ON_UP = 11;
    //Btn OnDown
    public const int BTN_ON_DOWN = 12;
    //Btn OnRight
    public const int BTN_ON_RIGHT = 13;
    //Btn OnLeft
    public const int BTN_ON_LEFT = 14;

    // スキップボタン
    public const int BTN_SKIP = 15;
    // メッセージ送り
    public const int BTN_MES_NEXT = 16;
    // メッセージスキップ
    public const int BTN_MES_SKIP = 17;
    // シャッター（OP のみ）
    public const int BTN_SHUTTER = 18;
    // アクションボタン Off
    public const int BTN_ON_ACTION = 19;
    // トランジションゲートスキップ
    public const int BTN_TGATE_SKIP = 20;
    // メッセージの選択キャンセル
    public const int BTN_MES_CANCEL = 21; // メッセージの選択キャンセル
    // はい
    public const int BTN_CMD_OK = 22; // 「はい」
    // キャンセル
    public const int BTN_CMD_CANCEL = 23; // キャンセル
    // 戦闘モード：ボタン ロック
    public const int BTN_CMD_BTLOK = 24; // 戦闘モード：ボタン ロック
    // はい
    public const int BTN_MES_OK_SEL2 = 25; // 「はい」
    // ベンリ移動
    public const int BTN_WALKDASH = 26;
    // ベンリアクション
    public const int BTN_BENRIACTION = 27;
    // デク探知
    public const int BTN_SEARCH_ACTION = 28;
    // フィールドマップ
    public const int BTN_OPEN_MAP = 29;
    // 力
    public const int BTN_THROW_OBJ = 30;
    // 鳥
    public const int BTN_BIRD_LANDING = 31;
    public const int BTN_BIRD_SPIN = 32;

    // ショップでの購入ボタン
    public const int BTN_SHOP_BUY = 33;
    // ショップでの売却ボタン
    public const int BTN_SHOP_SELL = 34;
    // ショップでの購入キャンセル
    public const int BTN_SHOP_BUY_CANCEL = 35;
    // ショップでの売却キャンセル
    public const int BTN_SHOP_SELL_CANCEL = 36;

    // メッセージで選択肢が出ているときにそれを決定
    public const int BTN_YESNO_DECIDE = 37;
    // メッセージで選択肢が出ているときにその選択肢をキャンセル
    public const int BTN_YESNO_CANCEL = 38;

    // フィールドステータス閉じる
    public const int BTN_FLDSTS_CLOSE = 39;

    public const int BTN_EYE_VIEW_DBG = 40;
    // 仲間話しかけ：決定
    public const int BTN_PTALK_DECIDE = 41; 
    // 仲間話しかけ：閉じる
    public const int BTN_PTALK_CANCEL = 42; 
    // ゴールドオーブをごらんぼうに戻す
    public const int BTN_BIRD_SPIN_DOWN = 43; 
    // ゴールドオーブをごらんぼうに戻す
    public const int BTN_BIRD_PUSH_KAIJYO = 44; 
    //鳥をマニュアルで戻す
    public const int BTN_BIRD_MANUAL = 45;
    //技屋：決定
    public const int BTN_SKILLSHOP_OK=46;
    //技屋：キャンセル
    public const int BTN_SKILLSHOP_CANCEL=47;

    public const int BTN_OPEN_SENREKI = 48;

    // サブコマンド共通ボタン
    public const int BTN_CMD_OK_2 = 49; // 「決定」
    public const int BTN_CMD_CANCEL_2 = 50; // 「キャンセル」
    public const int BTN_CMD_CANCEL_ALL = 51; // 「一つ前の状態に戻る」

    public const int BTN_PARTYTALK_BOOT = 52; // 仲間と話す

    public const int BTN_TITLE_SKIP = 53;

    /// <summary>
    /// This is the highest BTN_ index. Any table sized by button index must grow when one is added.
    /// </summary>
    public const int BTN_MAINCMD_PAGECHNG = 54;         // メインコマンドの表示コマンド切り替え

    // ANALOG
    public const int ALG_LX = 0;
    public const int ALG_LY = 1;
    public const int ALG_RX = 2;
    public const int ALG_RY = 3;
    public const int ALG_MOVE_V = 4;
    public const int ALG_MOVE_H = 5;
    public const int ALG_CAMROT = 6;
    public const int ALG_CAMH = 7;
}

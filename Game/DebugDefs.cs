/*
 * Holds the debug switches that the rest of the game reads, a set of log helpers gated by those
 * switches, and a loader for a user text file. Every switch property returns the same fixed value
 * in both branches of its ENABLE test: false, 0, string.Empty or eDQ_LANG_CODE.LANG_START. Each
 * switch setter throws its value away, so an assignment never changes what later reads return. The
 * exceptions are the plain fields TimeSpeed and FixedFrame and the auto-properties
 * SCRIPT_DISABLE_REGIST_RESUME_DATA and PRESENTATION_FOR_DALTALOR, which keep whatever is written
 * to them. Each log helper tests one switch before it writes to the Unity console, and Initialize
 * reads the text file into Text.
 */
using UnityEngine;
using System.Text;

// デバッグ実行時に各処理の挙動を指定することが可能な値を記述することが可能です。
//
// リリース時には全部無効値でコンパイルされます。
// ユーザが指定できる DebugDefs.txt はリリース時には無視されます。

public static class DebugDefs
{
    //======================================================================
    #region メインスイッチ

    public const bool ENABLE = false;
    /// <summary>
    /// This and ENABLE are const values, not properties, so neither the text file nor any setter
    /// can change them while the game runs.
    /// </summary>
    public const bool MEMMAP_CHECK_ENABLE = false;

    /// <summary>
    /// Initialize appends this name straight onto the streaming-assets path with no separator in
    /// between, so the joined path is only correct if that base path already ends in one.
    /// </summary>
    const string REFER_FILE_NAME = "DebugDefs.txt";

    //各種パラメータ
    public static float TimeSpeed = 1.0f;           //timeScaleの設定をデバッグ用に可変にする。
    /// <summary>
    /// TimeSpeed and FixedFrame are ordinary mutable statics that do not go through ENABLE, so
    /// unlike the switches below they keep a written value and later reads see it.
    /// </summary>
    public static int FixedFrame = 15;              //作戦フィールドの操作のAbs変動をデバッグしやすくするため、擬似フレーム1/15に落とす。

    #endregion

    #region パブリック メンバ

    //======================================================================

    public static bool LOAD_FILE_LOG_OUT
    {
        // Both branches return false, so the ENABLE test has no effect on the result; every switch
        // below has this same getter and setter shape, and only the constant differs by type.
        get { if (ENABLE) return false; else return false; }
        // Both branches of the setter are empty, so an assignment such as LOAD_FILE_LOG_OUT = true
        // is accepted and then dropped, and the next read still returns false.
        set { if (ENABLE) { } else { } }
    }
    public static int FIX_RANDOM_SEED
    {
        // This int switch reads as 0 in both branches, so any code that takes a seed from it gets
        // 0 whatever was assigned.
        get { if (ENABLE) return 0; else return 0; }
        set { if (ENABLE) { } else { } }
    }

    //各コンソールの出力をlogに残すかどうか
    public static bool CONSOLE_TO_LOGFILE
    {
        // Because the setter stores nothing, console output cannot be switched on at run time
        // through this property.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //DEBUG_DISPLAY_ENABLEをTureにすると、
    //Release版でも、ゲーム内デバッグ表示、
    //ビルド日付を表示するようになる。

    public static bool DEBUG_DISPLAY_ENABLE
    {
        // This reads false in both branches, so no assignment turns on the display described in
        // the note above.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //便利ボタンが常時見えるかどうか。（セーブ、ロード時のみ）
    public static bool BENRI_BUTTON_ENABLE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //店転生、オプションの言語。
    public static eDQ_LANG_CODE LANGUAGE_CODE
    {
        // The enum switch always yields eDQ_LANG_CODE.LANG_START, and the setter on the next line
        // discards any language code assigned to it.
        get { if (ENABLE) return eDQ_LANG_CODE.LANG_START; else return eDQ_LANG_CODE.LANG_START; }
        set { if (ENABLE) { } else { } }
    }

    //カメラのデバッグ出力
    public static bool CAMERA_ACTIVE_DISPLAY
    {
        // Both camera switches follow the fixed-false pattern, so camera debug display and camera
        // logging stay off.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool CAMERA_LOG_ENABLE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //ライトのデバッグ出力
    public static bool LIGHT_LOG_ENABLE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //FreeFramerate時の60フレームプレイ。
    public static bool FREE_FRAMERATE
    {
        // This reads false in both branches whatever value is assigned.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //PCでMove・Randdokeyの移動を2倍にする。
    public static bool PC_MOVE_HIGHSPEED
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }


    //-------------------------------------------------------
    // その他


    // アセットのアドレスを指定すると、住所が見つからなくても起動
    public static string ASSET_ADDRESS
    {
        // This returns string.Empty whatever was assigned, because the setter keeps no value.
        get { if (ENABLE) return string.Empty; else return string.Empty; }
        set { if (ENABLE) { } else { } }
    }

    //自動セーブ表示
    public static bool AUTO_SAVE_DISPLAY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    //動画キャプチャモードかどうか
    public static bool MOVIE_CAPTURE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    public static bool START_DEBUG_MENU
    {
        get { if (ENABLE) return false; else return false; }
        // Assigning true here has no effect; the getter above still returns false.
        set { if (ENABLE) { } else { } }
    }

    //無駄にレンダーしまくる
    public static bool RENDER_IMAGE_ON_EVER
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //自動でスクリーンショットを取る
    public static bool AUTO_SCREEN_SHOT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //流離のフィールド
    public static bool WANDERING_FIELD
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // 低メモリ端末
    public static bool LOW_MEMORY_DEVICE
    {
        // This reads false in both branches, so the low-memory path keyed on it is never selected
        // through this property.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // オートセーブ機能を無効にする
    public static bool AUTO_SAVE_DISABLE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    public static bool UNITY_CACHE_DISABLE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }


    //==========================================================================
    //	戦闘デバッグ 

    public static bool	BATTLE_DEBUG
    {
        // DebugSetting.GameSettings tests this switch to replace the start and old map names;
        // because it reads false, that override block does not run.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 戦闘でデバッグを行うか
    // log関係
    public static bool BATTLE_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// 全般情報
    public static bool BATTLE_AI_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// AI情報
    public static bool BATTLE_PLAYSEQ_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// プレイシーケンスの必要情報
    public static bool BATTLE_SCRIPT_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// スクリプトの必要情報
    public static bool BATTLE_ENCOUNT_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// バトル発生情報
    public static bool BATTLE_VISCOM_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// 視覚障害演出の情報
    public static bool BATTLE_ACTSPT_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// ActionSptの情報
    //自動入力= Aコマンド自動送信はこちら側を使う
    public static bool BATTLE_AUTO_COMMAND
    {
        // BATTLE_AUTO_COMMAND and BATTLE_SEMIAUTO_COMMAND both read false, so neither the full nor
        // the half automatic command mode can be selected through them.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// コマンド自動指定
    //半自動入力= Aコマンド手動送信はこちら側を使う
    public static bool BATTLE_SEMIAUTO_COMMAND
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// コマンド半自動
    public static bool BATTLE_100P_RUNAWAY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 必ず逃げます
    public static bool BATTLE_UNUSED_AI_COMMAND
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// 未実装AIのデバッグ
    public static bool BATTLE_RESET_ACTION
    {
        // Every battle switch in this group returns false from both branches, so none of the
        // behaviours described beside them can be turned on by assignment.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 選択中のコマンドをキャンセルしやすくする
    public static bool BATTLE_ENCOUNT_OFF
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// バトル発生しない
    public static bool BATTLE_INSTANT_RESULT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 戦闘不能から即リザルト
    public static bool BATTLE_HP1_ENEMY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// 敵の残りHP１でこちらの勝ち
    public static bool BATTLE_PLAYER_RECOVER
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// プレイヤー側のHP/MPを回復する
    public static bool BATTLE_PRETENSE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// リザルトでの振りをする前までの時間が０になる
    public static bool BATTLE_AUTO_INFINITY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 何かあると暴走する
    public static bool BATTLE_100P_MIKAWASHI
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// みかわし率100%(敵がみかわします）
    public static bool BATTLE_100P_BADSTATUS
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 状態異常発動率100%(自分がかかります)
    public static bool BATTLE_100P_TEAMTECH
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// チームテック発動
    public static bool BATTLE_ENEMY_PARAM_DISP 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// デバッグで敵状態表示
    public static bool BATTLE_ORDER_ADJUST_ENABLE 
    {
        // This reads false whatever is assigned.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 敵味方の行動順の補正計算を使用するか

    //		エンカウント
    public static bool ENCOUNT_CHK_ENABLE
    {
        // This reads false in both branches, so the encounter check it names stays off.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// エンカウントをチェックするか


    //**************************************************************************
    // UI関係

    public static bool UI_LOG_OUT
    {
        // Every UI switch in this section returns false and has an empty setter.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// UI全体
    public static bool UI_PUT_RESIDENT_LOADTIME
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }   // 常駐物のロード時間を計測して表示する
    public static bool UI_PUT_GUIWINDOW_CREATE_TIME 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // GUIウィンドウ生成時の時間を計測して表示する
    public static bool UI_LOAD_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// UIのアセット読み込み
    public static bool UI_INSTANTIATE_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// UIの生成
    public static bool UI_RECREATE_DRAWCALL_LOG_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// DrawCall再生成OFFの情報出力
    public static bool UI_UNUSED_AUTOSET_BY_MSGNO
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// MessageNoによるウィンドウのデータの自動設定の無効化
    public static bool UI_CLEAR_PRESET_LABEL_TEXT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// プリセットのラベルテキストを消す。
    public static bool UI_DISP_JUMP_BUTTON
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// ジャンプボタン表示
    public static bool UI_DISP_TOUCH_POS
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// タップしている位置を画面に表示
    public static bool UI_DISP_VPAD_DIRECTION
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// フィールドで移動中の中央フリック方向を画面に表示（作戦フィールド拡張用）
    /// <summary>
    /// This reads false whatever is assigned.
    /// </summary>
    public static bool UI_SLOT_TIME_MEASURE
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// アイテムゲート5秒タップのタイムレート
    public static bool UI_NOUSE_LOCALIZE_PARAMS
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 読み込んだパラメータを使用しないで、プリセットのパラメータを強制的に使用する。
    public static bool UI_HOSAKA_BAG_WAZATO
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能の拾う魔法を作った時に使ったものです
    public static bool UI_HOSAKA_HEALTH_WAZATO
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能の毒くれない魔法を作った時に使ったものです  bool にしました
    public static bool UI_HOSAKA_ITEM_KARA_EIGHT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能の空瓶８つ魔法を作った時に使ったものです
    public static bool UI_HOSAKA_ITEM_KARA_YANGASU
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能のヤンガスさん無しで魔法を作った時に使ったものです
    public static bool UI_HOSAKA_ITEM_KARA_ZESICA
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能のりゅうかむり無しで魔法を作った時に使ったものです
    public static bool UI_HOSAKA_ITEM_KARA_KUKURU
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 便利機能のくくる無しで魔法を作った時に使ったものです
    public static bool UI_DISP_BTN_SKILLDIV 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// スキルDIVボタンの表示/非表示
    public static bool UI_DISP_BTN_ALCHEMYPOT 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 錬金釜ボタンの表示/非表示
    public static bool UI_DISP_BTN_TEAMORG 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }	// 組み合わせボタンの表示/非表示
    public static bool UI_FLICKTAB_CHECK 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // フリックタブ使用可
    public static bool UI_BLOCK_INPUT_LOG 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// GUIのInput processの出力ログ
    public static bool UI_INPUT_EVENT_LOG 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// GUIのTouchEvent出力ログ
    /// <summary>
    /// Each of the alchemy-pot debug switches that follow reads false, so none of their fixed
    /// states or outputs can be enabled here.
    /// </summary>
    public static bool UI_DEBUG_ALCHEMY_ENTER_CERTAINLY 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// 錬金釜のPrefでエンター・マグメル固定
    public static bool UI_DEBUG_ALCHEMY_RECIPE_STATE 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// 錬金釜のデバッグ出力
    public static bool UI_DEBUG_ALCHEMY_ALL_RECIPE_CREATED 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// 錬金釜の全レシピ取得済み
    public static bool UI_DEBUG_ALCHEMY_ALL_RECIPE_KNOWN 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }		// 錬金釜の全レシピ既知
    public static bool UI_DEBUG_ALCHEMY_VERSION1 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 錬金釜の操作対象キャラ固定（数値の前提条件もセット）
    public static bool UI_DEBUG_ALCHEMY_VERSION2 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 錬金釜の操作対象キャラ固定（マグメルの操作）
    public static bool UI_DEBUG_ALCHEMY_VERSION3 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// 錬金釜の操作対象キャラ固定（エンカウント率もアップ）
    public static bool UI_DEBUG_SUBDUE_LIST_KILL_ALL 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // 支配リストのデバッグ情報を取得する。
    public static bool UI_CHUDANSAVE_ANYWHERE 
    {
        get { if (ENABLE) return false; else return false; }
        // Because this reads false, suspend-saving anywhere cannot be enabled by assignment.
        set { if (ENABLE) { } else { } }
    }  // どこでも中断セーブ
    public static bool UI_FIELDNGUI_SCENE_OFF 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // フィールド画面の窓を非表示にし、マップだけを表示
    public static bool UI_MSG_FORCE_TALK_MODE 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // 「だが　ことわる」や「いれる いれない」のメッセージウインドウ出現、出現せずのデバッグ用
    public static bool UI_DISP_PARTYTALK_COLLIDER 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // パーティトークのコライダを表示するデバッグ処理
    public static bool UI_BALOON_LOCK 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // 吹き出しが消えないデバッグ処理
    public static bool UI_NSTEST_FIELDMENU 
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }  // フィールドメニュー起動時にNSTEST入出場ボタンをオマケで派出し

    //**************************************************************************
    // Npc
    public static bool PS2M_LOG_OUT
    {
        // Both NPC switches read false, so neither the simulation log nor the on-screen route
        // display is produced through them.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// 人動かし。シュミレーションのログ
    public static bool PS2M_ONGUI_OUT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// 人動かしのシュミレーション経路を表示する
    //**************************************************************************
    // DebugDefine for Script

    // ビルボード
    public static bool SCRIPT_EXT_UNMOUNTED_LOG
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SCRIPT_EXT_FUNCTION_LOG
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // ビルボード
    public static bool SCRIPT_VILL_SCRIPT_DISABLE                   // 上画面のビルボードスクリプトを無効にする
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // 制作工程用（Initial.txtを読む）
    public static bool SCRIPT_DEBUG_SCRIPT_INITIAL                  // DebugSetStartInitを呼ぶ
    {
        // DebugSetStartInit.Load returns at once while this reads false, and it does in both
        // branches, so DebugSetStartInit.txt is never parsed through that path.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // 自動キー入力
    public static bool SCRIPT_DEBUG_AUTO_KEY_IN                     // boo被りと押すやつ
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    /// <summary>
    /// This switch and the int that follows keep no value: the bool always reads false and the
    /// button index always reads 0.
    /// </summary>
    public static bool SCRIPT_DEBUG_AUTO_KEY_IN_SUB                 // ボタン0～9が押せます
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static int SCRIPT_DEBUG_AUTO_KEY_IN_SELECT_BUTTON
    {
        // This always returns 0, so any code that reads it sees button index 0.
        get { if (ENABLE) return 0; else return 0; }
        set { if (ENABLE) { } else { } }
    }

    // 高速スクリプト
    public static bool SCRIPT_DEBUG_HIGH_SPEED                      // boo被り
    {
        // Both high-speed switches read false in both branches.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SCRIPT_DEBUG_HIGH_SPEED_SUB
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // カメラのスクリプトログ
    public static bool SCRIPT_CAMERA_LOG
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // スクリプトエンジンのデバッグ情報
    public static bool SCRIPT_SHOW_EVENT_NAME
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SCRIPT_DISPLAY_LOG
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // スクリプトエンジンのデバッグ機能が入っているビルドのムービースキップを有効にする
    public static bool SCRIPT_ENABLE_MOVIE_SKIP
    {
        // This reads false whatever is assigned, so the movie skip it names is never enabled
        // through this property.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // 再開データを作る関数を呼ばなくする
    public static bool SCRIPT_DISABLE_REGIST_RESUME_DATA { get; set; }

    //**************************************************************************
    // デバッグ表示

    public static bool MapLogEnable
    {
        // MapLog and MapLogWarning test this getter, so while it reads false those two helpers
        // write nothing.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //-------------------------------------------------------
    // その他
    //　どんな関数から呼ばれているか出力する
    public static bool bDEBUG_FUNC_NAME
    {
        // This switch gates DbgFuncNameLog.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // カメラチェンジのチェック
    public static bool SCENE_CAM_CHG_LOG
    {
        // This switch gates DbgCamChgLog.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //-------------------------------------------------------
    // マップ関係

    public static bool FUNCPOINT_WALLCHK_OFF
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //壁あたり判定無効化
    public static bool MoveHitCollisionOff
    {
        // This reads false whatever is assigned, so wall collision cannot be switched off through
        // it.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // コリジョンの表示･非表示
    public static int DRAW_MAP_COLLISION
    {
        // This int reads as 0 in both branches, whatever value is assigned.
        get { if (ENABLE) return 0; else return 0; }
        set { if (ENABLE) { } else { } }
    }

    // 船の機能点の表示・非表示
    public static bool DRAW_SHIP_FUNC_POINT
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //-------------------------------------------------------
    // キャラクター関係

    public static bool CharaLogEnable
    {
        // CharaLogEnable gates CharaLog and CharaLogWarning, and EnemyLogEnable gates EnemyLog and
        // EnemyLogWarning.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool EnemyLogEnable
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //------------------------------------------------
    //サウンド

    public static bool SoundLogEnable
    {
        // This switch gates all three sound helpers, including SoundLogError.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SoundNotUsePlugin	//OpenSL以外使わない。
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SoundSeOff	//SEは鳴らない。
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SoundBgmMeOff	//BGM・MEは鳴らない。
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }
    public static bool SoundUseAssetBundle	//原則AssetBundle版に対応。
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    //------------------------------------------------
    //ムービー

    public static bool MovieLogEnable
    {
        // This switch gates MovieLog and MovieLogWarning.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }

    // アイテム関係
    public static bool ITEM_DEBUG_ALL_ITEM
    {
        // All four item switches read false, so no debug item grant can be requested through them.
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// 全アイテム
    public static bool ITEM_DEBUG_SHIEF_KEY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }				// 旅人の鍵
    public static bool ITEM_DEBUG_MAGIC_KEY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// 魔法の鍵
    public static bool ITEM_DEBUG_LAST_KEY
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }					// 試練のトランプ

    //------------------------------------------------
    // 地図非表示とか
    public static bool EFFECT_SCRIPT_DEBUG
    {
        get { if (ENABLE) return false; else return false; }
        set { if (ENABLE) { } else { } }
    }			// エフェクトスクリプトによる実行

    //-------------------------------------------------------
    // プレゼンテーション専用

    public static bool PRESENTATION_FOR_DALTALOR
    {
        // This auto-property, unlike the switches above, really stores its value: it starts false,
        // Initialize sets it to true, and reads return whatever was last written.
        get;
        set;
    }

    #endregion



    //*******************************************************
    // 以下プログラミング用

    // マップデバッグ用Log///////////////////////////////////////////////////////
    public static void MapLog(string s)
    {
        // The helper appends a newline after the message and writes through Debug.Log only when
        // MapLogEnable reads true, which that getter never does.
        if (MapLogEnable) { Debug.Log("MapLog: " + s + "\n"); }
    }
    public static void MapLogWarning(string s)
    {
        // This is the same gate as MapLog, but it writes at warning level.
        if (MapLogEnable) { Debug.LogWarning("MapLog: " + s + "\n"); }
    }

    // キャラ関係
    public static void CharaLog(string s)
    {
        // Category helpers use a "Name: " prefix and a trailing newline; here the message goes out
        // only when CharaLogEnable reads true.
        if (CharaLogEnable) { Debug.Log("CharaLog: " + s + "\n"); }
    }
    public static void CharaLogWarning(string s)
    {
        if (CharaLogEnable) { Debug.LogWarning("CharaLog: " + s + "\n"); }
    }
    // 敵関係
    public static void EnemyLog(string s)
    {
        // This prefix has no space after the colon, unlike the map, chara, sound and movie
        // helpers.
        if (EnemyLogEnable) { Debug.Log("EnemyLog:" + s + "\n"); }
    }
    public static void EnemyLogWarning(string s)
    {
        if (EnemyLogEnable) { Debug.LogWarning("EnemyLog:" + s + "\n"); }
    }

    // サウンド関係
    public static void SoundLog(string s)
    {
        if (SoundLogEnable) { Debug.Log("SoundLog: " + s + "\n"); }
    }
    public static void SoundLogWarning(string s)
    {
        if (SoundLogEnable) { Debug.LogWarning("SoundLog: " + s + "\n"); }
    }
    public static void SoundLogError(string s)
    {
        // This is the only helper here that writes at error level through Debug.LogError, and it
        // is still skipped while SoundLogEnable reads false.
        if (SoundLogEnable) { Debug.LogError("SoundLog: " + s + "\n"); }
    }

    // ムービー関係
    public static void MovieLog(string s)
    {
        // This writes only when MovieLogEnable reads true.
        if (MovieLogEnable) { Debug.Log("MovieLog: " + s + "\n"); }
    }
    public static void MovieLogWarning(string s)
    {
        if (MovieLogEnable) { Debug.LogWarning("MovieLog: " + s + "\n"); }
    }

    // フンク名ログ
    public static void DbgFuncNameLog(string s)
    {
        // Unlike the category helpers, this one and DbgCamChgLog add no trailing newline.
        if (bDEBUG_FUNC_NAME) { Debug.Log("FuncLog: " + s); }
    }

    // カメラ変更ログ
    public static void DbgCamChgLog(string s)
    {
        // This writes only when SCENE_CAM_CHG_LOG reads true.
        if (SCENE_CAM_CHG_LOG) { Debug.Log("CamChg: " + s); }
    }

    //*******************************************************

    static string Text = string.Empty;  //リリース時はずっと空

    // セーブフォルダを探してファイルを読み込む。
    private static bool UserFileLoad(string filePath, System.Text.Encoding encoding)
    {
        // Any exception from the read, not only a missing file, lands in the catch block, which
        // logs the fixed not-exist message and returns false.
        try
        {
            // On success Text is replaced with the whole file; if the read throws, the assignment
            // does not happen and Text keeps its earlier value.
            Text = @file.ReadAllText(filePath);
            // Success is judged only by a non-null result, so an empty file still counts as loaded
            // and returns true.
            return Text != null;
        }
        catch
        {
            Debug.Log("Not Exist DebugDefs.txt ");
            return false;
        }
    }

    /// <summary>
    /// Sets PRESENTATION_FOR_DALTALOR before the read, so it is true even when the file is absent.
    /// </summary>
    public static void Initialize()
    {
        // The file is looked for in the streaming-assets folder, the same base folder that
        // DebugSetting.Load uses for its scripts.
        string filePath = PathManager.GetStreamingAssetsPath() + DebugDefs.REFER_FILE_NAME;
        PRESENTATION_FOR_DALTALOR = true;
        bool result = UserFileLoad(filePath, Encoding.UTF8);   // ユーザが指定できるDebugDefs.txtはリリースには影響しない
        // Initialize ends after this check whether or not the read worked, so its only lasting
        // effects are on Text and PRESENTATION_FOR_DALTALOR.
        if (!result)
        {
            // ファイル内容に問題があるので取得しなかった。
            return;
        }
    }
}

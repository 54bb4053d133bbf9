public static class menu_drive_id
{

	/// <summary>
	///  共通イベントID
	/// </summary>
	public enum eMENU_EV_ID
	{
		MENUEVID_NONE=0,

		//! ディフォルト共通イベント
		MENUEVID_DEFEND		= 	MENUEVID_NONE,	// テーブルの一番最後

		//! フィールドメニュー専用 共通イベント
		MENUEVID_BEGIN=1,				// フィールドメニューの一番最初

		/// <summary>
		/// Same value as MENUEVID_BEGIN; the entries after it count up from 1.
		/// </summary>
		MENUEVID_NMLCMD_MAIN=1,			// 通常コマンド画面
		MENUEVID_NMLCMD_RECOVER_WAIT,	// 回復中に待つ
		MENUEVID_NMLCMD_DATALOAD,		// モード変更時のデータロード待ち時間用のイベント
		MENUEVID_NMLCMD_SENREKI,		// キャラクタ戦暦表示
		MENUEVID_TAC_PARTYCHANGE_WAIT,	// パーティ交換中に待つ

		MENUEVID_YAMABIKO_HUE,			// やまびこの笛によるイベント
		MENUEVID_ITEMHANDINIT_ANIME,	// アイテムの使用不可能アニメ

		// サブイベント
		MENUEVID_WORLD_MAP,					// ワールドマップ
		MENUEVID_MORI_MEMO,					// 森メモ
		MENUEVID_SKILL_SEED,				// スキルシード
		MENUEVID_MONSTEAM_HENSEI,			// モンスターチームメニュー
		MENUEVID_ALCHEMISTS_CAULDRON,		// 錬金自在(肥やし)
		MENUEVID_TACTICS_HELP,				// モードヘルプ
		MENUEVID_TACTICS_HELP_MES,			// モードヘルプ(メッセージ表示)
		MENUEVID_TACTICS_EQUIP_ON,			// 装備状態に遷移する	==守り人の腕輪用
		MENUEVID_TACTICS_EQUIP_OFF,			// 装備状態を解除する	==守り人の腕輪用
		MENUEVID_SHIEF_NOSE_MSG,			// 警報の鼻(１ターンの間メッセージを出力する)
		MENUEVID_ACTION_AFTER_MES,			// アイテム・タクティクススキル使用後のメッセージ

		// アイテム別処理
		MENUEVID_ACTION_AFTER_USEITEM_TOKAGE_EKISU,	// アイテム「アルケミーエキス」

		MENUEVID_ECHO_FLUTE,				// エコーフルート静止

		MENUEVID_NMLCMD_RECOVER_NOUI_WAIT,	// 回復中に待つ(（UIはだめ）
		MENUEVID_EXIT_FIELDMENU_IGNOREUI_WAIT, // メニューを抜けるまで待つ(（UIはだめ）
	}
}

/// <summary>
/// Data ids of the extra motion packs a character carries besides its model (0): the control
/// base, torch, battle-in, battle common and special, event motions.
/// </summary>
public enum DEF_DQ_MOTID
{
	DQ_MOTID_CTRLBASE = 1,		// 操作キャラ基本
	DQ_MOTID_TORCH,				// たいまつ
	DQ_MOTID_BTLIN,				// 戦闘突入
	DQ_MOTID_BTL_CMN,			// 戦闘共通
	DQ_MOTID_BTL_SP,			// 戦闘特殊
	DQ_MOTID_EVENT_GENERAL,		// イベント汎用
	DQ_MOTID_EV_ID_LAST,		// イベント個別（最後）
}

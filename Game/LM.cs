using UnityEngine;

//・ＢＧＭロード指定
public enum LM
{
	/// <summary>
	/// Zero means no BGM is set to load, and LM_NUM is the count of values.
	/// </summary>
	None = 0,
	LM_WALK,								//フィールド.
	LM_MENU,								//modeMenuTop時のプレートＢＧＭ.
	LM_MENU_EVENT,							//modeMenuTop時のプレートＢＧＭ.
	/// <summary>
	/// Battle BGM comes as a pre-battle load and then the battle itself.
	/// </summary>
	LM_DQ_PRE_BATTLE,						//DQ_PRE_BATTLE時のプレートＢＧＭ.
	LM_DQ_BATTLE,							//DQ_BATTLE時のプレートＢＧＭ.
	LM_DQ_BATTLE_DGB,						//DQ_BATTLE時のプレートＢＧＭ.
	/// <summary>
	/// Party talk BGM is preloaded before it plays.
	/// </summary>
	LM_PRE_LOAD_PARTYTALK,					//PartyTalkＢＧＭ.
	LM_PARTYTALK,							//PartyTalkＢＧＭ.
	LM_DQ_CASINO,							//DQ_CASINO時のプレートＢＧＭ.
	LM_MENU_OPENWAIT,						//5.6版フィールドところのOPENWAIT用のメニューＢＧＭ
	LM_RIDEOBJ_LOOP,						//乗り物のループ再生用ＢＧＭ.
	LM_RIDEOBJ_SEQ,							//乗り物のシーケンスＢＧＭ.
	LM_PRE_WAIT_PARTYTALK,					//PartyTalk用ウェイトＢＧＭ.

	LM_NUM,
}

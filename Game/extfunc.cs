/* パッド入力(アクション) */
public static class extfunc
{
	/// <summary>
	/// ED_PAD_ACTION_DQ (48) is the bit sum of ED_PAD_ACTION (32) and ED_PAD_TO_MENU (16), so it
	/// covers both inputs.
	/// </summary>
	public const int ED_PAD_ACTION_DQ = 48;

	public const int ED_PAD_ACTION = 32;
	
	/* マッピング切り替え */
	public const int ED_PAD_TO_EDIT = 256;

	public const int ED_PAD_TO_MENU = 16;
	
	/* マップ切り替え */
	public const int ED_PAD_VIEW = 2;
	
	/* パッド入力(キャンセル) */
	public const int ED_PAD_CANCEL = 64;

	/* パッド入力(項目選択) */
	public const int ED_PAD_OPT = 128;

	/* パッド入力(アイテム使用) */
	public const int ED_PAD_USE_ITEM = 128;
	
	/* MesNext入力 */
	public const int ED_PAD_MES_NEXT = 0xF3F5;

	/* item-kind */
	public const int ITEM_ETC		= 0; /* たから */
	/// <summary>
	/// Item kinds run from 0 to 4 after ITEM_ETC. They are plain indices, not bit flags.
	/// </summary>
	public const int ITEM_HANMMER	= 1; /* ハンマー*/
	public const int ITEM_GUN		= 2; /* じゅう */
	public const int ITEM_SWORD		= 3; /* けん */
	public const int ITEM_RING		= 4; /* ゆびわ */

	/// <summary>
	/// Character IDs 0 to 3, with monsters grouped under a single ID.
	/// </summary>
	public const int CHRID_MINTS = 0;
	public const int CHRID_MONICA = 1;
	public const int CHRID_ROBO = 2;
	public const int CHRID_MONSTER = 3;

	public const int SPT_SCREEN = 0;
	public const int SPT_PRIM   = 1;
	
	/// <summary>
	/// Alpha modes are sequential values 0 to 4, so they must not be combined with OR.
	/// </summary>
	public const int SPT_ALPHA_DEFAULT	= 0;
	public const int SPT_ALPHA_BLEND	= 1;
	public const int SPT_ALPHA_ADD		= 2;
	public const int SPT_ALPHA_SUB		= 3;
	public const int SPT_ALPHA_OFF		= 4;

	public const int TRAIN_NPC_NUM				= 12;
	
	/** 反射棒：モードの定義 */
	public const int REV_MODE_OFF				= 0;
	public const int REV_MODE_ROOM		= 1;
	public const int REV_MODE_STUDIO_A	= 2;
	public const int REV_MODE_STUDIO_B	= 3;
	public const int REV_MODE_STUDIO_C	= 4;
	
	/**
	NPCﾒｯｾｰｼﾞ番号
	*/
	public const int NPC_MES_NAME = 0;
	/// <summary>
	/// NPC message numbers skip 5 to 8, so NPC_MES_NAME_TRAIN is 9.
	/// </summary>
	public const int NPC_MES_MENU_HELP = 1;
	public const int NPC_MES_TRAIN_HUKIDASHI = 2;
	public const int NPC_MES_TRAIN_STATUS = 3;
	public const int NPC_MES_TRAIN_ABILITY = 4;
	public const int NPC_MES_NAME_TRAIN = 9;
	
	/// <summary>
	/// These attributes are single-bit flags that can be combined with OR.
	/// </summary>
	public const int FATR_DRAW_ON =				0x01;	/* 描画ON */
	public const int FATR_DRAW_B_CHAIN_OFF =	0x02;	/* 連鎖の表示をOFF */
	public const int FATR_DRAW_T_CHAIN_OFF =	0x04;	/* 待機中の輝きをOFF */

	public const int FATR_DRAW_OFF			= 0x00;	/* 描画OFF */
	public const int FATR_DRAW_ALL			= FATR_DRAW_ON;
	/// <summary>
	/// FATR_DRAW is 0x03, which draws with the chain display off. FATR_DRAW_OFFALL is 0x02, which
	/// has the chain bit set but the draw bit clear.
	/// </summary>
	public const int FATR_DRAW 				= (FATR_DRAW_ON | FATR_DRAW_B_CHAIN_OFF);
	public const int FATR_DRAW_OFFALL		= (FATR_DRAW_B_CHAIN_OFF);

	/* BGM動作モード */
	public const int		BGM_MODE_IDLE 		= 0x0000;
	/// <summary>
	/// Each active BGM mode has its own high bit, from 0x1000 to 0x8000, so it can be tested by
	/// mask. IDLE is zero and sets no bit.
	/// </summary>
	public const int		BGM_MODE_RUNNING 	= 0x1000;
	public const int		BGM_MODE_PAUSE 		= 0x2000;
	public const int		BGM_MODE_FADE 		= 0x4000;
	public const int		BGM_MODE_TERMINATE 	= 0x8000;
};

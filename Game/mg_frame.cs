/// <summary>
/// Frame flags for transform type, draw state and look-at mode. Most are single bits that combine
/// with OR; for example, FRM_DRAW is 0x01 | 0x02, which gives 0x03.
/// </summary>
public static class mg_frame{

	public const int FRM_ROT		=	0x0001;					// 回転行列
	public const int FRM_TRNS_ROT	=	0x0002;					// 回転＋移動（？）
	public const int FRM_TRANS_ROT	=	(FRM_ROT | FRM_TRNS_ROT);	// 移動＋回転

	public const int FRM_DRAW_OFF				= 0x00;	/* 表示しない */
	public const int FRM_DRAW_ON				= 0x01;	/* 表示する */
	public const int FRM_DRAW_B_CHAIN_OFF		= 0x02;	/* BChain をOFF */
	public const int FRM_DRAW_T_CHAIN_OFF		= 0x04;	/* TChain をOFF */
	public const int FRM_DRAW_TB_CHAIN_OFF		= (FRM_DRAW_B_CHAIN_OFF | FRM_DRAW_T_CHAIN_OFF);
	public const int FRM_DRAW					= (FRM_DRAW_ON | FRM_DRAW_B_CHAIN_OFF);
	public const int FRM_DRAW_ALL				= 0x0001;
	public const int FRM_DRAW_OFFALL			= 0x0002;

	public const int FRM_LOOK_OFF		= 0x00;
	public const int FRM_LOOKZ			= 0x01;
	public const int FRM_LOOK_RY		= 0x10;

	public const int FRM_LOOKZ_RY		= (FRM_LOOKZ|FRM_LOOK_RY);
	/// <summary>
	/// Equals FRM_LOOKZ (1) rather than adding a new bit, so a flag test cannot tell these two
	/// values apart.
	/// </summary>
	public const int FRM_LOOKZ_RXY		= 1;
}

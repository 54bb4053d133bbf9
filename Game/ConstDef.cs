/*
 * Holds game-wide tuning values: party, skill and item limits, movement speeds, talk and event
 * radii, base screen sizes and small screen helpers.
 */
using UnityEngine;

public static class ConstDef
{
	/// <summary>
	/// ドラゴンクエストXのパーティ最大人数
	/// </summary>
	public const int DQ_PARTY_NUM = 4;
	
	/// <summary>
	/// スキルのポイント加減算最大値
	/// </summary>
	public const int SKILL_LIMMIT_VOL = 100;
	
	/// <summary>
	/// アイテム所持リストの最大数
	/// </summary>
	public const int ITEM_HAVELIST_MAX = 12;
	
	/// <summary>
	/// メインパーティ時の所持可能数
	/// </summary>
	public const int ITEM_HUKURO_MAX_BUFF = 480;
	
	/// <summary>
	/// すなぶくろアイテム最大数
	/// </summary>
	public const int ITEM_HUKURO_MAX = 396;
	public const int ITEM_HUKUROITEM_MAX = 999;
	public const int ITEM_HUKURO_ID = 4;
	
	public static float PlayerRideRunSpeed = 15.0f;
	/// <summary>
	/// Computed once when the type initializes: 3 * (15 / 5) = 9. PlayerRideRunSpeed is a writable
	/// static, and assigning it later does not update this value.
	/// </summary>
	public static float PlayerRideWalkSpeed = ConstDef.PlayerWalkSpeed * (ConstDef.PlayerRideRunSpeed / ConstDef.PlayerRunSpeed);
	
	public const float BaseScreenWidth = 640.0f;
	public const float BaseScreenHeight = 960.0f;
	public const float ExScreenHeightBg = 1136.0f;
	
	public static float GetScreenWidth() { return Screen.width; }
	public static float GetScreenHeight() { return Screen.height; }

	/// <summary>
	/// Return the same raw Screen size as GetScreenWidth and GetScreenHeight.
	/// </summary>
	public static float GetFixedScreenWidth() { return ConstDef.GetScreenWidth(); }
	public static float GetFixedScreenHeight() { return ConstDef.GetScreenHeight(); }
	
	public static int GetScreenDepthBits() {
		// Gives 24 when DepthBitsAPI reports a 24-bit depth buffer, otherwise 16.
		int bits = DepthBitsAPI.DepthBufferIs24Bits() ? 24 : 16;
		return bits;
	}
	
	public const float Epsilon = 1.401298e-22f;	// ゼロ除算防止(とりあえず)

	public const float TalkRadius	= 4.0f;
	public const float AutoTalkRadius = 2.5f;
	public const float TalkSmoothDirection = 7.0f;
	/// <summary>
	/// Squared forms of the radii: 4 * 4 = 16 and 2.5 * 2.5 = 6.25; SqrAutoEventRadius below is 1.5
	/// * 1.5 = 2.25.
	/// </summary>
	public const float SqrTalkRadius	= ConstDef.TalkRadius * ConstDef.TalkRadius;
	public const float SqrAutoTalkRadius = ConstDef.AutoTalkRadius * ConstDef.AutoTalkRadius;
	public const float AutoEventRadius = 1.5f;
	public const float SqrAutoEventRadius = ConstDef.AutoEventRadius * ConstDef.AutoEventRadius;
	public const string ShaderPropertyName_RimColor = "_RimColor";
	
	public const float TalkDistanceForNPC = 4.5f;
	public const float TalkDistanceForShop = 4.5f;
	public const float TalkDistanceDefault = 4.5f;
		
	//---
	public const float MoveDistanceHuman = 10.0f;
	public const float MoveDistanceTopo = 1.37f;
	public const float MoveDistanceShip = 40.0f;
	public const float MoveDistanceShincho = 10.0f;
	
	//---
	public const float Gravity = 20.0f;
	public const float PlayerWalkSpeed = 3.0f;
	public const float PlayerRunSpeed = 5.0f;
	
	//---
	public const int SOUND_STRM_NUM = 8; /**< ストリーム再生数上限 */
	public const int UCHAR_MAX = 255;
	/// <summary>
	/// Equals int.MaxValue, 2147483647.
	/// </summary>
	public const int INT_MAX = (0x7fffffff);
}

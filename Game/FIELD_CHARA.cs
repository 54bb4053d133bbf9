/*
 * Holds the runtime state of one placed field monster: its source placement, its character
 * instance, the current action id and progress, and the timers and think bits that the movement
 * step reads. IsLoaded requires both a placement and a character. InitA empties the slot, and
 * FadeOut sets status to 2 and starts the character's fade.
 */
using UnityEngine;

public class FIELD_CHARA : CppClass
{
    public const int THINK_BIT_PLAYER_FIND    = 0x01;
    public const int THINK_BIT_PLAYER_ACTION  = 0x02;
	public const int THINK_BIT_PLAYER_AVOID   = 0x100;

	public FIELD_PLACE_CHARAINFO p_src_place;
	public PLACEMONS_DATA p_placed_mons;
	public sbyte type;						// 動きのタイプ
	public sbyte status;					// キャラクタの状態
	public short fld_action_id;				// 今のアクション
	public short fld_action_prog;			// 今のプログレス
	public short mot_loop_cnt;				// 現在のループ回数
    public int wait_frame;
	public int[] think_info = new int[4];
	/// <summary>
	/// Combination of the THINK_BIT flags. The movement step sets FIND and ACTION by distance to
	/// the player, and a handler sets AVOID when it gives up on the player.
	/// </summary>
	public int think_bit;
	public int avoid_frm;
	public bool def_set;					// あるとき指定する事があれば設定する専用
	public Vector3 trg_pos;					// 指定目標
	public CCharacter2 m_Cchara;
	public short mos_scene_id;
    public mgCStack stack;
		
    public bool IsLoaded()
    {
        if(!p_src_place || !m_Cchara)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 初期拠点の取得
    /// </summary>
    public void GetPlacedBasePos(out Vector3 p)
    {
        p_placed_mons.GetPlacePos(out p);
    }

	/// <summary>
	/// 状態の変化
	/// </summary>
	public void FadeOut()
	{
		status = 2;
		
		// フェードフラグをONにしていく
		if(m_Cchara)
		{
            m_Cchara.SetDrawOffFlag(1);
			m_Cchara.SetFadeFlag(true);
		}
	}

	public void InitA()
	{
		p_src_place = null;
		status = 0;
		m_Cchara = null;
		think_bit = 0;
		def_set = false;
	}
}

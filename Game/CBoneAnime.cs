/*
 * Drives up to four named bones of an attached character with a rotation on one axis, either
 * looping over time or set by a strength value. Attach binds the character and clears the slots,
 * and the SettingAnime methods register bones and capture their current rotation. Each Step call
 * then rewrites every registered bone from a shared phase counter or from a per-bone strength.
 * Step moves nothing until SetAnimeFlg(true). Turning the flag off or calling Finish puts the
 * bones back to their captured rotations, and Finish also detaches the character.
 */
using UnityEngine;

public class CBoneAnime
{
	/// <summary>
	/// One bone slot. An empty m_name marks it free after Attach, m_init_rot is the rotation read
	/// at registration, and m_rot_type picks how Step computes the swing.
	/// </summary>
	public class EV_BONE_ANIME
	{
		public string m_name;	// ボーン名
		public sbyte m_rot_direction;		// 軸
		public float m_rot_move_range;		// 動く範囲
		public float m_rot_ani;		// 現在の頻度
		public float m_rot_ofs;		// オフセット
		public short m_rot_type;		// タイプ
		public float m_rot_sp;		// 速度
		public float m_rot_strong;	// 強さ
		public Vector3 m_init_rot = new Vector3();
	};

	public enum eEVBONE_ROTDIRECTION
	{
		EVBONE_ROT_X,
		EVBONE_ROT_Y,
		EVBONE_ROT_Z,
		EVBONE_ROT_X_SUB,
		EVBONE_ROT_Y_SUB,
		EVBONE_ROT_Z_SUB,
	};

	public enum eEVBONE_ROTTYPE			// 回転種別
	{
		EVBONE_ROT_TIME,				// 時間
		EVBONE_ROT_STRONG				// 強さ
	};

	public const int BONT_ANIME_1CUTFRAME	=	4;		// ← これはかくかくするための値
	public const int BONE_ANIME_DIV		=	4;		// ボーン動作の分解能
	public const int EV_BONE_INFNUM		=	4;		// ボーンアニメ用コントローラーの数
	public const float BONE_ANIME_SP_DEF = 3.1415927f;

	protected bool m_flag;
	protected bool m_animeflag;
	/// <summary>
	/// This phase counter is shared by all slots, and its cycle length is m_anime_onecut *
	/// m_anime_cut_num Step calls.
	/// </summary>
	protected short m_steplevel_counter;
	protected short m_anime_onecut;
	protected short m_anime_cut_num;
	protected bool m_anime_cut_smooth;

	protected CCharacter m_chara;
	/// <summary>
	/// The registered slots are always 0 to m_boneInfoNum-1, because registration fills the first
	/// free slot and only Attach frees slots, all at once.
	/// </summary>
	protected short m_boneInfoNum;
	protected EV_BONE_ANIME[] m_boneInfo = new EV_BONE_ANIME[EV_BONE_INFNUM];

	public CBoneAnime()
	{
		for (int i = 0; i < m_boneInfo.Length; i++){
			m_boneInfo[i] = new EV_BONE_ANIME();
		}
		Initialize();
	}

	/// <summary>
	/// Maps a direction to a Vector3 component index: 0 and 3 give X, 1 and 4 give Y, 2 and 5 give
	/// Z.
	/// </summary>
	protected int getBoneRot(int dir)
	{
		return dir % 3;
	}

	protected int searchBoneInfo(string fn)
	{
		if (!IsUsed()) return -1;
		if (fn == null) return -1;

		for (int i=0; i<m_boneInfoNum; i++){
			if (!fn.Equals(m_boneInfo[i].m_name)) continue;
			return i;
		}

		return -1;
	}

	/// <summary>
	/// The _SUB directions (3 to 5) swing the opposite way, so a swing of 10 on direction 4 becomes
	/// -10 on Y.
	/// </summary>
	protected float getAddBoneRot(int dir, float add)
	{
		if (dir >= 3) return -add;		// dir >= ROT_X_SUB
		else return add;
	}

	public void Initialize()
	{
		m_flag			=	false;		// 使用していない
		m_animeflag		=	false;
		m_chara			=	null;
		m_boneInfoNum	=	0;

		m_steplevel_counter	= 0;
		m_anime_onecut = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(BONT_ANIME_1CUTFRAME);
		m_anime_cut_num = BONE_ANIME_DIV;
		m_anime_cut_smooth = false;
	}

	public bool IsUsed()
	{
		if (m_flag == false) return false;
		if (!m_chara) return false;
		return true;
	}

	public void SetAnimeFlg(bool flg)
	{
		m_animeflag = flg;
		if (m_animeflag == false){
			InitPosing(true);
		}
	}

	public void Attach(CCharacter chara)
	{
		// A null character switches the object off; otherwise every slot is emptied so
		// registration starts again at slot 0.
		m_chara = chara;
		if (m_chara == null){
			m_flag = false;
			return;
		}
		
		m_flag = true;
		m_boneInfoNum = 0;

		for (int i=0; i<EV_BONE_INFNUM; i++){
			m_boneInfo[i].m_name = string.Empty;
			m_boneInfo[i].m_rot_direction = 0;
			m_boneInfo[i].m_rot_move_range = 0.0f;
			m_boneInfo[i].m_init_rot = Vector3.zero;
		}
	}

	public void SettingAnimeTime(string frame_name, int dir, float move_range){ SettingAnimeTime(frame_name, dir, move_range, 0.0f); }
	/// <summary>
	/// Fills the first free slot only if the frame is found; a missing frame leaves every slot
	/// free. The bone's rotation at this moment becomes its rest pose.
	/// </summary>
	public void SettingAnimeTime(string frame_name, int dir, float move_range, float rot_pos_ofs)
	{
		if (IsUsed() == false) return;
		if (frame_name == null) return;

		mgCFrame nowframe = m_chara.GetFrame();
		if (nowframe == null) return;
		if (m_boneInfoNum >= EV_BONE_INFNUM) return;

		mgCFrame ptr;
		for (int i=0; i<EV_BONE_INFNUM; ++i)
		{
			if ((string.Empty).Equals(m_boneInfo[i].m_name) == false) continue;

			ptr = nowframe.SearchFrame(frame_name);
			if (ptr == null) continue;

			m_boneInfo[i].m_name = frame_name;
			m_boneInfo[i].m_rot_direction = (sbyte)dir;
			m_boneInfo[i].m_rot_move_range = move_range;
			m_boneInfo[i].m_rot_ani = 0.0f;
			m_boneInfo[i].m_rot_ofs = rot_pos_ofs;
			m_boneInfo[i].m_rot_type = (short)eEVBONE_ROTTYPE.EVBONE_ROT_TIME;
			m_boneInfo[i].m_rot_sp = BONE_ANIME_SP_DEF;
			m_boneInfo[i].m_init_rot = ptr.GetRotation();

			m_boneInfoNum++;
			break;
		}
	}

	public void SettingAnimeStrong(string frame_name, int dir, float move_range){ SettingAnimeStrong(frame_name, dir, move_range, 0.0f); }
	/// <summary>
	/// Strength-driven registration: the swing is the move range times the absolute strength from
	/// SetRotStrong, which starts at zero.
	/// </summary>
	public void SettingAnimeStrong(string frame_name, int dir, float move_range, float rot_pos_ofs)
	{
		if (IsUsed() == false) return;
		if (frame_name == null) return;

		mgCFrame nowframe = m_chara.GetFrame();
		if (nowframe == null) return;
		if (m_boneInfoNum >= EV_BONE_INFNUM) return;

		mgCFrame ptr;
		for (int i=0; i<EV_BONE_INFNUM; ++i)
		{
			if ((string.Empty).Equals(m_boneInfo[i].m_name) == false) continue;

			ptr = nowframe.SearchFrame(frame_name);
			if (ptr == null) continue;

			m_boneInfo[i].m_name = frame_name;

			m_boneInfo[i].m_rot_direction = (sbyte)dir;
			m_boneInfo[i].m_rot_move_range = move_range;
			m_boneInfo[i].m_rot_ani = 0.0f;
			m_boneInfo[i].m_rot_ofs = rot_pos_ofs;
			m_boneInfo[i].m_rot_type = (short)eEVBONE_ROTTYPE.EVBONE_ROT_STRONG;
			m_boneInfo[i].m_rot_strong = 0.0f;
			m_boneInfo[i].m_init_rot = ptr.GetRotation();

			m_boneInfoNum++;
			break;
		}
	}
	public void SetRotSpeed(string fn, float sp)
	{
		int no = searchBoneInfo(fn);
		if (no == -1) return;
		m_boneInfo[no].m_rot_sp = sp;
	}

	public void Set1CutFrame() { Set1CutFrame(BONT_ANIME_1CUTFRAME); }
	public void Set1CutFrame(int frm)
	{
		if (frm > 0) {
			m_anime_onecut = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(frm);
		}
	}

	public void SetCutFrameNum() { SetCutFrameNum(BONE_ANIME_DIV); }
	public void SetCutFrameNum(int cut_num){ SetCutFrameNum(cut_num, true); }
	public void SetCutFrameNum(int cut_num, bool smooth)
	{
		if (cut_num > 0){
			m_anime_cut_num = (short)cut_num;
			m_anime_cut_smooth = smooth;
		}
	}

	public void SetRotStrong(string fn, float vol)
	{
		int no = searchBoneInfo(fn);
		if (no == -1) return;
		// A positive strength within 0.03 of the stored one is ignored, while zero or negative
		// values are always stored.
		if (vol > 0.0f && Mathf.Abs(vol - m_boneInfo[no].m_rot_strong) < 0.03f) return; 	// 前と同じ差分のときは
		m_boneInfo[no].m_rot_strong = vol;
	}

	public void Step(float level)
	{
		if (IsUsed() == false) return;
		if (m_animeflag == false) return;

		mgCFrame nowframe = m_chara.GetFrame();
		if (nowframe == null) return;
		if (level < 0.0f) level = 0.0f;

		mgCFrame ptr;
		Vector3 v;

		
		int rcnt;
		// A positive level advances the counter and wraps it at the cycle length, so 4 frames per
		// cut and 4 cuts give 0 to 15. Otherwise, if slot 0 is time-driven and smooth, the counter
		// drops by 3 per call toward 0; in every other case it snaps to 0.
		if (0.0f < level){
			rcnt = m_anime_onecut * m_anime_cut_num;
			if (rcnt < 1) rcnt = 1;				// セーフティ＆div0防止
			m_steplevel_counter++;
			m_steplevel_counter %= (short)rcnt;		// 周期でループさせる
		}else if (m_boneInfo[0].m_rot_type == (short)eEVBONE_ROTTYPE.EVBONE_ROT_TIME && m_anime_cut_smooth){
			m_steplevel_counter -= 3;
			if (m_steplevel_counter < 0) m_steplevel_counter = 0;
		}else{
			m_steplevel_counter = 0;
		}

		for (int i=0; i<m_boneInfoNum; i++){		// m_boneInfoNumだけのコントロールフレームがある
			ptr = nowframe.SearchFrame(m_boneInfo[i].m_name);
			if (ptr == null) continue;						// 対象が見つからなかった

			// Only the animated axis is filled, so the other two components written back are zero.
			v = Vector3.zero;

			int rot_type = getBoneRot(m_boneInfo[i].m_rot_direction);
			float rot_ofs = mg_calc.mgAngleLimit(m_boneInfo[i].m_init_rot[rot_type] + m_boneInfo[i].m_rot_ofs);
			if (m_boneInfo[i].m_rot_type == (short)eEVBONE_ROTTYPE.EVBONE_ROT_TIME){
				float count;
				int cnt;
				// Stepped mode: with 4 frames per cut, counter ranges 0-3, 4-7, 8-11 and 12-15
				// give 0, 0.5, 1 and 0.5, and any cut index above 3 gives 0.
				if (m_anime_cut_smooth == false){
					cnt = m_steplevel_counter / m_anime_onecut;
					if (cnt == 1 || cnt == 3){
						count = 0.5f;
					}else if (cnt == 2){
						count = 1.0f;
					}else{
						count = 0.0f;
					}
				}else{
					// Smooth mode is a triangle wave: in a 16-step cycle all_count is 8, so
					// counter 4 gives 0.5, counter 8 gives 1 and counter 12 gives 0.5.
					rcnt = m_anime_onecut * m_anime_cut_num;
					int all_count = rcnt >> 1;
					if (all_count < 1) all_count = 1;	// セーフティ＆div0防止
					if (m_steplevel_counter < all_count){
						count = m_steplevel_counter / (float)all_count;
					}else{
						count = 2.0f - m_steplevel_counter / (float)all_count;
					}
				}

				// 移動
				v[rot_type] = getAddBoneRot(m_boneInfo[i].m_rot_direction, m_boneInfo[i].m_rot_move_range * count);
				// 次のベクトルへ
				m_boneInfo[i].m_rot_ani = mg_calc.mgAngleLimit(m_boneInfo[i].m_rot_ani + m_boneInfo[i].m_rot_sp);
			}else if (m_boneInfo[i].m_rot_type == (short)eEVBONE_ROTTYPE.EVBONE_ROT_STRONG){
				// For example, a move range of 30 with strength -0.5 gives 15, or -15 on a _SUB
				// direction.
				float count = Mathf.Abs(m_boneInfo[i].m_rot_strong);
				// 移動
				v[rot_type] = getAddBoneRot(m_boneInfo[i].m_rot_direction, m_boneInfo[i].m_rot_move_range * count);
			}

			// 移動の計算
			v[rot_type] = mg_calc.mgAngleLimit(rot_ofs + v[rot_type]);
			// 移動
			ptr.SetRotation(v);
		}
	}

	public void InitPosing(){ InitPosing(false); }
	/// <summary>
	/// When ofs_thinking is true, the animated axis gets the captured angle plus the slot offset,
	/// which is Step's zero-swing pose.
	/// </summary>
	public void InitPosing(bool ofs_thinking)
	{
		if (IsUsed() == false) return;
		mgCFrame nowframe = m_chara.GetFrame();
		if (nowframe == null) return;
		
		mgCFrame ptr;
		Vector3 v;
		for (int i=0; i<m_boneInfoNum; i++){		// m_boneInfoNumだけのコントロールフレームがある
			ptr = nowframe.SearchFrame(m_boneInfo[i].m_name);
			if (ptr == null) continue;		// 対象が見つからなかった

			v = m_boneInfo[i].m_init_rot;
			if (ofs_thinking){
				int rot_type = getBoneRot(m_boneInfo[i].m_rot_direction);
				float rot_ofs = mg_calc.mgAngleLimit(m_boneInfo[i].m_init_rot[rot_type] + m_boneInfo[i].m_rot_ofs);
				v[rot_type] = rot_ofs;
			}

			ptr.SetRotation(v);
		}
	}

	public void Finish()
	{
		if (IsUsed() == false) return;
		mgCFrame nowframe = m_chara.GetFrame();
		if (nowframe == null) return;

		// The pose must be restored before Initialize clears m_chara, because InitPosing checks
		// IsUsed.
		InitPosing();	// 初期ポーズへ	
		Initialize();	// 未使用へ
	}
};

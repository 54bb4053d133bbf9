/*
 * Per-player field control state: the polygon under the player and the polygon used for
 * encounters, the walk distance, a countdown for the own-view camera, and a cancel flag. The four
 * field-effect counters are not stored here. A static indexer reads and writes them directly in
 * the save data, so every instance shares them. addWalkDistance counts them down as the player
 * walks, and SetFieldAction starts them again. Initialize must run before any member that uses
 * g_MoveInfo or m_SlipInfo, because those objects are only created there.
 */
using UnityEngine;

public class MAIN_CTRL_INFO : CppClass
{
	public enum ATR
	{
		ATR_R,
		ATR_G,
		ATR_B,
		ATR_A
	}

	public enum F_ACTCNT
	{
		F_ACTCNT_TOHEROSU,
		F_ACTCNT_SHINOBI,
		F_ACTCNT_SEISUI,
		F_ACTCNT_SEISUI_SUPER,
		F_ACTCNT_NUM
	}

	/// <summary>
	/// Indexes 0 to 3 map to four persistent item counters in the save data. Any other index logs
	/// an error; a read then returns 0 and a write is ignored.
	/// </summary>
	public class FieldJyumonCountAccessor
	{
		public int this[int f_actcnt]
		{
			get
			{
				switch (f_actcnt)
				{
				case 0:
					return dq_main.SaveData.UserData.PersistItem.Toherosu;
				case 1:
					return dq_main.SaveData.UserData.PersistItem.Shinobi;
				case 2:
					return dq_main.SaveData.UserData.PersistItem.Seisui;
				case 3:
					return dq_main.SaveData.UserData.PersistItem.SuperSeisui;
				default:
					Debug.LogError(f_actcnt + " : out of range");
					return 0;
				}
			}
			set
			{
				switch (f_actcnt)
				{
				case 0:
					dq_main.SaveData.UserData.PersistItem.Toherosu = value;
					break;
				case 1:
					dq_main.SaveData.UserData.PersistItem.Shinobi = value;
					break;
				case 2:
					dq_main.SaveData.UserData.PersistItem.Seisui = value;
					break;
				case 3:
					dq_main.SaveData.UserData.PersistItem.SuperSeisui = value;
					break;
				default:
					Debug.LogError(f_actcnt + " : out of range");
					break;
				}
			}
		}
	}

	public const int MESDRAW_NOW = 1;

	public const int MESDRAW_NOW_STS = 2;

	public const int MESDRAW_PRVFRM_STS = 4;

	public MoveCheckInfo g_MoveInfo;

	public MoveCheckInfo g_MoveInfo_his;

	public bool now_falling;

	public int fall_counter;

	public bool field_encflag;

	public CCPoly enc_poly = new CCPoly();

	public int env_seq_no;

	public float walk_dist;

	public float walk_dist_one;

	public short ownview_endcnt;

	public bool ev_wait_bit;

	public byte mes_draw_sys;

	public CCTRL_SLIP m_SlipInfo;

	public static MAIN_CTRL_INFO.FieldJyumonCountAccessor field_jyumon_count = new MAIN_CTRL_INFO.FieldJyumonCountAccessor();

	public MAIN_CTRL_INFO()
	{
	}

	public bool IsOnTarap()
	{
		return this.g_MoveInfo.IsOnTarap();
	}

	public float getWalkDist()
	{
		return this.walk_dist;
	}

	/// <summary>
	/// Both totals are clamped at zero. walk_dist_one is used up in 56-unit steps, and on each step
	/// every positive counter loses one when encount is true. For example, walk_dist_one 50 plus
	/// add 70 gives 120, which is two steps, leaving 8. A counter at 1 reaches 0 on the first step
	/// and sets its bit in chng (1, 2, 8 or 16). The method returns the new total.
	/// </summary>
	public float addWalkDistance(float add, out int chng, bool encount)
	{
		float dist = this.walk_dist + add;
		if (dist < 0f)
		{
			dist = 0f;
		}
		this.walk_dist = dist;
		chng = 0;
		dist = this.walk_dist_one + add;
		if (dist < 0f)
		{
			dist = 0f;
		}
		this.walk_dist_one = dist;
		while (56f <= this.walk_dist_one)
		{
			if (encount)
			{
				if (0 < field_jyumon_count[0])
				{
					field_jyumon_count[0]--;
					if (field_jyumon_count[0] <= 0)
					{
						chng |= 1;
					}
				}
				if (0 < field_jyumon_count[1])
				{
					field_jyumon_count[1]--;
					if (field_jyumon_count[1] <= 0)
					{
						chng |= 2;
					}
				}
				if (0 < field_jyumon_count[2])
				{
					field_jyumon_count[2]--;
					if (field_jyumon_count[2] <= 0)
					{
						chng |= 8;
					}
				}
				if (0 < field_jyumon_count[3])
				{
					field_jyumon_count[3]--;
					if (field_jyumon_count[3] <= 0)
					{
						chng |= 16;
					}
				}
			}
			// The step is subtracted even when encount is false, so distance walked without
			// encounters never builds up for later decrements.
			this.walk_dist_one -= 56f;
		}
		return this.walk_dist;
	}

	public void resetWalkDistance()
	{
		this.walk_dist = 0f;
		this.walk_dist_one = 0f;
	}

	/// <summary>
	/// Each effect restarts at 255 steps; F_ACTCNT_NUM changes nothing.
	/// </summary>
	public void SetFieldAction(MAIN_CTRL_INFO.F_ACTCNT action)
	{
		if (action == MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_TOHEROSU)
		{
			field_jyumon_count[0] = 255;
		}
		if (action == MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SHINOBI)
		{
			field_jyumon_count[1] = 255;
		}
		if (action == MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI)
		{
			field_jyumon_count[2] = 255;
		}
		if (action == MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI_SUPER)
		{
			field_jyumon_count[3] = 255;
		}
	}

	/// <summary>
	/// Uses the same bit layout as chng in addWalkDistance, where bit 4 is never set.
	/// </summary>
	public int GetFieldActionStatus()
	{
		int status = 0;
		if (0 < field_jyumon_count[0])
		{
			status |= 1;
		}
		if (0 < field_jyumon_count[1])
		{
			status |= 2;
		}
		if (0 < field_jyumon_count[2])
		{
			status |= 8;
		}
		if (0 < field_jyumon_count[3])
		{
			status |= 16;
		}
		return status;
	}

	public void OnCtrlCancel()
	{
		this.ev_wait_bit = true;
	}

	public void OffCtrlCancel()
	{
		this.ev_wait_bit = false;
	}

	public bool CheckCtrlCancel()
	{
		return this.ev_wait_bit;
	}

	/// <summary>
	/// Returns null when the player is not standing on a polygon; GetFootPoly returns the polygon
	/// regardless.
	/// </summary>
	public CCPoly CheckFootPoly()
	{
		if (this.g_MoveInfo.foot)
		{
			return this.g_MoveInfo.fpoly;
		}
		return null;
	}

	public CCPoly GetFootPoly()
	{
		return this.g_MoveInfo.fpoly;
	}

	public void InitPoly()
	{
		this.g_MoveInfo.fpoly.ZeroClear();
		this.enc_poly.ZeroClear();
		this.field_encflag = false;
	}

	public int GetEncountBtlMapNo()
	{
		return this.enc_poly.attr.btlmap;
	}

	/// <summary>
	/// A negative tile number yields 0. A positive one gets 50 added when field_encflag and save
	/// flag 42 are both set, so 12 becomes 62.
	/// </summary>
	public int GetEncountTileNo()
	{
		int tile_no = this.enc_poly.attr.encountNo;
		if (tile_no < 0)
		{
			return 0;
		}
		if (this.field_encflag && dq_main.SaveData.GetBitFlag(42) && 0 < tile_no)
		{
			tile_no += 50;
		}
		return tile_no;
	}

	public int CheckEncTile(dqCScene scene, Vector3 chara_pos)
	{
		return this.GetEncTile(scene, chara_pos, ref this.enc_poly);
	}

	/// <summary>
	/// Always returns 0. Its real results are which polygon encPoly points to, field_encflag and
	/// env_seq_no. Because CheckEncTile passes this.enc_poly by ref, GetAreaCode below already sees
	/// the newly chosen polygon.
	/// </summary>
	private int GetEncTile(dqCScene scene, Vector3 chara_pos, ref CCPoly encPoly)
	{
		this.field_encflag = false;
		if (dq_mapinfo.IsCheckWorldField(dq_mapjump.GetNowMapNo()))
		{
			this.field_encflag = true;
			dq_ctrl.main_ctrl_info.env_seq_no = this.g_MoveInfo.fpoly.attr.envSound * 4;
			// When the player is not on a polygon, a downward probe supplies the environment sound
			// instead.
			if (!this.g_MoveInfo.foot)
			{
				CCPoly ccpoly = new CCPoly();
				dq_move.CheckPositionY(scene, ref chara_pos, ccpoly, 2600f, 400f);
				dq_ctrl.main_ctrl_info.env_seq_no = ccpoly.attr.envSound * 4;
			}
			scene.AutoChangeEnvOffset(dq_ctrl.main_ctrl_info.env_seq_no);
			FIELD_AREA fieldActiveWorldID = dq_fieldmap.GetFieldActiveWorldID();
			if ((fieldActiveWorldID == FIELD_AREA.B_WORLD || fieldActiveWorldID == FIELD_AREA.C_WORLD) && this.g_MoveInfo.fpoly.attr.encountNo > 0 && this.g_MoveInfo.fpoly.attr.btlmap > 0)
			{
				// CCPoly is a class, so enc_poly now refers to the same object as the foot
				// polygon.
				encPoly = this.g_MoveInfo.fpoly;
			}
			else if (dq_fieldmap.GetFieldEncTile(scene, chara_pos, ref encPoly))
			{
				// When standing on a tarap, the looked-up tile loses its battle map and encounter
				// number.
				if (this.IsOnTarap())
				{
					encPoly.attr.btlmap = 0;
					encPoly.attr.encountNo = 0;
				}
			}
			else
			{
				encPoly = this.g_MoveInfo.fpoly;
			}
			// Area code 19 returns early, which skips the flag clear for the named areas below.
			if (this.GetAreaCode() == 19)
			{
				return 0;
			}
			// In these areas the polygon is kept, but field_encflag is cleared, so
			// GetEncountTileNo adds no offset.
			if (dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.I_SAVERRA || dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.RETHISIA_OMOTE || dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.RETHISIA_URA)
			{
				this.field_encflag = false;
			}
		}
		else if (dq_mapjump.GetNowMapNo() == 377)
		{
			// On map 377 a tile found by the lookup is kept as is, and field_encflag stays false.
			if (dq_fieldmap.GetFieldEncTile(scene, chara_pos, ref encPoly))
			{
				return 0;
			}
			encPoly = this.g_MoveInfo.fpoly;
		}
		else
		{
			if (dq_mapinfo.IsBirdArea(dq_mapjump.GetNowMapNo()))
			{
				this.field_encflag = true;
			}
			encPoly = this.g_MoveInfo.fpoly;
		}
		return 0;
	}

	/// <summary>
	/// Takes the absolute encounter number and divides it by 100 as an integer, so -1905 gives 19.
	/// </summary>
	public int GetAreaCode()
	{
		short encountNo = this.enc_poly.attr.encountNo;
		if (encountNo < 0)
		{
			encountNo = (short)(-encountNo);
		}
		return (encountNo / 100);
	}

	public CCTRL_SLIP GetSlipInfo()
	{
		return this.m_SlipInfo;
	}

	/// <summary>
	/// Counts down once per call and stops at zero; IsOwnView stays true while the count is
	/// positive.
	/// </summary>
	public void StepOwnView()
	{
		if (0 < this.ownview_endcnt)
		{
			this.ownview_endcnt -= 1;
		}
	}

	public bool IsOwnView()
	{
		return 0 < this.ownview_endcnt;
	}

	/// <summary>
	/// cnt is truncated to short.
	/// </summary>
	public void SetOwnViewCnt(int cnt)
	{
		this.ownview_endcnt = (short)cnt;
	}

	/// <summary>
	/// The objects are created only on the first call, when g_MoveInfo is null. Slip state is reset
	/// on every call.
	/// </summary>
	public void Initialize()
	{
		if (this.g_MoveInfo == null)
		{
			this.g_MoveInfo = new MoveCheckInfo();
			this.g_MoveInfo_his = new MoveCheckInfo();
			this.m_SlipInfo = new CCTRL_SLIP();
		}
		this.m_SlipInfo.Init();
	}
}

/*
 * Loads per-character growth, experience, spell and skill-learning tables from binary files into
 * static objects and answers lookups on them for character ids 0 to 3. LoadPlayerGrowParamData
 * loads each file under bin_ext/ and parses it at once; until then, or when a file fails to load,
 * a table keeps its constructed contents. Base stats are sums of per-level gains. Skill level and
 * the learned-skill list come from matching accumulated points against the learn table. Skill
 * usability also reads the current equipment from the save data.
 */
using Debug = cpp.Debug;
using System.Diagnostics;

public class INIT_USER_CONFIG {
    public sbyte lv;									// Lv
    public short[] equip = new short[5];				    // 0:武器 1:頭 2:体 3:手 4:指針
    public short[] item = new short[2];					// 0:道具1 1:道具2 (-1で空)
    
    public INIT_USER_CONFIG() {
    }
    /// <summary>
    /// One record is 16 bytes: the level byte, one skipped byte, then five 16-bit equipment ids and
    /// two 16-bit item ids.
    /// </summary>
    public void Load(ref BytePtr p) {
        lv = p.GetSByte();
        ++p;
        p.GetInt16Array(equip);
        p.GetInt16Array(item);
    }
}

/// <summary>
/// Per-level gains for one character; GetUserBaseParam adds them up, so each entry is the increase
/// for one level rather than a running total.
/// </summary>
public class PLAYER_GROW_PARAMDATA {
    public const int LV_MAX = 99;
	public sbyte[] hp = new sbyte[LV_MAX];		// HP 1x99分
	public sbyte[] mp = new sbyte[LV_MAX];		// MP 1x99分
	public sbyte[] power = new sbyte[LV_MAX];		// 力   1x99分
	public sbyte[] speed = new sbyte[LV_MAX];		// 早さ 1x99分
	public sbyte[] mamori = new sbyte[LV_MAX];	// 守り 1x99分
	public sbyte[] iq = new sbyte[LV_MAX];		// 賢さ 1x99分
	public sbyte[] sk = new sbyte[LV_MAX];		// スキル 1x99分

    public PLAYER_GROW_PARAMDATA() {
    }

    /// <summary>
    /// Seven 99-byte arrays plus 11 skipped bytes make a 704-byte record; the read order must match
    /// the file.
    /// </summary>
    public void Load(ref BytePtr p) {
        p.GetSByteArray(hp);
        p.GetSByteArray(mp);
        p.GetSByteArray(power);
        p.GetSByteArray(speed);
        p.GetSByteArray(mamori);
        p.GetSByteArray(iq);
        p.GetSByteArray(sk);
        p += 11; // dummy
    }    
};

public class PLAYER_GROW_PARAMDATA_HEADER {
    public short gold;              // 最初の資金
	public PLAYER_GROW_PARAMDATA[] data = new PLAYER_GROW_PARAMDATA[4];			// ヤンガス,ゼシカ,トロ,ハナユキ ソロ/ソロ/パーティ
	public INIT_USER_CONFIG[] init_cof = new INIT_USER_CONFIG[4];				// ヤンガス,ゼシカ,トロ,ハナユキ ソロ/ソロ/パーティ
    public ACTION_DISPLAY_LISTTABLE disp_table = new ACTION_DISPLAY_LISTTABLE();

    public PLAYER_GROW_PARAMDATA_HEADER() {
        for(int i = 0; i < data.Length; ++i) {
            data[i] = new PLAYER_GROW_PARAMDATA();
        }
        for(int i = 0; i < init_cof.Length; ++i) {
            init_cof[i] = new INIT_USER_CONFIG();
        }
    }
    /// <summary>
    /// 32 skipped bytes, four 704-byte growth records, four 16-byte start configs, the 576-byte
    /// action lists, then gold and 14 skipped bytes: 3504 bytes. Gold comes last in the file though
    /// declared first.
    /// </summary>
    public void Load(ref BytePtr p) {
        p += 32; // dummy
        for (int i = 0; i < data.Length; ++i)  data[i].Load(ref p);
        for (int i = 0; i < init_cof.Length; ++i) init_cof[i].Load(ref p);
        disp_table.Load(ref p);
        gold = p.GetInt16();
        p += 14;
    }
};

/// <summary>
/// GetNextExp returns exp[next_lv - 1], so exp[4] is the value for next level 5; each record is 98
/// four-byte values plus 8 skipped bytes, 400 bytes.
/// </summary>
class PLAYER_PARAMATER_EXPDATA {
    public int[] exp = new int[98];
    public PLAYER_PARAMATER_EXPDATA() {
    }
    public void Load(ref BytePtr p) {
        p.GetInt32Array(exp);
        p += 8; // dummy
    }
};

class PLAYER_PARAMATER_EXP {
	public PLAYER_PARAMATER_EXPDATA[] data = new PLAYER_PARAMATER_EXPDATA[4];		// ヤンガス,ゼシカ,トロ,ハナユキ ソロ/ソロ/パーティ
    public PLAYER_PARAMATER_EXP() {
        for(int i = 0; i < data.Length; ++i) {
            data[i] = new PLAYER_PARAMATER_EXPDATA();
        }
    }
    public void Load(ref BytePtr p) {
        p += 32;
        for (int i = 0; i < data.Length; ++i) {
            data[i].Load(ref p);
        }
    }
};

// プレーヤーの基本パラメータデータ
public class CUserBaseParam {
    public PLAYER_GROW_PARAMDATA_HEADER @file;

    public CUserBaseParam() {
        Initialize();
    }
    public PLAYER_GROW_PARAMDATA_HEADER GetHeader() {
        return @file;
    }
    public PLAYER_GROW_PARAMDATA GetData(int id) {
        if (id < 0 || 3 < id) return null;
        return @file.data[id];
    }
    public INIT_USER_CONFIG GetDataInitCof(int id) {
        if (id < 0 || 3 < id) return null;
        return @file.init_cof[id];
    }
    public P_ACTLIST_TABLE GetActListInfo(int id) {
        if (id < 0 || 3 < id) return null;
        return @file.disp_table.table[id];
    }
    private void Initialize() {
        @file = new PLAYER_GROW_PARAMDATA_HEADER();
    }
    public void Load(ref BytePtr p) {
        @file.Load(ref p);
    }
};

public static class player_grow
{
	enum VER_USER {
		VER_USER_PARAM		= 0,
		VER_USER_EXP		= 1,
		VER_USER_MAGIC		= 2,
		VER_USER_SKILL		= 3,
	};

    const string EXP_LIST_FILE = "explist3.bin";
    const string PARAM_LIST_FILE = "p_paramlist6.bin";
    const string MAGIC_LIST_FILE = "magiclist3.bin";
    const string SKILL_LIST_FILE = "skilllist6.bin";

	public const int SK_GET_USEABLE  =	1;
	public const int SK_GET_STATUS   =	2;
	public const int SK_GET_ALL      =	3;

	public const int BASE_PARAM_INIT_ID = 0;

	// ロードしてあるデータへのポインターから参照する、各バトルプレーヤーのデータ
	// パラメータ
	static PLAYER_PARAMATER_EXP player_paramater_exp		= new PLAYER_PARAMATER_EXP();	// 経験値
	static USER_ACTTBL_MAGIC_INFO_HEADER player_spell_table	= new USER_ACTTBL_MAGIC_INFO_HEADER();	// 呪文情報
	static LEARN_SKILL_INFO_HEADER   player_skill_header	= new LEARN_SKILL_INFO_HEADER();	// 技習得情報
	public static CUserBaseParam UserBaseParam = new CUserBaseParam();

	/// <summary>
	/// Rows are character ids 0..3 and columns the five skill slots; column 3 is SKILL_ID_FIGHT in
	/// every row.
	/// </summary>
	static SKILL_INDEX_ID[,] skill_id_table = new SKILL_INDEX_ID[,]{	// ヤンガス, ゼシカ, トロ, ハナユキ兵士
		{ SKILL_INDEX_ID.SKILL_ID_SWORD, SKILL_INDEX_ID.SKILL_ID_SPEAR , SKILL_INDEX_ID.SKILL_ID_THROW , SKILL_INDEX_ID.SKILL_ID_FIGHT , SKILL_INDEX_ID.SKILL_ID_BRAVE  },		// ヤンガス

		{ SKILL_INDEX_ID.SKILL_ID_AXE  , SKILL_INDEX_ID.SKILL_ID_KNOCK, SKILL_INDEX_ID.SKILL_ID_SICKLE , SKILL_INDEX_ID.SKILL_ID_FIGHT , SKILL_INDEX_ID.SKILL_ID_KIDNESS},		// ゼシカ

		{ SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD  , SKILL_INDEX_ID.SKILL_ID_WHIP, SKILL_INDEX_ID.SKILL_ID_STICK , SKILL_INDEX_ID.SKILL_ID_FIGHT , SKILL_INDEX_ID.SKILL_ID_SEXUAL},		// トロデーン56/エイト版 / トロデ(8話)

		{ SKILL_INDEX_ID.SKILL_ID_SWORD, SKILL_INDEX_ID.SKILL_ID_BOW  , SKILL_INDEX_ID.SKILL_ID_STICK , SKILL_INDEX_ID.SKILL_ID_FIGHT , SKILL_INDEX_ID.SKILL_ID_CHARISMA},	// ハナユキ兵士
    };

	public static void InitPlayerGrowParamData()
	{
	}

	/// <summary>
	/// Each file is parsed right after it loads, from the same read_adr; a file that fails to load
	/// is skipped and its table keeps what it held.
	/// </summary>
	public static void LoadPlayerGrowParamData(BytePtr arg_read_adr) {
        Debug.Assert(!arg_read_adr.isNull);
        FileBytePtr read_adr = (FileBytePtr)arg_read_adr;

		// 拡張データの読み込みアドレスを設定する
        @file.ChangeDir("bin_ext/");
		
        int read_size;
        if(@file.LoadFile2(EXP_LIST_FILE, ref read_adr, out read_size)) {
            player_paramater_exp.Load(ref read_adr.byteptr);
        }
        if(@file.LoadFile2(PARAM_LIST_FILE, ref read_adr, out read_size)) {
            UserBaseParam.Load(ref read_adr.byteptr);
        }
        if(@file.LoadFile2(MAGIC_LIST_FILE, ref read_adr, out read_size)) {
            player_spell_table.Load(ref read_adr.byteptr);            
        }
        if(@file.LoadFile2(SKILL_LIST_FILE, ref read_adr, out read_size)) {
            player_skill_header.Load(ref read_adr.byteptr);
        }
        @file.ChangeDir(null);
	}

	// 各パラメータを取得する関数( _BASE_USERPARAMの順番と一緒 )
	// （簡易ユーザーへのアクセスを吸収する）
	public static int GetUserBaseParam(int id, int lv, _BASE_USERPARAM type) {
		// An out-of-range id makes GetData return null, and the stat then reads as 0.
		PLAYER_GROW_PARAMDATA uData = UserBaseParam.GetData(id);
		if (uData == null) return 0;

		// lv equal to LV_MAX passes this check; the MAX branch below returns 0 for it.
		if (lv < 0 || PLAYER_GROW_PARAMDATA.LV_MAX < lv) return 0;

		int ret = 0;  // 返す値
		sbyte[][] p = new sbyte[][] {
			uData.hp,
			uData.mp,
			uData.power,
			uData.speed,
			uData.mamori,
			uData.iq,
			uData.sk,
		};
		// type indexes the rows in the order hp, mp, power, speed, mamori, iq, sk, so
		// _BASE_USERPARAM must list them in that order.
		sbyte[] tbl = p[(int)type];
		if ( type == _BASE_USERPARAM.MAX ) {
			if (tbl.Length <= lv) return 0;
			return tbl[lv];
		}
		// Sums the gains of the levels below lv: with hp gains 15, 3, 4, lv 3 gives 22 and lv 0
		// gives 0.
		for (int i = 0; i < lv; ++i) {
			ret+= tbl[i];
		}
		return ret;
	}

	// プレーヤーの技情報取得関数
	public static P_ACTLIST_TABLE GetActListInfo(int unit_id) {
		return UserBaseParam.GetActListInfo( unit_id );
	}

	// 次のレベルまでに必要な経験値
	public static int GetNextExp( int cid, int next_lv ) {
		if ( (cid < 0) || (3 < cid) ) return 0;

		// next_lv 1..98 maps to exp[0..97]; next_lv 0, 99 or more, or a bad cid, returns 0.
		int lid = next_lv - 1;
        if (lid < 0 || player_paramater_exp.data[cid].exp.Length <= lid) return 0;
		
        return player_paramater_exp.data[cid].exp[lid];
	}

	// 呪文情報
	public static USER_ACTTBL_MAGIC_INFO GetUserActMagicInfo(int cid) {
		if ( (cid < 0) || (3 < cid) ) return null;

		return player_spell_table.data[cid].data[0];
	}
	public static USER_ACTTBL_MAGIC_INFO GetUserActMagicInfo(int cid, int dataNo) {
		if ( (cid < 0) || (3 < cid) ) return null;
		if ( (dataNo < 0) || (dataNo >= 24) ) return null;

		return player_spell_table.data[cid].data[dataNo];
	}
	// 技情報
	public static SKILL_INDEX_ID get_personal_skill_id(int unit_id, int no) {
		if ( (unit_id < 0) || (3 < unit_id) ) return SKILL_INDEX_ID.SKILL_ID_NONE;
		if ( (no < 0) || (5 <= no) ) return SKILL_INDEX_ID.SKILL_ID_NONE;
		
        return skill_id_table[unit_id, no];
	}
	// 技でポイントが入る武器を装備しているときはポイント番号を返す
	public static int get_personal_same_skill (int unit_id, SKILL_INDEX_ID skill_id) {
		int ret = -1;
		
		// The loop does not stop at a match, so the last matching slot wins; unit 0 with
		// SKILL_ID_FIGHT gives 3. For an out-of-range unit_id every slot reads SKILL_ID_NONE, so
		// passing SKILL_ID_NONE then gives 4.
		for (int i = 0; i < 5; ++i) {
			if (get_personal_skill_id(unit_id, i) == skill_id) ret = i;
		}
		return ret;
	}
	// 装備中の武器が技ポイントが入る武器かを判定する
	public static int get_skill_point_elemno(int unit_id, int item_no) {
		// Maps the item to its skill line, then to the slot in the character's row; -1 when the
		// row has no slot for that line.
		SKILL_INDEX_ID skill = itemdata.GetItemSkillType(item_no);
		int index = get_personal_same_skill(unit_id, skill);
		
		return index;
	}

	// 今の技レベルを返す
	public static int GetNowSkillLevel(int unit_id, int skill_id, int sk_point, ref int next) {
		LEARN_SKILL_INFO skill = player_skill_header.data[0];
		int lv = -1;

		// lv ends as the highest mess_offset whose point the character has reached, or -1 if none;
		// the increment after the loop makes the result 0 for none.
		for (int i=0; i<player_skill_header.num; ++i)	{
			skill = player_skill_header.data[i];
			if (skill.chara_id != unit_id) continue;
			if (skill.type != skill_id) continue;
			if (skill.point <= sk_point) {
				if (lv < skill.mess_offset) lv = skill.mess_offset;
			}
		}
		lv++;	// + で比較しているので

		int nextlv = lv - 1;
		// next is filled only when the reached offset is below 10, else the caller's value stays.
		// Example: offsets 0, 1, 2 needing 4, 10, 18 points with sk_point 12 give lv 2 and next 18
		// - 12 = 6. With no following offset, next stays 0.
		if (nextlv < 10) {
			next = 0;
			skill = player_skill_header.data[0];
			bool search = true;
			for (int i=0; i<player_skill_header.num && search; ++i)	{
				skill = player_skill_header.data[i];
				if (skill.chara_id != unit_id) continue;
				if (skill.type != skill_id) continue;
				if (skill.mess_offset == nextlv + 1) {
					next = skill.point - sk_point;
					search = false;					
				}
			};
		}

		return lv;
	}

	// スキルポイントを返す
	public static int get_need_skill_point(int unit_id, SKILL_INDEX_ID skill_id, int skillLv) {
		
		// Returns the point of the first record matching character, skill line and level offset;
		// no match asserts and gives -1.
		for (int i=0; i<player_skill_header.num; ++i)  {
			LEARN_SKILL_INFO skill = player_skill_header.data[i];
			if( skill.chara_id != unit_id )    continue;
			if( skill.type != (sbyte)skill_id )    continue;
			if( skill.mess_offset != skillLv ) continue;
			
			return skill.point;
		}
		
		Debug.Assert(false);
		return -1;
	}
	public static LEARN_SKILL_INFO search_skillid(int chara_id, int action_id, BytePtr offset) {
		LEARN_SKILL_INFO skill = player_skill_header.data[0];
		
		// Returns the first record for the character with this action id, or null;
		// GetLearningSkill calls it with BytePtr.Null and uses only the returned record.
		for (int i=0; i<player_skill_header.num; ++i)  {
			skill = player_skill_header.data[i];
			if( skill.chara_id != chara_id )    continue;
			if( skill.action_id != action_id )  continue;
			if (offset.isNull || offset.bytes.Length >= offset.pos) {
				offset.pos = i;
			}
			return skill;
		}
		
		return null;
	}
			
	// スキルの置き換え情報を、指定のスキルから取得する
	public static LEARN_SKILL_REPLACE search_replace_skill(int skill_id, int chara_id) {
		
		// replace_chara[i] holds the character for replace[i]; only the first replace_num pairs
		// are read, and the first pair whose destination matches wins.
		for (int i=0; i < player_skill_header.replace_num; ++i)  {
			LEARN_SKILL_REPLACE replace_skill = player_skill_header.replace[i];
			sbyte c_id = player_skill_header.replace_chara[i];
			if( chara_id != c_id ) continue;
			if( replace_skill.dst_skill_id == skill_id ) return replace_skill;
		}
		return null;
	}
	// スキルの置き換え情報を、置き換え元のスキルから取得する
	public static LEARN_SKILL_REPLACE search_replace_skill_dst(int src_skill_id, int chara_id) {
		for (int i=0; i<player_skill_header.replace_num; ++i)  {
			LEARN_SKILL_REPLACE replace_skill = player_skill_header.replace[i];
			sbyte c_id = player_skill_header.replace_chara[i];
			if(chara_id != c_id)continue;
			if(replace_skill.src_skill_id == src_skill_id)return replace_skill;
		}
		return null;
	}

	// プレイヤーの覚える技を取得(ヤンガス,ゼシカ,トロ,ハナユキ兵士)
	public static int GetLearningSkill(int chara_id, SKILL_INDEX_ID skill_id,  int skill_point, int now_lv, LEARN_SKILL_INFO[] table, int get_type_bit = SK_GET_USEABLE, bool replace_check = true) {
		int table_num = 0;
		
		foreach (var skill in player_skill_header.data) {
			var type = (SKILL_INDEX_ID)skill.type;	
			var action = (ACTION_LIST_E)skill.action_id;
			
			if ((int)type < 1) break;		// 時間節約ブレイク
			if (type != skill_id) continue;						// 種類が違う
			if (skill.chara_id != chara_id) continue;				// キャラが違う
			if (skill.point > skill_point) continue;			// 技ポイントを満たしていない
			if ((int)action <= 0) continue;						// 設定されてない
			// With the default SK_GET_USEABLE, actions 1..2000 are kept; SK_GET_STATUS alone keeps
			// 701 and above; SK_GET_ALL keeps every positive action; no bits keeps 701..2000.
			if((get_type_bit & SK_GET_USEABLE) == 0 && (int)action < 701) continue;		// 使用可能な技を取得しない時
			if((get_type_bit & SK_GET_STATUS)== 0 && (int)action > 2000) continue;		// 状態異常回復関係の技を取得しない時
			
			table[table_num] = skill;
			++table_num;
		}		
		
		if (replace_check) {
			int i, num;

			// 上書き覚えをチェック
			for (num = 0; num < table_num; ++num) {
				LEARN_SKILL_REPLACE replace_skill = search_replace_skill(table[num].action_id,chara_id);
				if (replace_skill == null) continue;
				for (i=0 ; i< table_num; ++i)  {
					if (table[i].action_id == replace_skill.src_skill_id) {
						table[i] = table[num];
						break;
					}
				}
				if (i == table_num) continue;
				for (i = num; i < table_num; ++i)  {// シフトる
						table[i] = table[i+1];
				}
				table[table_num] = null; // NULLを入れる
				--num;
				--table_num;
			}

			// Character 1 at level 54 or more has action 313 swapped for its action 520 record
			// when one exists; only the first 313 is handled.
			for (num = 0; num < table_num; ++num) {
				// 剣技広域呪文置換え
				if(table[num].action_id == 313 && chara_id==1 && now_lv>=54) {
					LEARN_SKILL_INFO skill = search_skillid(1, 520, BytePtr.Null);
					if(skill != null) {
						table[num] = skill;
					}
					break; // テーブル変更したら、ループ抜けちゃう。
				}
			}
			
			// When both 2057 and 2058 are listed and 2058 comes first, the two swap so 2057 comes
			// first; k1 4 and k2 1 swap slots 1 and 4.
			int k1 = GetActionIDSkillListID(2057, table, table_num);  // 兜割 + 
			int k2 = GetActionIDSkillListID(2058, table, table_num);  // 気合い斬り + 力溜め新たに実装のために
			if( k1>-1 && k2>-1 &&  k2 < k1) {
				LEARN_SKILL_INFO dummy = table[k1];
				table[k1] = table[k2];
				table[k2] = dummy;
			}
			
		}
		return table_num;
	}
	
	// 指定したスキルがどこにあるか、または入っているか
	// テーブル作成には上で別途必要
	public static int GetActionIDSkillListID(int skill_id, LEARN_SKILL_INFO[] table, int table_num) {

		for (int num =0 ; num < table_num; ++num) {
			if( table[num].action_id == skill_id) return num;
		}
		return -1; // テーブルに存在しない
	}
	// 指定したスキルがあるかを数を返す
	public static int CountActionIDSkillList(int skill_id, LEARN_SKILL_INFO[] table, int table_num) {
		int count=0;
		for (int num =0 ; num < table_num; ++num) {
			if( table[num].action_id == skill_id) count++;;
		}
		
		return count;
	}
	// プレーヤーが技を使用できるかを判定する
	// 判定に必要な武器装備状態は、呼び出し側が与える。
	public static int CheckEnableUseSkill(int chara_id, ACTION_LIST_E action, int equip) {
		if ( (chara_id < 0) || (3 < chara_id) ) return 0;	// プレイヤー以外のIDが指定された
		// 判定に必要なデータを、プレーヤー共通データから取得
		LEARN_SKILL_INFO skill = player_skill_header.data[0];
		
		// Only the first record matching character and action is judged, since every path inside
		// the loop returns; no match gives 0.
		for (int i=0; i<player_skill_header.num; ++i)  {
			skill = player_skill_header.data[i];
			if( skill.chara_id != chara_id )	continue;		// キャラが違う
			if( skill.action_id != (short)action )	continue;		// アイテム番号が違う
			
			// SKILL_ID_BRAVE gives 2 when CheckSwordType is nonzero, else 0; SKILL_ID_KIDNESS
			// gives 3 when equipment slot 2 is above 0 and otherwise falls through to 1.
			if (skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_BRAVE) {	// 牙王蹴り判定
				if (dq_main.SaveData.UserData.CheckSwordType(chara_id) != 0)return 2;
				return 0;				
			}else if( skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_KIDNESS) {	// 忍び技判定
				if (dq_main.SaveData.UserData.GetNowEquipNo(chara_id, 2) > 0) return 3;
			}
			else if( (skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_SEXUAL) || 
					(skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_CHARISMA) ||
					(skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_SUIREN) ||
					(skill.type == (sbyte)SKILL_INDEX_ID.SKILL_ID_FMEDLEY) ) {		// トロ73技、ハナユキ兵士90技
				return 0;
			}
			else {		// 不当な特殊技がなければ
				// 剣系の技判定
				int g_num = dq_main.SaveData.UserData.GetNowEquipNo(chara_id, 0);	// 武器
				// The weapon in slot 0 decides: 0 when its skill line equals the record's type, 1
				// otherwise.
				SKILL_INDEX_ID item_skill_id = itemdata.GetItemSkillType(g_num);

				if ((chara_id == 2) && (item_skill_id == SKILL_INDEX_ID.SKILL_ID_SWORD))	//ミーティアの場合はショートソードとして扱う
					item_skill_id = SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD;

				if ((int)item_skill_id == skill.type) return 0;
			}
			return 1;
		}
		
		return 0;
	}

	// 技の系統の名称をとってくる
	public static int GetSkillTypeString(ref string buff, int skilltype, int sing_or_plur = 1) {
		// Returns 0 only for a skilltype outside 0..SKILL_ID_NUM - 1; every other call returns 1,
		// even when no text was found.
		if ( (skilltype < 0) || ((int)SKILL_INDEX_ID.SKILL_ID_NUM <= skilltype) ) return 0;
		
		string msg = string.Empty;

		switch( sing_or_plur ){		// 単数形か複数形か
            case 1: { // 単数形
                if (skilltype == (int)SKILL_INDEX_ID.SKILL_ID_NONE) break;

                // Indexed by skilltype, so SKILL_ID_NUM must not exceed its 17 entries; skilltype
                // 7 reads 15 and asks for message 62415.
                int[] table_id = { -1, 0, 1, 2, 3, -1, 4, 15, 16, 17, 19, 5, 6, 12, 9, 11, 14 }; // ※ skilltype は 1 以上( 0 は除かれている )
                msg = MessageManager.GetCommonMsgBody(62400 + table_id[skilltype], true); // テーブルから、メッセージ取得      
                break;
            }case 2: { // 複数形			
				Debug.AssertMsg(false,"invalid type: {0}", sing_or_plur);
                break;
            }default: {
    				Debug.AssertMsg(false, "invalid type: {0}", sing_or_plur);
                    break;
                }
		}
		   
		if (msg != string.Empty) {
			buff = msg;
		}
		return 1;
	}

	// アクションIDから技種類を特定する
	public static int GetSkillTypeForActionID( int chara_id, int action_id )
	{
		LEARN_SKILL_INFO skill = player_skill_header.data[0];
		
		// Returns the type of the first record for the character with this action id, or -1 when
		// none matches.
		for (int i=0; i<player_skill_header.num; ++i)  {
			skill = player_skill_header.data[i];
			if( skill.chara_id != chara_id )	continue;
			if( skill.action_id != action_id )	continue;			
			
			return skill.type;
		}
		
		return -1;
	}
};

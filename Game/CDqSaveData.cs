/*
 * Holds the whole game progress state as one serializable object: play time, map position, light
 * angle and file attributes; sub-objects for map flags, scenario, user, battle, monster team,
 * alchemy, casino, shop, UI option, suspend and present-code data; and four flag arrays it owns
 * itself. Each flag accessor first checks the number against a fixed range and then calls
 * control_bitflag or check_bitflag, which treat a uint array as one long bit string. CopyTo and
 * Initialize each walk the same list of members, so a member added to the class is neither copied
 * nor reset unless it is listed in both. Save and Load pass this instance and a backup instance to
 * SaveDataAccessor.ForNormal.
 */
using UnityEngine;
using System.Xml.Serialization;

// ゲームセーブ時に使用するクラスです。dqSaveDataAccessor.csから主に使われます
// ゲーム中のデータを格納する
// ここに新しく追加したクラスをセーブする場合はserializable属性の記述を忘れずに！
[System.Serializable]
[XmlRoot("CDqSaveData")]	// Xml保存はファイルを直接扱わない限り特に規定しないで大丈夫
public class	CDqSaveData : CppClass
{
	/// <summary>
	/// Length in uint words of m_bitFlag, giving 64 * 32 = 2048 addressable bits; the drop-item
	/// accessors also use it as their bit limit, allowing bits 0 to 63.
	/// </summary>
	private const int BIT_FLAG_NUM = 64;
	/// <summary>
	/// Length of m_shortFlag, and also the bit-number limit (0 to 127) for the parts, navi-map,
	/// encounter-area and Rula bit accessors.
	/// </summary>
	private const int SHORT_FALG_NUM = 128;
	/// <summary>
	/// Four 32-bit words give the 128 bits that the Rula accessors allow (0 to 127).
	/// </summary>
	private const int RULA_FLAG_NUM = 4;

	public ulong	m_playTimeSec;
	MAP_FLAG_INFO	m_mapFlag = new MAP_FLAG_INFO();
	CScenario	m_scenario = new CScenario();
	CUserData	m_userData = new CUserData();
	CSaveBattleData	m_battleData = new CSaveBattleData();
	CMonsterTeamData	m_monsterTeam = new CMonsterTeamData();
	public    CRenkinData m_renkinData         = new CRenkinData();
	public 	  CASINO_SAVE_DATA m_casinoData            = new CASINO_SAVE_DATA() ;
	public    CFUSION_ITEM_SELL m_fusionShopData = new CFUSION_ITEM_SELL();
	CUiOption	m_uiOption = new CUiOption();
	private CSuspendData	m_suspendData = new CSuspendData();
	private CUsedPresentCode	m_usedPresentCode = new CUsedPresentCode();

	// 個別短フラグ情報
	private uint[] m_bitFlag = new uint[BIT_FLAG_NUM];

	// 共用短フラグ情報
	private short[] m_shortFlag = new short[SHORT_FALG_NUM];
	
	// ルーラ遷移先フラグ情報
	private uint[] m_rulaFlag = new uint[RULA_FLAG_NUM];
	/// <summary>
	/// Parallel to m_rulaFlag; CheckRulaEnable requires a bit to be set in m_rulaFlag and clear
	/// here.
	/// </summary>
	private uint[] m_rulaDisableFlag = new uint[RULA_FLAG_NUM];

	
	int	m_saveMapNo;	// セーブフィールド上の位置
	public float m_envTime;	// 現在の周辺ライト角度
	ushort m_fileAttr;		// セーブファイルが対象としているゲームver(bit0)、セグvar(bit1)

	bool m_empty = false;	// セーブファイル内にセーブデータが存在しないかどうか(true:存在しない)

	public CDqSaveData() {
	}

	/*************************************************
	 *      アクセサプロパティ
	 ************************************************/
	//-------------------------------------- フィールド進行情報 ここから ------------------------
	public int SaveMapNo {
		get { return m_saveMapNo; }
		set { m_saveMapNo = value; }
	}
	public float EnvTime {
		get { return m_envTime; }
		set { m_envTime = value; }
	}
	public ushort FileAttr {
		get { return m_fileAttr; }
		set { m_fileAttr = value; }
	}
	public ulong PlayTimeSec {
		get { return m_playTimeSec; }
		set { m_playTimeSec = value; }
	}
	public bool Empty {
		get { return m_empty; }
		set { m_empty = value; }
	}
	//-------------------------------------- フィールド進行情報 ここまで ------------------------



	/// <summary> ほとんど（ほぼ全て？）シナリオで使われているビットフラグ管理クラス用インスタンス </summary>
	public MAP_FLAG_INFO	MapFlag  { get { return m_mapFlag; } }
	/// <summary> フィールドNPCの配置のオンオフ </summary>
	/// <param name="no">拡張PartsOnOffFlagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public void SetMapFlagOnOff(int no, bool flag)
	{
		// 拡張されているPartsOnOffFlagへの対応
		if(no < 0 || no >= SHORT_FALG_NUM) return;
		// Numbers up to 127 reach word 127 / 32 = 3 of PartsOnOffFlag.
		control_bitflag(MapFlag.PartsOnOffFlag , no , flag);
	}
	/// <summary> フィールドNPCの配置のオンオフ </summary>
	/// <param name="no">拡張PartsOnOffFlagの番号</param>
	/// <returns>フラグの状態を返す</returns>
	public bool GetMapFlagOnOff(int no)
	{
		// 拡張されているPartsOnOffFlagへの対応
		if(no < 0 || no >= SHORT_FALG_NUM) return false;
		return check_bitflag(MapFlag.PartsOnOffFlag , no);
	}
	/// <summary> フィールド上に落ちているアイテムのオンオフ </summary>
	/// <param name="no">drop_iflagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public void SetDropItemFlag(int no, bool flag)
	{
		if(no < 0 || no >= BIT_FLAG_NUM) return;
		control_bitflag(MapFlag.drop_iflag , no , flag);
	}
	/// <summary> フィールド上に落ちているアイテムのオンオフ</summary>
	/// <param name="no">drop_iflagの番号</param>
	/// <returns>フラグの状態を返す</returns>
	public bool GetDropItemFlag(int no)
	{
		// An out-of-range number reads as set (true), while SetDropItemFlag ignores it.
		if(no < 0 || no >= BIT_FLAG_NUM) return true;
		return check_bitflag(MapFlag.drop_iflag , no);
	}
	/// <summary> フィールドマップの見取り図オンオフ </summary>
	/// <param name="no">拡張navi_map_flagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public void SetNaviMapFlag(int no, bool flag)
	{
		// 拡張されているnavi_map_flagへの対応
		if(no < 0 || no >= SHORT_FALG_NUM) return;
		control_bitflag(MapFlag.navi_map_flag , no , flag);
	}
	/// <summary> フィールドマップの見取り図オンオフ </summary>
	/// <param name="no">拡張navi_map_flagの番号</param>
	/// <returns>フラグの状態を返す</returns>
	public bool GetNaviMapFlag(int no)
	{
		// 拡張されているnavi_map_flagへの対応
		if(no < 0 || no >= SHORT_FALG_NUM) return false;
		return check_bitflag(MapFlag.navi_map_flag , no);
	}
	/// <summary> 指定したフィールドマップの見取り図オンオフ </summary>
	/// <returns>ビットフラグ配列を返す</returns>
	public uint[] GetVisitTable()
	{	return MapFlag.wmap_bit_data;	}
	/// <summary> 冒険したマップ番号 </summary>
	/// <param name="map_no">マップ番号</param>
	/// <param name="flag">訪問の有無</param>
	public void VisitMap(int map_no , bool flag)
	{
		// Valid map numbers are 1 to 639; map 0 is rejected. Map 639 lands in word 639 / 32 = 19,
		// bit 31.
		if(map_no < 1 || map_no >= 640) return;
		control_bitflag(GetVisitTable() , map_no , flag);
	}
	/// <summary> 冒険したマップ番号 </summary>
	/// <param name="map_no">マップ番号</param>
	/// <returns>訪問の有無を返す</returns>
	public bool GetVisitMap(int map_no)
	{
		if(map_no < 1 || map_no >= 640) return false;
		return check_bitflag(GetVisitTable() , map_no);
	}
	/// <summary> マップエンカウント出現位置コードを設定 </summary>
	/// <param name="map_no">場所番号</param>
	/// <param name="flag">訪問の有無</param>
	public void EncountAreaCode(int map_no , bool flag)
	{
		int		area_no = Conversion.to_s32(0);
		// The map number is turned into an encounter-area number, and the bit is stored per area;
		// CheckEncountArea reads it back for areas 0 to 127.
		area_no = dq_battle_data.btlMonsterHabitat.GetAreaNo(map_no);

		control_bitflag(MapFlag.area_cord , area_no , flag);
	}
	/// <summary> 触れたエンカウントエリアの見取り図オンオフ </summary>
	/// <param name="area_code">エリアコード</param>
	/// <returns>フラグの状態を返す</returns>
	public bool CheckEncountArea(int area_code)
	{
		if(area_code < 0 || area_code >= SHORT_FALG_NUM) return false;
		return check_bitflag(MapFlag.area_cord , area_code);
	}

	/// <summary>シナリオ情報管理クラス用インスタンス</summary>
	public CScenario	Scenario { get { return m_scenario; } }
	/// <summary>ユーザデータ管理クラス用インスタンス</summary>
	public CUserData	UserData { get { return m_userData; } }
	/// <summary>戦闘前データ管理クラス用インスタンス</summary>
	public CSaveBattleData	BattleData { get { return m_battleData; } }
	/// <summary>
	/// Adds walked distance to field_mithia_walk. Each time the total reaches 6000 it drops by
	/// 6000, keeping the remainder, and scenario bit 121 is cleared. Example: 5900 + 250 = 6150,
	/// which becomes 150 with the bit cleared. Only one 6000 is taken per call, so an addVal above
	/// 6000 leaves the total above 6000 until the next call.
	/// </summary>
	public void StepMithia(float addVal)
	{
		CSaveBattleData battle = BattleData;
		battle.field_mithia_walk += addVal;
		if(6000f <= battle.field_mithia_walk){
			battle.field_mithia_walk -= 6000f;
			CScenario	scenario;
			scenario = Scenario;
			scenario.SetBitFlag(121 , false);	// 終盤専用
		}
	}
	/// <summary>
	/// Zeroes the accumulator, so the next clear of bit 121 needs a full 6000 of walking.
	/// </summary>
	public void ResetMithiaDist()
	{
		CSaveBattleData battle = BattleData;
		battle.field_mithia_walk = 0;
	}

	/*************************************************
	 *      user_monsteam.cから移植したモンスターチームデータアクセサプロパティ
	 ************************************************/
	// セーブデータからのモンスターチームデータ取得アクセサ
	public CMonsterTeamData MonsterTeam { get { return m_monsterTeam; } }

	/// <summary> れんきんアクション用データアクセサプロパティ </summary>
	public CRenkinData RenkinData { get { return m_renkinData; } }
	/// <summary> カジノストック用データアクセサプロパティ </summary>
	public CASINO_SAVE_DATA CasinoData { get { return m_casinoData; } }
	public CFUSION_ITEM_SELL FusionShopData { get { return m_fusionShopData; } }

	public CUiOption UiOption { get { return m_uiOption; } }

	public CSuspendData SuspendData { get { return m_suspendData; } }

	public CUsedPresentCode UsedPresentCode { get { return m_usedPresentCode; } }

	/// <summary>個別短フラグ情報</summary>
	public uint[]	BitFlag { get { return m_bitFlag; } }
	/// <summary>個別短フラグセッター</summary>
	/// <param name="no">拡張long_bit_flagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public bool SetBitFlag(int no , bool flag)
	{
		// Bits per uint word; valid numbers run from 0 to 64 * 32 - 1 = 2047.
		const int	long_bit = 32;
		// 拡張しているので問い合わせるのはこっち
		if((no < 0) || (no >= BIT_FLAG_NUM * long_bit))
			return false;
		// Returns the bit's state before the write, or false when the number is rejected.
		return control_bitflag(m_bitFlag , no , flag);
	}
	/// <summary>個別短フラグゲッター</summary>
	/// <param name="no">拡張long_bit_flagの番号</param>
	/// <returns>フラグの状態を返す</returns>
	public bool GetBitFlag(int no)
	{
		const int	long_bit = 32;
		// 拡張しているので問い合わせるのはこっち
		if((no < 0) || (no >= BIT_FLAG_NUM * long_bit))
			return false;
		return check_bitflag(m_bitFlag , no);
	}

	// 動物ビットフラグ
	/// <summary> 動物の動きオンオフ </summary>
	/// <param name="flag">設定するフラグ</param>
	public void SetAnimalItemFlag(int unique_id , bool flag = true)
	{
		// The bit number comes from place_animal; SetBitFlag drops numbers outside 0 to 2047, so
		// those change nothing.
		int		no = place_animal.GetFieldNPCGetBitNo(unique_id);
		SetBitFlag(no , flag);
	}
	/// <summary> 動物の動きオンオフ </summary>
	/// <returns>フラグの状態を返す</returns>
	public bool GetAnimalItemFlag(int unique_id)
	{
		int		no = place_animal.GetFieldNPCGetBitNo(unique_id);
		return GetBitFlag(no);
	}
	/// <summary> 特殊アイテムのオンオフフラグセッター </summary>
	/// <param name="flag">設定するフラグ</param>
	public void AddSpecialItem(int unique_id , bool flag = true)
	{
		// Unique ids 500 to 599 map onto bits 100 to 199 of m_bitFlag. Example: id 523 gives no
		// 23, which is bit 123, stored in word 3 at bit 27.
		int		no = unique_id - 500;
		if(no < 0 || no >= 100)
			return;	// エラー回避処理

		const int	BITFLAG_BASE_SPECIAL = 100;
		SetBitFlag(BITFLAG_BASE_SPECIAL + no , flag);
	}
	/// <summary> 特殊アイテムのオンオフフラグゲッター </summary>
	/// <returns>フラグの状態を返す</returns>
	public bool CheckSpecialItem(int unique_id)
	{
		// Ids outside 500 to 599 read as not held.
		int		no = unique_id - 500;
		if(no < 0 || no >= 100)
			return false;	// エラー回避処理

		const int	BITFLAG_BASE_SPECIAL = 100;
		return GetBitFlag(BITFLAG_BASE_SPECIAL + no);
	}

	/// <summary>共有短フラグ情報</summary>
	public short[]	ShortFlag { get { return m_shortFlag; } }
	/// <summary>共有短フラグセッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <param name="flag">設定する値</param>
	public short	SetShortFlag(int no , short flag)
	{
		if(no < 0  || no >= SHORT_FALG_NUM)
			return 0;	// エラー回避処理
		// Returns the previous value; a rejected number also returns 0, which looks the same as a
		// stored 0.
		short	old = m_shortFlag[no];
		m_shortFlag[no] = flag;
		return old;
	}
	/// <summary>共有短フラグゲッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <returns>フラグの枚数が返る</returns>
	public short	GetShortFlag(int no)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return 0;	// エラー回避処理
		return m_shortFlag[no];
	}
	/// <summary>共有短フラグ操作</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <param name="addVal">加算する値</param>
	public short	AddShortFlag(int no , int addVal = 1)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return 0;	// エラー回避処理
		// The sum is computed as an int so it cannot wrap, then clamped to 0 to 32767. Example:
		// 32760 + 10 = 32770, which is stored as 32767.
		int		val = (GetShortFlag(no)) + addVal;
		if(0 > val){ val = 0; }					// 下限
		if(short.MaxValue <= val){ val = short.MaxValue; }					// 上限
		SetShortFlag(no , (short)val);
		return (short)val;
	}
	// ちいさなメダルの操作
	public void AddSmallMedal(int addVal)
	{
		// The small medal count lives in short-flag slot 14 and is clamped to 0 to 32766. Example:
		// 32700 + 100 is stored as 32766; 5 - 10 is stored as 0.
		int		val = GetSmallMedal() + addVal;
		if(0 > val){ val = 0; }					// 下限
		if(32766 < val){ val = 32766; }					// 上限
		SetShortFlag(14 , (short)val);
	}
	public int GetSmallMedal()
	{
		return (GetShortFlag(14));
	}

	/// <summary>ルーラフラグ情報</summary>
	public uint[]	RulaFlag { get { return m_rulaFlag; } }
	/// <summary>ルーラフラグセッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public bool	SetRulaFlag(int no , bool flag)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return false;	// エラー回避処理
		// Rula bits 0 to 127 span all four words of m_rulaFlag.
		return control_bitflag(m_rulaFlag , no , flag);
	}
	/// <summary>ルーラフラグゲッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <returns>フラグの状態が返る</returns>
	public bool	GetRulaFlag(int no)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return false;	// エラー回避処理
		return check_bitflag(m_rulaFlag , no);
	}

	/// <summary>ルーラフラグ禁止情報</summary>
	public uint[]	RulaDisableFlag { get { return m_rulaDisableFlag; } }
	/// <summary>ルーラフラグ禁止セッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <param name="flag">設定するフラグ</param>
	public bool	SetRulaDisableFlag(int no , bool flag)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return false;	// エラー回避処理
		return control_bitflag(m_rulaDisableFlag , no , flag);
	}
	/// <summary>ルーラフラグ禁止ゲッター</summary>
	/// <param name="no">拡張short_flagの番号</param>
	/// <returns>フラグの状態が返る</returns>
	public bool	GetRulaDisableFlag(int no)
	{
		if(no < 0 || no >= SHORT_FALG_NUM)
			return false;	// エラー回避処理
		return check_bitflag(m_rulaDisableFlag , no);
	}

	// ルーラ可能かチェック
	public bool	CheckRulaEnable(int no)
	{
		// A destination is usable only when it has been unlocked and is not disabled.
		return GetRulaFlag(no) && !GetRulaDisableFlag(no);
	}

	/*************************************************
	 *      他の同クラスへのコピー
	 ************************************************/
	public void	 CopyTo(CDqSaveData other)
	{
		// Copies the scalar fields first, then delegates to each sub-object's own CopyTo, then
		// copies the four flag arrays element by element.
		other.SaveMapNo = SaveMapNo;
		other.EnvTime = EnvTime;
		other.FileAttr = FileAttr;
		other.PlayTimeSec = PlayTimeSec;
		other.Empty = Empty;

		MapFlag.CopyTo(other.MapFlag);
		Scenario.CopyTo(other.Scenario);
		UserData.CopyTo(other.UserData);
		BattleData.CopyTo(other.BattleData);
		MonsterTeam.CopyTo(other.MonsterTeam);
		RenkinData.CopyTo(other.RenkinData);
		CasinoData.CopyTo(other.CasinoData);
		FusionShopData.CopyTo(other.FusionShopData);
		UiOption.CopyTo(other.UiOption);
		SuspendData.CopyTo(other.SuspendData);
		UsedPresentCode.CopyTo(other.UsedPresentCode);

		// Array.CopyTo writes into other's existing arrays from index 0, so those arrays keep
		// their identity; it throws if the destination is shorter. Both sides use the same length
		// constants.
		BitFlag.CopyTo(other.BitFlag , 0);
		ShortFlag.CopyTo(other.ShortFlag , 0);
		RulaFlag.CopyTo(other.RulaFlag , 0);
		RulaDisableFlag.CopyTo(other.RulaDisableFlag , 0);
	}

	/*************************************************
	 *      ゼロクリア
	 ************************************************/
	public void	 Initialize()
	{
		//-------------------- フィールド進行情報 ここから ------------------------
		SaveMapNo = 0;
		// Resets every part that CopyTo copies; Empty is set to false, not true.
		EnvTime = 0f;
		FileAttr = 0;
		PlayTimeSec = 0;
		Empty = false;
		//-------------------- フィールド進行情報 ここまで ------------------------

		MapFlag.ZeroClear();	// テーブル状態データ
		Scenario.Initialize();	// シナリオ情報
		UserData.Initialize();	// キャラクタ情報　
		BattleData.Initialize();	// バトル情報（フィールドコマンド）
		MonsterTeam.Initialize();	// モンスターチーム
		RenkinData.Initialize();	// れんきんアクション
		CasinoData.Initialize();	// カジノストック
		FusionShopData.Initialize();	// 合体屋販売情報
		UiOption.Initialize();
		SuspendData.Initialize();	// サスペンド情報
		UsedPresentCode.Initialize();	// プレゼントコード記録

		Conversion.ZeroClear(BitFlag);	// 短フラグ個別
		Conversion.ZeroClear(ShortFlag);	// 短フラグ
		Conversion.ZeroClear(RulaFlag);	// ルーラフラグ
		Conversion.ZeroClear(RulaDisableFlag);	// ルーラフラグ禁止
	}

	// セーブデータの処理はdqSaveDataAccessorに任せます
	public bool Save(eSaveCommonProcess slot , CDqSaveData backup) 						{ return SaveDataAccessor.ForNormal.save(slot , this , backup);	}
	/// <summary>
	/// The ref argument here is the local parameter, so if the accessor replaces backup the caller
	/// does not see it. The overload below passes the caller's variable instead.
	/// </summary>
	public bool Load(eSaveCommonProcess slot , CDqSaveData backup)						{ return SaveDataAccessor.ForNormal.load(slot , this , ref backup);	}
	public bool Load(eSaveCommonProcess slot , ref CDqSaveData backup)					{ return SaveDataAccessor.ForNormal.load(slot , this , ref backup);	}


	/*************************************************
	 *        ビットフラグ操作関数
	 ************************************************/
	// ビットフラグ制御
	public bool control_bitflag(uint[] bit_array , int no , bool flag )
	{
		// Works on bit number no: word no / 32, bit no % 32. Example: no = 45 gives word 1, mask 1
		// << 13. The old bit is read before the write and returned. There is no range check here,
		// so callers must keep no within the array; an index past the end throws.
		uint 	bit_tmp;

		int 	bit_index = Conversion.to_s32(no / 32);	// 格納している配列の番号
		int 	bit_number = Conversion.to_s32(no % 32);	// bit数

		bit_tmp = 1;
		bit_tmp = Conversion.to_u32( bit_tmp << bit_number );
		bool	ret = (( bit_array[ bit_index ] & bit_tmp ) != 0);
		if( flag ){	/* on */
			bit_array[bit_index] |= bit_tmp;
		}
		else{	/* off */
			bit_array[bit_index] &= ~bit_tmp;
		}
		return ret;
	}
	// ビットフラグの取得
	public bool check_bitflag(uint[] bit_array , int no )
	{
		// Uses the same word and bit addressing as control_bitflag but only reads. The caller
		// keeps no in range.
		uint 	bit_tmp;

		int 	bit_index = Conversion.to_s32(no / 32);		// 格納している配列の番号
		int 	bit_number = Conversion.to_s32(no % 32);	// bit数

		bit_tmp = 1;
		bit_tmp = Conversion.to_u32( bit_tmp << bit_number );
		bool	ret = (( bit_array[ bit_index ] & bit_tmp ) != 0);
		return ret;
	}
}

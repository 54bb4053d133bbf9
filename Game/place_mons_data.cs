/*
 * Keeps the placed-monster tables and the wandering-monster name table in static fields, filled
 * from binary files read into a buffer the caller supplies. LoadFieldPlaceData reads the header,
 * then three arrays at the header's offsets. Positions and map names share one index, so a
 * place_id picks both. The place-table getters return 0, false or null until a load succeeds or
 * after InitFieldPlaceMonster clears those tables; the name table is only replaced by
 * LoadHaikaiMonsterNameFile.
 */
using UnityEngine;

public static class place_mons_data
{
	//=================================================
	//	開始合成テーブル
	//=================================================
	// 配置モンスターデータ
	public const int PLACE_MONSTER_NAME_BUFFSIZE = (8192);
	/// <summary>
	/// Reaching either buffer size only logs a warning, and parsing goes on.
	/// </summary>
	public const int PLACE_MONSTER_BUFFSIZE = (16384);				// 配置モンスターデータの最大読み込みバイトサイズ
	public const string PLACE_MONSTER_FILEPATH = "bin_ext/mos_place_4.bin";
	public const string PLACE_MONSTER_NAME_FILEPATH = "haikai_name_3.bin";

	//=========================================================================
	// 	局所データベース
	//=========================================================================
	// テーブルは以下から成り立つ
	private static MOS_PLACEPOS[] mos_place_table_position;		//! 配置モンスター座標情報への配列
	private static MOS_PLACEMAP[] mos_place_table_map;			//! 配置モンスター場所名配列
	private static FIELD_PLACE_CHARAINFO[] mos_place_table_monster;//! 配置モンスター情報へのポインタ
	//フィールド情報ファイルヘッダ
	private static MOS_PLACEPOS_HEADER mos_place_table_header = null;

	//!　配置モンスター名称情報テーブル
	public static HAIKAI_MONSTER_NAME_HEADER m_haikai_monster_name;

	//! モンスター配置情報テーブル初期化
	public static void InitFieldPlaceMonster()
	{
		// Only the place tables are cleared; m_haikai_monster_name keeps its contents.
		mos_place_table_header = null;
		mos_place_table_position = null;
		mos_place_table_map = null;
		mos_place_table_monster = null;
	}

	//! モンスター配置情報テーブル読み込み
	/*
		      ||	モンスター配置情報テーブル読み込み
		引数 : FileBytePtr read_buff		読み込みバッファ
		     : mgCStack stack				スタック
		戻り値 : なし
	*/
	static public void LoadFieldPlaceData( FileBytePtr read_buff, mgCStack stack )
	{
		int ret_size;
		// When LoadFile2 fails, the existing tables are left as they were.
		if (@file.LoadFile2( PLACE_MONSTER_FILEPATH, ref read_buff, out ret_size )) {
			if (place_mons_data.PLACE_MONSTER_BUFFSIZE <= ret_size) {	// 必要メモリサイズより弾かれた場合
				Debug.Log ("\n\n\n\nPLACE_MONSTER.bin SIZEOVER!!!!\n\n\n\n");
			}

			// The header sits at the start of the buffer, and each array is read from buffer start
			// plus its offset.
			BytePtr p_offset = read_buff.byteptr;

			mos_place_table_header = new MOS_PLACEPOS_HEADER();
			mos_place_table_header.Load( ref p_offset );

			// Position and map arrays are both sized by pos_num, so index i in one matches index i
			// in the other.
			mos_place_table_position = new MOS_PLACEPOS[mos_place_table_header.pos_num];
			p_offset = (read_buff.byteptr + (int)mos_place_table_header.offset1);
			for(uint i=0; i < mos_place_table_header.pos_num; i++) {
				mos_place_table_position[i].Load(ref p_offset);
			}

			mos_place_table_map = new MOS_PLACEMAP[mos_place_table_header.pos_num];
			p_offset = (read_buff.byteptr + (int)mos_place_table_header.offset2);
			for(uint i=0; i < mos_place_table_header.pos_num; i++) {
				mos_place_table_map[i].Load(ref p_offset);
			}

			// Monster entries are allocated through NEW_TABLE and then filled in place from
			// offset3.
			mos_place_table_monster = mg_memory.NEW_TABLE<FIELD_PLACE_CHARAINFO>( null, (int)mos_place_table_header.mos_num );
			p_offset = (read_buff.byteptr + (int)mos_place_table_header.offset3);
			for(uint i=0; i < mos_place_table_header.mos_num; i++) {
				mos_place_table_monster[i].Load(ref p_offset);
			}
		}
	}

	//! フィールド配置モンスター総数取得
	static public int GetFieldPlacedMonsterNum()
	{
		if (mos_place_table_header == null) return 0;
		return (int)mos_place_table_header.mos_num;
	}

	//! フィールド配置モンスター配列のデータ取得
	static public FIELD_PLACE_CHARAINFO GetFieldPlaceChrArrayData( int index )
	{
		if (mos_place_table_header == null || mos_place_table_monster == null) return null;
		// Negative indexes are rejected before the uint cast, which would otherwise turn them into
		// large values.
		if ( (index < 0) || (mos_place_table_header.mos_num <= (uint)index) ) return null;

		return mos_place_table_monster[index];
	}

	//! フィールド配置モンスターの座標取得
	static public bool GetFieldPlacedMonsPosition( int place_id, out Vector3 pos )
	{
		// Delegates to the three-output overload and discards the map name.
		string a;
		return GetFieldPlacedMonsPosition(place_id, out pos, out a);
	}

	//! フィールド配置モンスターの座標・場所取得
	static public bool GetFieldPlacedMonsPosition( int place_id, out Vector3 pos, out string map_name )
	{
		// Outputs are reset first, so a false return leaves pos at zero and map_name null.
		pos = Vector3.zero;
		map_name = null;

		if(mos_place_table_header == null) return false;
		if ( ( place_id < 0 ) || ( mos_place_table_header.pos_num <= (uint)place_id ) ) return false;

		pos = mos_place_table_position[place_id].pos;
		map_name = mos_place_table_map[place_id].map_name;

		return true;
	}

	//=========================================================================
	//  配置モンスター名称処理
	//=========================================================================
	//! 配置モンスター名称テーブル読み込み
	/*
		      ||	配置モンスター名称テーブル読み込み
		引数 : FileBytePtr read_buff		読み込みバッファ
		     : mgCStack stack				スタック
		戻り値 : なし
	*/
	static public void LoadHaikaiMonsterNameFile( FileBytePtr read_buff, mgCStack stack )
	{
		int ret_size;
		// The file is loaded through the language-aware loader; on success the parsed header
		// replaces m_haikai_monster_name, otherwise the previous table remains.
		if( lang_func.LoadFile2_Lang( PLACE_MONSTER_NAME_FILEPATH, ref read_buff, out ret_size ) ) {
			if( place_mons_data.PLACE_MONSTER_NAME_BUFFSIZE <= ret_size ) {	// 必要メモリサイズより弾かれた場合
				Debug.Log ("\n\n\n\nPLACE_MONSTER_NAME.bin SIZEOVER!!!!\n\n\n\n");
			}

			BytePtr p_offset = (BytePtr)read_buff;
			m_haikai_monster_name = new HAIKAI_MONSTER_NAME_HEADER();
			m_haikai_monster_name.Load( ref p_offset );
		}

		LoadHaikaiMonsterNameText( (BytePtr)read_buff );

	}

	//! 配置モンスター名取得
	static public HAIKAI_MONSTER_NAME GetHaikaiMonsterName( int monster_unique_id )
	{
		HAIKAI_MONSTER_NAME_HEADER hmonsname = m_haikai_monster_name;
		if ( null == hmonsname ) { return null; }

		// Linear scan that returns the first entry with the id.
		foreach( var monster in hmonsname.info ){
			if( monster_unique_id == monster.unique_id ) {
				return monster;
			}
		}

		return null;
	}

	//! 検索対象の配置モンスター名をバッファに保存
	static public bool GetHaikaiMonsterName( int monster_unique_id, out string buff )
	{
		// buff stays empty unless an entry with the id exists and lang_func supplies its text.
		buff = string.Empty;

		HAIKAI_MONSTER_NAME mon_name = place_mons_data.GetHaikaiMonsterName(monster_unique_id);
		if (mon_name != null) {
			//テキストから名称を取り出す
			if (lang_func.GetSystemHaikaiMonsName( out buff, monster_unique_id )) {
				return true;
			}
		}

		return false;
	}

	//! 配置モンスター名テキスト読み込み
	static bool LoadHaikaiMonsterNameText( BytePtr read_buff)
	{
		return false;
	}

	// バージョンチェック用： mos_place_table_header のバージョン情報を返す
	static private CVersionInfo GetPlaceMonsterVersionInfo() {
		// Returns null until the place data has been loaded.
		if (mos_place_table_header == null) return null;
		return mos_place_table_header.VersionInfo;
	}

	// バージョンチェック用： m_haikai_monster_name のバージョン情報を返す
	static private CVersionInfo GetHaikaiMonsterNameVersionInfo() {
		HAIKAI_MONSTER_NAME_HEADER hmonsname = place_mons_data.m_haikai_monster_name;
		return hmonsname.VersionInfo;
	}

}

/*
 * Describes placed-monster records and the loaders for the tables around them.
 * FIELD_PLACE_CHARAINFO holds one placement, with a time-band bitmask tested against the scene
 * hour and up to three encounter entries. The small structs and headers each read a fixed layout
 * from a BytePtr passed by ref, so consecutive Load calls walk through a table in sequence.
 */
using UnityEngine;

public class FIELD_PLACE_CHARAINFO : CppClass
{
	/// <summary>
	/// Time bands are bit values, so a time_band of 3 accepts both day and night.
	/// </summary>
	public const int _MOS_PLACE_NOON			= 	(1);		// 昼
	public const int _MOS_PLACE_NIGHT			=	(2);		// 夜

	public const int FLDENCOUNT_TBLNUM = 3;	

	public struct FLD_ENCOUNT
	{
		public short id;
		public short num;
	};

	public short mons_id;
	public sbyte time_band;					// 0 配置時間帯	(昼 夜 指定無し)
	public sbyte move_type;				// 1 行動パターン

	// フィールドモンスター移動時の特殊ステータス
	public byte move_speed;              // 移動速度

	public sbyte appear_flag;              // 登場フラグ

	public short pos_id;						// 配置モンスター座標No.
	public short pos_num;						// 配置モンスターの数
	public FLD_ENCOUNT[] enemy_info = new FLD_ENCOUNT[FLDENCOUNT_TBLNUM];

	public FIELD_PLACE_CHARAINFO()
	{
	}

	// ! 配置モンスター有効時間帯計測
	public int IsEnablePlaceTime( float time )
	{
		// The current band bit is ANDed with time_band: time_band 1 at hour 20 gives 1 & 2 = 0, so
		// the placement is off.
		if((time_band & _checkplace_time_band(time)) != 0) {
			return 1;
		}
		return 0;
	}
	// ! 配置モンスター時間帯計測処理
	private int _checkplace_time_band( float time )
	{
		// 昼(7時～18時)ならば
		if ( ( time >= 7.0f ) && ( time < 18.0f ) ) {
				return FIELD_PLACE_CHARAINFO._MOS_PLACE_NOON;
		}
		return FIELD_PLACE_CHARAINFO._MOS_PLACE_NIGHT;
	}

	//--------------------------
	//	配置モンスターローダ
	public void Load( ref BytePtr rawData )
	{
		// A record is 32 bytes: a 16-bit id, four 1-byte fields, 10 skipped bytes, pos_id and
		// pos_num, then three id and num pairs.
		mons_id = rawData.GetInt16();
		time_band = rawData.GetSByte();										//char
		move_type = rawData.GetSByte();										//char
		move_speed = rawData.GetByte();										//uchar
		appear_flag = rawData.GetSByte();									//char
		rawData += 10; //garbage

		pos_id = rawData.GetInt16();
		pos_num = rawData.GetInt16();

		for (int i = 0; i < FLDENCOUNT_TBLNUM; i++) {
			enemy_info[i].id = rawData.GetInt16();
			enemy_info[i].num = rawData.GetInt16();
		}
	}
}

//! 配置モンスター位置情報
public struct MOS_PLACEPOS
{
	public Vector3 pos;						// 配置モンスター座標

	//	配置pos情報へのローダ
	public void Load( ref BytePtr rawData )
	{
		pos = new Vector3();
		// A four-component vector is read and cast, so the fourth component is dropped.
		pos = (Vector3)rawData.GetVector4();
	}
}

//! 配置モンスター場所情報
public struct MOS_PLACEMAP
{
	public string map_name;						// 配置マップ名

	//	配置map情報へのローダ
	public void Load(ref BytePtr rawData)
	{
		map_name = string.Empty;
		// Map names occupy a fixed field of 8.
		map_name = rawData.GetString(8, true);
	}
};

//! モンスター配置位置情報テーブルヘッダ情報
public class MOS_PLACEPOS_HEADER
{
	public CVersionInfo VersionInfo;	// バージョン情報
	public uint offset1;				//! 位置情報へのオフセット
	public uint pos_num;				//! モンスター位置の数
	public uint offset2;				//! 場所情報へのオフセット
	public uint offset3;				//! モンスター情報へのオフセット
	public uint mos_num;				//! モンスターの数

	//! ヘッダ情報へのローダ
	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);

		// The offsets are applied from the start of the file buffer by the loader; 4 bytes after
		// offset2 and 8 after mos_num are skipped.
		offset1 = rawData.GetUInt32();
		pos_num = rawData.GetUInt32();
		offset2 = rawData.GetUInt32();
		rawData += 4;
		offset3 = rawData.GetUInt32();
		mos_num = rawData.GetUInt32();
		rawData += 8;
	}
};

//! 名称情報
public class HAIKAI_MONSTER_NAME
{
	public short unique_id;							// 1:16 ユニークモンスター番号
	public string short_name;						// -:10 テキストで表示

	public short species_unit_id;						// 1:16 この個体を所有する大元の個体。

	//! 配置モンスター名称ローダ
	public void Load(ref BytePtr rawData)
	{
		// Each name record holds a 16-bit id, a name field of 10, the owning species id and 2
		// skipped bytes.
		unique_id = rawData.GetInt16();						// モンスターのユニークID
		short_name = rawData.GetString(10, false);				// システム名称
		species_unit_id = rawData.GetInt16();
		rawData.GetInt16();				// garbage
	}

};

//! 配置モンスター名称テーブルヘッダ情報
public class HAIKAI_MONSTER_NAME_HEADER
{
	public CVersionInfo VersionInfo;	// バージョン情報
	public short monster_num;				//! モンスターの数
	public HAIKAI_MONSTER_NAME[] info;		//! モンスター情報へのポインタ

	//! 配置情報へのローダ
	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo ();
		VersionInfo.Load (ref rawData);

		// The count is followed by 2 skipped bytes, then that many name records read back to back.
		monster_num = rawData.GetInt16();
		rawData.GetInt16();

		info = new HAIKAI_MONSTER_NAME[monster_num];

		for( int loop = 0; loop < info.Length; ++loop  )
		{
			info[loop] = new HAIKAI_MONSTER_NAME();
			info[loop].Load(ref rawData);
		}
	}
};

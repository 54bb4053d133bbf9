public class REMAIN_CHARA_DRAWINFO : CppClass
{
	// ターゲット予定ｷｬﾗの描画情報ｾｰﾌﾞ構造体  
	public int scene_id;			// 対象ｼｰﾝID
	public int mot_info_cnt;		// 再生モーション数
	public int save_cnt;			// 保存カウンタ
	// 残像は最大３つ
	public const int REM_EFFDRAW_NUM = 3;
	/// <summary>
	/// The array holds REM_EFFDRAW_NUM slots. Every slot starts out null, so each one has to be
	/// assigned before it is used.
	/// </summary>
	public REMAIN_CHARA_DRAWINFO_SUB[] info = new REMAIN_CHARA_DRAWINFO_SUB[REM_EFFDRAW_NUM];

	// 描画情報ｾｰﾌﾞ用ｻﾌﾞ構造体（モーション用描画情報） 
	public class REMAIN_CHARA_DRAWINFO_SUB : CppClass
	{
		string mot_name;	// 再生モーション名
		float mot_rate;		// 再生モーション速度
		sceVu0FVECTOR pos;		// 描画ポジション
		sceVu0FVECTOR rot;		// 描画ローテーション
	}
}

// 翼の揺れ用情報
public class WING_SHAKE_INFO : CppClass
{
	// 翼の揺れ用情報
	public bool flag;		// 描画フラグ
	public float rot_ang;	// 角度保持
	public int scene_id;	// プレイヤーｼｰﾝID
	public int monster_id;	// モンスターのデータバンクNo
	public MONSTER_WING_INFO pWingInfo;	// 翼の補正値情報

}

public class MONSTER_WING_INFO : CppClass
{
	public short unit_id;	// 固有ID
	/// <summary>
	/// Only 1 and 2 are given a meaning here. The value is stored as given and never range-checked
	/// at this point.
	/// </summary>
	public short calc_type;	// 計算の種類 １がZ軸の回転,2がZ軸とX軸の回転
	public float center_zurashi;	// 翼の中心位置補正
	public float wing_lm;	// 翼の動きをクランプする値

	/// <summary>
	/// All four fields are copied as they are passed in. The constructor does no validation or
	/// clamping.
	/// </summary>
	public MONSTER_WING_INFO(short	uid,	// 固有ID
							short	ctype,	// 計算の種類
						float	zurashi,	// 翼の中心位置補正
						float	wlimit)	// 翼の動きをクランプする値
	{
		unit_id = uid;	
		calc_type = ctype;
		center_zurashi = zurashi;
		wing_lm = wlimit;
	}
}

/*
 * Keeps the map camera table and the wind table, loaded from binary parameter files, in static
 * fields and serves entries by name. InitPs2GameParam clears both tables. LoadCameraParamInfo and
 * LoadWindInfo parse a file through FILE_MAP_DEF_CAMERA_INFO.Load or MAP_DEF_WINDPARAM_FILE.Load,
 * each of which reads a count, moves past a header and loads that many records in turn. The Get
 * methods then scan a table from the start. Wind directions are normalized once at load, and
 * GetConvertWindParam turns an entry into the CCHARA_WINDPARAM form that characters use.
 */
using UnityEngine;

//*****************************************************************************
//	定数テーブル
//	読み込みクラス群
//*****************************************************************************
public static class prog_libparam
{
	//	-------------------------------------------------------------------------
	//
	//	ゲームに必要なパラメータファイルをクリアする
	//
	public static void InitPs2GameParam()
	{
		// Both tables become null, so every lookup returns null until the matching Load runs
		// again.
		InitCameraParamFileInfo();
		InitWindFileInfo();

	}

	//*****************************************************************************
	//	カメラパラメータ
	//*****************************************************************************
	//	-------------------------------------------------------------------------
	//
	//	クラス初期化
	//
	static FILE_MAP_DEF_CAMERA_INFO MapCameraInfoBin;

	public static void InitCameraParamFileInfo()
	{
		MapCameraInfoBin = null;

	}
	//	-------------------------------------------------------------------------
	//
	//	マップカメラの定数の読み込み
	//
	public static void LoadCameraParamInfo(ref BytePtr data_buff, BytePtr file_adr, int file_size)
	{
		// A missing file is only logged and loading still goes ahead; Load returns null when
		// p.isNull, which leaves the table null.
		if (!file_adr)
		{
			Debug.LogError("camera param file none!!!!\n");
		}

		MapCameraInfoBin = FILE_MAP_DEF_CAMERA_INFO.Load(ref file_adr);
	}
	//	-------------------------------------------------------------------------
	//
	//	マップカメラの定数の取得
	//
	public static MAP_DEF_CAMERA_INFO GetMapCamInfo(string name)
	{
		if (null == name || !MapCameraInfoBin)
		{
			return null;
		}

		// Scans for an exact name match, so with duplicate names the first entry wins. The
		// returned object is the table's own, so changes to it show up in later lookups.
		for (int i = 0; i < MapCameraInfoBin.num; i++)
		{
			MAP_DEF_CAMERA_INFO param = MapCameraInfoBin.table[i];

			if (param.name != name)
			{
				continue;
			}

			return (param);
		}

		return (null);
	}

	//*****************************************************************************
	//	風定数
	//*****************************************************************************
	//	-------------------------------------------------------------------------
	//
	//	風の定数を初期化
	//
	
	static MAP_DEF_WINDPARAM_FILE pWindFileHeader;

	public static void InitWindFileInfo()
	{
		pWindFileHeader = null;
	}
	//	-------------------------------------------------------------------------
	//
	//	風の定数を読み込む
	//
	public static void LoadWindInfo(BytePtr file_adr, int file_size)
	{
		// With no data the wind table is cleared, so GetDefWindParamInfo returns null afterwards.
		if (!file_adr)
		{
			Debug.LogError("wind file none!!!\n");
			pWindFileHeader = null;
			return;
		}

		
		pWindFileHeader = new MAP_DEF_WINDPARAM_FILE();
		
		if (pWindFileHeader)
		{
			// The loaded table replaces the object created above.
			pWindFileHeader = MAP_DEF_WINDPARAM_FILE.Load(ref file_adr);
			for (int i = 0; i < pWindFileHeader.num; i++)
			{
				Vector3 v = default(Vector3);
				MAP_DEF_WINDPARAM windinfo = pWindFileHeader.data[i];
				// Normalizes each stored direction in place; windinfo refers to the table element,
				// so these writes update the table.
				for (int j = 0; j < MAP_DEF_WINDPARAM.MAP_DEF_WINDPARAM_SUBNUM; j++)
				{
					v.x = windinfo.info[j].dir.x;
					v.y = windinfo.info[j].dir.y;
					v.z = windinfo.info[j].dir.z;

					mg_calc.mgVu0Normalize(out v, v);

					windinfo.info[j].dir.x = v.x;
					windinfo.info[j].dir.y = v.y;
					windinfo.info[j].dir.z = v.z;
				}
			}

			
		}
	}
	//	-------------------------------------------------------------------------
	//
	//	風の定数を取得する
	//
	public static MAP_DEF_WINDPARAM GetDefWindParamInfo(string name)
	{
		// A null table or a null name gives null; otherwise the first entry whose name matches
		// exactly is returned.
		if (!pWindFileHeader)
		{
			return null;
		}
		if (null == name)
		{
			return (null);
		}

		for (int i = 0; i < pWindFileHeader.num; i++)
		{
			MAP_DEF_WINDPARAM windinfo = pWindFileHeader.data[i];
			if (windinfo.name != name)
			{
				continue;
			}
			return (windinfo);
		}

		return (null);
	}
	//	-------------------------------------------------------------------------
	//
	//	定数テーブルから風設定を得る
	//
	public static bool GetDefaultWindParam(out MAP_DEF_WINDPARAM inf, string wind_name)
	{
		inf = null;

		MAP_DEF_WINDPARAM src_inf = GetDefWindParamInfo(wind_name);
		if (src_inf)
		{
			// MemberwiseClone copies only the top level, so the clone shares the info array and
			// changing inf.info[0] also changes the table entry.
			inf = src_inf.ShallowCopy();
			return (true);
		}
		return (false);
	}
	//	-------------------------------------------------------------------------
	//
	//	風設定をゲームで使用できる形式に変換する
	//
	public static void GetConvertWindParam(ref CCHARA_WINDPARAM param, MAP_DEF_WINDPARAM src_param, float time)
	{
		// amp is zeroed first, so a null source leaves no wind while dir keeps its previous value.
		param.None();

		if (!src_param)
		{
			return;
		}

		// Only the first sub-entry is used, and Set normalizes its direction again.
		param.Set(src_param.info[0].amp, src_param.info[0].dir);

	}
}

public	class MAP_DEF_CAMERA_INFO : CppClass
{
	public	string		name;
	public	float		fov;
	public	float		nz;
	public	float		fz;
	public	float		cam_min_dist;
	public	float		cam_max_dist;
	public	float		cam_max_height;

	//	-------------------------------------------------------------------------
	//	ロード
	//
	public	void Load(ref BytePtr p)
	{
		// Record layout: a 12-byte name, then six floats in this order; p is passed by ref, so the
		// next record follows on.
		name = p.GetString(12, false);				//	名称
		this.fov = p.GetFloat();					//	視野角
		this.nz = p.GetFloat();						//	ニアクリップ
		this.fz = p.GetFloat();						//	ファークリップ

		this.cam_min_dist = p.GetFloat();
		this.cam_max_dist = p.GetFloat();
		this.cam_max_height = p.GetFloat();


	}
};

public class CCHARA_WINDPARAM : CppClass , IMemcpy<CCHARA_WINDPARAM>
{

	//=============================================================================
	//
	//	キャラ専用の風パラメータ
	//
	//=============================================================================
	public CCHARA_WINDPARAM()
	{
		// Default wind is strength 1 blowing along +Z.
		DefaultParam();
	}


	public void Memcpy(CCHARA_WINDPARAM src)
	{
		this.amp = src.amp;
		this.dir = src.dir;
	}


	//	-------------------------------------------------------------------------
	//
	//	パラメータを登録する
	//
	public void Set(float arg_amp, Vector3 arg_dir)
	{
		amp = arg_amp;
		dir = arg_dir;

		// dir is normalized in place, so callers may pass a vector that is not unit length.
		mg_calc.mgVu0Normalize(out this.dir, this.dir);
	}

	private struct CCHARA_WINDPARAM_TEMP
	{
		public float amp;
		public Vector3 dir;
		public CCHARA_WINDPARAM_TEMP(float amp, Vector3 dir)
		{
			this.amp = amp;
			this.dir = dir;
		}
	}

	/// <summary>
	/// Preset table indexed by table_id 0 to 3; entry 3 has zero strength.
	/// </summary>
	CCHARA_WINDPARAM_TEMP[] easy_tbl = new CCHARA_WINDPARAM_TEMP[]
	{
		new CCHARA_WINDPARAM_TEMP(
						1, (Vector3)new UnityEngine.Vector4(0, 0, 1, 0)
						),
		new CCHARA_WINDPARAM_TEMP(
						1.6f, (Vector3)new UnityEngine.Vector4(0.3f, 0, 0.7f, 0)
						),//	FORCE_1
		new CCHARA_WINDPARAM_TEMP(
						1, (Vector3)new UnityEngine.Vector4(0, 0, 1, 0)
						),//	WEAK_1
		new CCHARA_WINDPARAM_TEMP(
						0, (Vector3)new UnityEngine.Vector4(0, 0, 1, 0)
						),//	NONE
	};
	//	-------------------------------------------------------------------------
	//
	//	簡易風（定数設定）
	//
	public void Preset(int table_id)
	{
		// Out-of-range ids leave the current values unchanged. The table direction is copied as it
		// is, without the normalization that Set applies.
		if (table_id < 0 || easy_tbl.Length <= table_id)
		{
			return;
		}

		this.amp = easy_tbl[table_id].amp;
		this.dir = easy_tbl[table_id].dir;
	}
	//	-------------------------------------------------------------------------
	//
	//	簡易風（風無し）
	//
	public void None()
	{
		// Only the strength is cleared; dir keeps its value.
		this.amp = 0;
	}
	//	-------------------------------------------------------------------------
	//
	//	デフォルトの設定（適当）
	//
	public void DefaultParam()
	{
		amp = 1.0f;
		mg_calc.mgZeroVector(out dir);
		dir[2] = 1.0f;
	}

	public float amp;
	public Vector3 dir;


};

public class MAP_DEF_WINDPARAM_SUB : CppClass
{
	public float amp;
	public Vector3 dir;
	//	-------------------------------------------------------------------------
	//
	//	ロード
	//
	public void Load(ref BytePtr p)
	{
		this.amp = p.GetFloat();				//	振幅（風力）
		this.dir = p.GetVector3();
	}

}


public class MAP_DEF_WINDPARAM : CppClass
{
	public	const int	MAP_DEF_WINDPARAM_SUBNUM = 1;
	public string name;

	public	MAP_DEF_WINDPARAM_SUB[]	info;
	//	-------------------------------------------------------------------------
	//	ロード
	//
	public void Load(ref BytePtr p)
	{
		// Wind record: a 12-byte name, 4 padding bytes, then one sub-entry holding amp and a
		// Vector3 direction.
		this.name = p.GetString(12, false);		//	名称
		p += 4;			//	ダミー

		// MAP_DEF_WINDPARAM_SUBNUM is 1, so exactly one sub-entry is allocated and read.
		info = mg_memory.NEW_TABLE<MAP_DEF_WINDPARAM_SUB>(null, MAP_DEF_WINDPARAM.MAP_DEF_WINDPARAM_SUBNUM);
		info[0].Load(ref p);
	}

	//	-------------------------------------------------------------------------
	//	ゲーム用にシャローコピー
	//
	public	MAP_DEF_WINDPARAM	ShallowCopy()
	{
		return ((MAP_DEF_WINDPARAM)this.MemberwiseClone());
	}
};

public class MAP_DEF_CHNGTIME_INFO : CppClass
{
	float[] time = new float[5];
}

public class FILE_MAP_DEF_CAMERA_INFO : CppClass
{
	public	int					num;
	public	MAP_DEF_CAMERA_INFO[]	table;

	public static FILE_MAP_DEF_CAMERA_INFO Load(ref BytePtr p)
	{
		if (p.isNull)
		{
			return(null);
		}

		FILE_MAP_DEF_CAMERA_INFO data = new FILE_MAP_DEF_CAMERA_INFO();
		
		// After the count, p moves on 12 bytes, and the first record starts there.
		data.num = p.GetInt32();	//	ファイルサイズが書かれているので、＋12
		p += sizeof(int) * 3;
		// NEW_TABLE allocates num entries. Each Load takes its record through the shared ref
		// pointer, so the records must follow one another in the file.
		data.table = mg_memory.NEW_TABLE<MAP_DEF_CAMERA_INFO>(null, data.num);

		for(int i=0;i<data.num;i++)
		{
			data.table[i].Load(ref p);
		}


		return(data);
	}


};

public class MAP_DEF_WINDPARAM_FILE : CppClass
{
	public	int						num;
	public	MAP_DEF_WINDPARAM[]	data;

	public static MAP_DEF_WINDPARAM_FILE Load(ref BytePtr p)
	{
		if (p.isNull)
		{
			return (null);
		}

		MAP_DEF_WINDPARAM_FILE wf = new MAP_DEF_WINDPARAM_FILE();

		// Same header handling as the camera file: count, then a 12-byte move to the first record.
		wf.num = p.GetInt32();		//	ファイルサイズが書かれているので、＋12
		p += sizeof(int) * 3;
		wf.data = mg_memory.NEW_TABLE<MAP_DEF_WINDPARAM>(null, wf.num);

		for(int i=0;i<wf.num;i++)
		{
			wf.data[i].Load(ref p);
		}
		return (wf);
	}
};

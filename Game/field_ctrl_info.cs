	// ---------------------------------------------
	// はしご制御情報
	// ---------------------------------------------
	public class LADDER_INFO
	{
		public sbyte FixCameraFlag;
		public sbyte LadderMode;
		public short EndMode;
		public short LadderStep;
		public UnityEngine.Vector3 LdrPos;
		public UnityEngine.Vector3 StdPos;
		public UnityEngine.Vector3 LdrBottomPos;
		public UnityEngine.Vector3 LdrTopPos;
		public UnityEngine.Vector3 LdrTopWalk;
		public UnityEngine.Vector3 LdrCamPos;
		public CCameraControl Camera;
		public int LdrInputTime;
		public float LdrOldInputRot;
		public float LdrEps;
		public float LdrNext;
		public float LdrRot;
		public float OldMtnRate;
		public int LdrSound;
		public int LdrBtmFoot;
		public int LdrTopFoot;
		public short SpMode;
		public short CtrlNum;
		/// <summary>
		/// Each LADDER_INFO gets its own CFuncPoint and CSceneEventData at construction; Camera
		/// starts as null.
		/// </summary>
		public CFuncPoint FuncPoint = new CFuncPoint();
		public CSceneEventData EventData = new CSceneEventData();
	}

	// ---------------------------------------------
	// 押しパーツ情報
	// ---------------------------------------------
	public class PUSHPARTS_OBJECTINFO
	{
		public string name;
		public int div;
		public float init_rot;

		/// <summary>
		/// Stores name, division count and initial rotation exactly as given, without any checks.
		/// </summary>
		public PUSHPARTS_OBJECTINFO(string n, int d, float r)
		{
			name = n;
			div = d;
			init_rot = r;
		}
	}

	// ---------------------------------------------
	// 押し制御情報
	// ---------------------------------------------
	public class PUSHCTRL_INFO
	{
		/// <summary>
		/// info, parts and chara are references and stay null until assigned; the vectors start at
		/// zero.
		/// </summary>
		public int mode;
		public PUSHPARTS_OBJECTINFO info;
		public CMapParts parts;
		public CCharacter2 chara;
		public UnityEngine.Vector3 pos_nextpos;
		public UnityEngine.Vector3 pos_dir;
		public UnityEngine.Vector3 pos_relation;
		public UnityEngine.Vector3 pos_range;
		public UnityEngine.Vector3 chr_start;
		/// <summary>
		/// snd_id and snd_se_no are kept together; the first is an SND_ID and the second an int.
		/// </summary>
		public SND_ID snd_id;
		public int snd_se_no;
		public float rot_start;
		public int push_type;
		public UnityEngine.Vector3 chr_to_obj_pos;
		public UnityEngine.Vector3 chr_to_obj_dir;
		public float chr_rad;
		public float obj_rad;
	}

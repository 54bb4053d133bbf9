/*
 * Keeps the state of one game character on top of the motion object base and mirrors it onto an
 * attached Unity-side character. That state covers sub bodies, a shadow model, indexed entry
 * objects, object node names and a list of texture pattern animations. InitChara resets it and
 * allocates the model-info tables once; LoadChrFile, ConstructChrModel and ConstructChrMotion fill
 * it and attach the Unity character. Each frame, Step advances the motion and texture animations,
 * and DrawDirect draws through the Unity character and then runs TexAnime. Copy builds a second
 * character from this one, deep or shared depending on whether a stack is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCharacter : CMotionObject {
	/// <summary>
	/// Number of sub body slots that ConstructChrModel asks CreateSubBodyTable for; it sizes both
	/// SubBody and SubShadowBody.
	/// </summary>
	public const int SUB_BODY_MAX = 4;

	/// <summary>
	/// move_type values for MoveImageList: bottom appends the entry to the end of TpaList, top
	/// inserts it at index 0.
	/// </summary>
	public const int MOVE_BOTTOM = 0;
	public const int MOVE_TOP = 1;
	/// <summary>
	/// Unity-side counterpart of this character; many methods check it for null first, and it is
	/// cleared by UnityDetachCharacter and InitChara.
	/// </summary>
	public UnityCharacter unityCharacter
        {
            get;
            set;
        }
	/// <summary>
	/// Count of usable entries in IndexObject; CreateEntryObject keeps the two together and sets it
	/// to 0 when allocation fails.
	/// </summary>
	protected int IndexObjectNum;
	protected CHRINFO_INDEXOBJ[] IndexObject;
	/// <summary>
	/// One count bounds both SubBody and SubShadowBody, so the two tables are always created and
	/// cleared together.
	/// </summary>
	protected int SubBodyNum;
	protected mgCModelBody[] SubBody;
	protected mgCModelBody[] SubShadowBody;
	protected bool TexAnimeEnable;
	/// <summary>
	/// Four-slot tables allocated once in InitChara; NewModelInfo treats a slot whose m_BodyID is
	/// negative as free.
	/// </summary>
	protected CHRINFO_MODEL[] ModelInfo;
	protected CHRINFO_MODEL[] ShadowModelInfo;
	/// <summary>
	/// Each data_id appears at most once, because AddTpaList removes any existing entry first; list
	/// order decides both name-search precedence and draw order.
	/// </summary>
	protected List<CHRINFO_TPA> 
		TpaList = new List<CHRINFO_TPA>();
	protected mgCModel ShadowModel = new mgCModel();
	/// <summary>
	/// Holds frame_num pairs of source and destination frame ids that DriveMotion uses to copy
	/// poses from the main model onto ShadowModel.
	/// </summary>
	protected CCharaFrameMatching ShadowFrameMatching;
	protected bool ShadowBBoxFlag;
	protected float CharaAlpha;
	protected float m_BlurMaskAlpha;
	protected bool ShadowModelEnable;

	public Vector3 Velo;
	public Vector3 ChrScale;
	public string Name;
	public float Width;
	public float Height;

	/// <summary>
	/// One node name per CharaObjectID slot, stored raw; GetObjectID passes it through
	/// ChangeNodeName on the way out.
	/// </summary>
	string[] ObjectID = new string[(int)(CharaObjectID.MAX)];

	SCN_TYPE scn_type;

	/// <summary>
	/// Static, so it is shared by every character; each ConstructChrMotion call that reaches
	/// CreateMotionData takes the current value for its DELETE_KEY and then increments it.
	/// </summary>
	private static uint sDeleteKeyCounter = 0u;

	/// <summary>
	/// A non-null character gets its transform used as the root and the texture animations bound to
	/// its renderers. Passing null unbinds the animations, resets the root and deletes every
	/// texture animation, unlike UnityDetachCharacter, which keeps TpaList. Unbinding comes before
	/// deletion so no entry is destroyed while still bound.
	/// </summary>
	public void UnityAttachCharacter(UnityCharacter uc)
	{
		unityCharacter = uc;
		if (uc != null)
		{
			UnityAttachRoot(uc.transform);
			BindTexAnime();
		}
		else
		{
			UnbindTexAnime();
			UnitInitRoot();
			DeleteTexAnime();
		}
	}

	/// <summary>
	/// Keeps TpaList, so a later UnityAttachCharacter can bind the same entries again;
	/// UnbindTexAnime clears each bind flag, which BindTexAnime checks.
	/// </summary>
	public void UnityDetachCharacter()
	{
		if (unityCharacter != null)
		{
			UnbindTexAnime();
		}
		unityCharacter = null;
		UnitInitRoot();
	}

	public string GetObjectID(int id)
	{
		Debug.Assert(id >= 0 && id < ObjectID.Length);
		return ChangeNodeName(ObjectID[id]);
	}
	
	public void SetObjectID(int id, string name)
	{
		Debug.Assert(id >= 0 && id < ObjectID.Length);
		ObjectID[id] = name;
	}

	public void SetShadowModelEnable(bool flag)
	{
		ShadowModelEnable = flag;
		if (unityCharacter != null)
		{
			unityCharacter.SetShadowObjActive(flag);
		}
	}
	
	public bool GetShadowModelEnable()
	{
		return(ShadowModelEnable);
	}

	public void SetScnType(SCN_TYPE type)
	{
		scn_type = type;
		if (unityCharacter) {
			unityCharacter.SetScnType(type);
		}
	}
	
	public SCN_TYPE GetScnType()
	{
		return(scn_type);
	}
	
	public float GetWidth()
	{
		return(Width);
	}
	
	public float GetHeight()
	{
		return(Height);
	}

	public Vector3 GetVelo()
	{
		return(Velo);
	}
	
	public void SetVelo(Vector3 v)
	{
		Velo = v;
	}

	public void SetCharaAlpha(float a)
	{
		CharaAlpha = a;
	}
	
	public float GetCharaAlpha()
	{
		return(CharaAlpha);
	}

	/// <summary>
	/// Returns null when no table exists or when id lies outside 0 to SubBodyNum-1.
	/// </summary>
	public mgCModelBody GetSubBody(int id)
	{
		if (SubBody == null) {
			return(null);
		}
		if (id < 0 || id >= SubBodyNum) {
			return(null);
		}
		return(SubBody[id]);
	}

	public mgCModelBody GetSubShadowBody(int id)
	{
		if (SubShadowBody == null) {
			return(null);
		}
		if (id < 0 || id >= SubBodyNum) {
			return(null);
		}
		return(SubShadowBody[id]);
	}
	
	/// <summary>
	/// Returns the first slot whose body holds no data, 0 when no table exists, and -1 when every
	/// slot is used; for example, with four slots and slots 0 and 1 filled, the result is 2.
	/// </summary>
	public int GetEmptySubBody()
	{
		if (SubBody == null) {
			return(0);
		}
		for (int i = 0; i < SubBodyNum; i++) {
			if (!SubBody[i].EnableData()) {
				return(i);
			}
		}
		return(-1);
	}

	public int GetEmptySubShadowBody()
	{
		if (SubShadowBody == null) {
			return(0);
		}
		for (int i = 0; i < SubBodyNum; i++) {
			if (!SubShadowBody[i].EnableData()) {
				return(i);
			}
		}
		return(-1);
	}

	/// <summary>
	/// A negative id selects the main body from the base class; otherwise the id indexes the sub
	/// body table, so -1 gives the main body and 2 gives sub body 2.
	/// </summary>
	public mgCModelBody GetMainSubBody(int id)
	{
		if (id < 0) {
			return(GetBody());
		}
		return(GetSubBody(id));
	}

	/// <summary>
	/// Same selection as GetMainSubBody, but a negative id gives the shadow model's main body.
	/// </summary>
	public mgCModelBody GetMainSubShadowBody(int id)
	{
		if (id < 0) {
			return(ShadowModel.GetBody());
		}
		return(GetSubShadowBody(id));
	}
	
	public CHRINFO_INDEXOBJ GetEntryObject(int index)
	{
		if (IndexObject == null) {
			return(null);
		}
		if (index < 0 || index >= IndexObjectNum) {
			return(null);
		}
		return(IndexObject[index]);
	}

	/// <summary>
	/// Delegates to the sceVu0FVECTOR overload and converts the result, so both overloads share one
	/// lookup.
	/// </summary>
	public bool GetEntryObjectPos(int index, out Vector3 p)
	{
		sceVu0FVECTOR pos;
		bool found = GetEntryObjectPos(index, out pos);
		p = pos;
		return found;
	}
	
	public bool GetEntryObjectPos(int index, out sceVu0FVECTOR p)
	{
		// Preloads the character position so callers get a usable point even when false is
		// returned.
		p = GetPosition();
		if (index < 0 || index > (int)(CharaObjectID.MAX)-1) {
			return(false);
		}
			
		mgCFrame frame;
		// The frame is looked up by the node name stored in ObjectID for this slot; an unset name
		// or an unknown frame returns false.
		frame = GetFrame(this.GetObjectID(index));
		if (!frame) {
			return(false);
		}
		Vector3 loc;
		frame.GetWorldPosition0(out loc);
		p = loc;
		// w is set to 1 so the vector acts as a point.
		p.w = 1.0f;
		return(true);
	}

	/// <summary>
	/// Finds the index-th entry (0-based) whose id matches. For ids [5,3,5], with id 5 and index 1,
	/// the counter goes -1 to 0 at i=0, stays 0 at i=1 and reaches 1 at i=2, so the third entry is
	/// returned. If its frame is missing, the entry is still returned with p left at the character
	/// position.
	/// </summary>
	public CHRINFO_INDEXOBJ GetEntryObjectPos(int id, int index, out Vector3 p)
	{
		p = GetPosition();
		
		if (IndexObject == null) {
			return(null);
		}
		
		int match_index = -1;
		for (int i = 0; i < IndexObjectNum; i++) {
			CHRINFO_INDEXOBJ indexobj = IndexObject[i];
			if (indexobj.id == id) {
				match_index++;
			}
			// match_index starts at -1, so before the first match it never equals a non-negative index.
			if (match_index == index) {
				mgCFrame frame;
				frame = GetFrame(indexobj.frm_id);
				if (frame) {
					frame.GetWorldPosition0(out p);
				}
				return(indexobj);
			}
		}
		
		return(null);
	}

	public CHRINFO_INDEXOBJ[] GetEntryObjectPtr()
	{
		int num;
		return GetEntryObjectPtr(out num);
	}

	/// <summary>
	/// Hands out the live array and its count, not a copy, so callers see later changes.
	/// </summary>
	public CHRINFO_INDEXOBJ[] GetEntryObjectPtr(out int num)
	{
		num = IndexObjectNum;
		return(IndexObject);
	}

	/// <summary>
	/// Uses the same match counting as the positional overload; the default index 0 means the first
	/// entry with that id.
	/// </summary>
	public CHRINFO_INDEXOBJ SearchEntryObject(int id, int index = 0)
	{
		if (IndexObject == null) {
			return(null);
		}
		
		int match_index = -1;
		for (int i = 0; i < IndexObjectNum; i++) {
			CHRINFO_INDEXOBJ indexobj = IndexObject[i];
			if (indexobj.id == id) {
				match_index++;
			}
			if (match_index == index) {
				return(indexobj);
			}
		}
		
		return(null);
	}

	public CCharaFrameMatching GetShadowFrameMatching()
	{
		return(ShadowFrameMatching);
	}

	public mgCModel GetShadowModel()
	{
		return(ShadowModel);
	}

	/*
	====================
	モーション
	====================
	*/

	///<summary>
	/// モーションをリセットする。
	/// Resets motion.
	///</summary>
	public override void ResetMotion()
	{
		MotionMngr.ResetMotion();
		if (unityCharacter != null)
		{
			// The Unity-side animation is rewound as well, so both sides restart together.
			unityCharacter.RewindMotion();
		}
	}
	
	///<summary>
	/// モーションの競合率を取得する。
	/// Gets the overlap ratio of motion.
	///</summary>
	public float GetNowMotionRate()
	{
		return(MotionMngr.GetAllMotionRate());
	}
	
	///<summary>
	/// モーションの競合率を設定する。
	/// Sets the overlap ratio of motion.
	///</summary>
	public void SetNowMotionRate(float w)
	{
		MotionMngr.SetAllMotionRate(w);
		// The same value is pushed to the Unity side as its current motion frame.
		unityCharacter.SetNowMotionFrame(w);
	}

	///<summary>
	/// モーションを一段階進む。
	/// Proceeds to a motion.
	///</summary>
	public void StepMotion(float step = 1.0f)
	{
		MotionMngr.StepMotion(step);
		// DriveMotion must follow the step so the new pose is applied and copied to the shadow
		// model in the same call.
		DriveMotion();
	}
	
	///<summary>
	/// モーションを動かす。
	/// Moves a motion.
	///</summary>
	public void DriveMotion()
	{
		base.DriveMotion();
		// Only runs when the shadow model holds data; the base has already posed the main model at
		// this point.
		if(ShadowModel.EnableData()) {
			int[] src_id = this.ShadowFrameMatching.SrcFrame;
			int[] dest_id = this.ShadowFrameMatching.DestFrame;
			int frame_num = this.ShadowFrameMatching.frame_num;
			mgCSet<mgCFrame> srcFrames = GetFrameSet();
			mgCSet<mgCFrame> dstFrames = ShadowModel.GetFrameSet();
			if (srcFrames != null && dstFrames != null) {
				int srcCount = srcFrames.GetSize();
				int dstCount = dstFrames.GetSize();
				// The fast path indexes frame sets directly with GetFast and is taken only when
				// the largest matched ids do not exceed the set sizes; otherwise each frame is
				// looked up through GetFrame.
				if (this.ShadowFrameMatching.max_src_id <= srcCount &&
				    ShadowFrameMatching.max_dest_id <= dstCount) {
					// i walks the pair tables while j counts down from frame_num, so the loop runs
					// exactly frame_num times; for frame_num 3, pairs 0, 1 and 2 are copied, and
					// any pair with a missing frame is skipped.
					for (int i = 0, j = frame_num; j > 0; ++i, --j) {
						mgCFrame srcFrame = srcFrames.GetFast(src_id[i]);
						if (!srcFrame) {
							continue;
						}
						mgCFrame dstFrame = dstFrames.GetFast(dest_id[i]);
						if (!dstFrame) {
							continue;
						}
						srcFrame.CopyMatScaleTo(dstFrame);
					}
				} else {
					for (int i = 0, j = frame_num; j > 0; ++i, --j) {
						mgCFrame srcFrame = GetFrame(src_id[i]);
						if (!srcFrame) {
							continue;
						}
						mgCFrame dstFrame = ShadowModel.GetFrame(dest_id[i]);
						if (!dstFrame) {
							continue;
						}
						srcFrame.CopyMatScaleTo(dstFrame);
					}
				}
			}
		}
	}
	
	///<summary>
	/// 現在のモーションの名前を取得する。
	/// Gets the name of current motion.
	///</summary>
	public string GetNowMotionName()
	{
		CMotionControl.MotionKeyInfo key_info;
		// Without a motion control (nothing built) there is no info and no motion.
		if (!MotionMngr.GetNowMotion(-1, out key_info) || !key_info.motion) {
			return null;
		}
		return key_info.motion.name;
	}

	///<summary>
	/// モーション再生フレームを取得する。
	/// Gets motion play frame.
	///</summary>
	public float GetNowFrameWait()
	{
		return GetNowMotionRate();
	}

	///<summary>
	/// 遷移時のスピードを設定する。
	/// Sets the speed of the transition.
	///</summary>
	public void SetChangeStep(float s)
	{
		// Passes -1 as the parts id, just as the short ExchgStep form does.
		MotionMngr.SetChangeStep(-1, s);
	}

	///<summary>
	/// 再生時の速度を設定する。
	/// Sets the speed when playing.
	///</summary>
	public void SetStep(float s)
	{
		ExchgStep(s, (int)eAction.Action);
	}

	///<summary>
	/// 再生時の速度を設定する。
	/// Sets the speed when playing.
	///</summary>
	public void ExchgStep(float s, int flag = (int)eAction.Action)	// モーションメッシュ更新する
	{
		ExchgStep(-1, s, flag);
	}

	/// <summary>
	/// The motion manager gets the new step first. In Setup mode the Unity animation speed is
	/// forced to 1; otherwise it is the manager's step rate times the integer value of
	/// App.FrameRate60, so a step rate of 0.5 plays at half that value.
	/// </summary>
	public void ExchgStep(int parts_id, float s, int flag)
	{
		MotionMngr.ExchgStep(parts_id, s, flag);
		if (unityCharacter != null)
		{
			if (flag == (int)eAction.Setup)
			{
				unityCharacter.SetMotionSpeed(1.0f);
			}
			else
			{
				float step_rate = MotionMngr.GetStepRate(parts_id);
				unityCharacter.SetMotionSpeed(step_rate * (int)App.FrameRate60);
			}
		}
	}

	///<summary>
	/// 現在のモーション競合率を設定
	///</summary>
	public void SetNowFrameWeight(float w)
	{
		SetNowMotionRate(w);
	}

	///<summary>
	/// ゲーム中でカメラを使用するモーションを動かす・再生する際にモーションマネージャに対して呼ばれます。
	///</summary>
	public void DriveCameraMotion(int camera_id, mgCCamera camera)
	{
		// A null camera does nothing. The camera is first given the character's position, rotation
		// and scale, and then the manager drives the camera motion.
		if (camera) {
			Vector3 pos 	= GetPosition();
			Vector3 rot 	= GetRotation();
			Vector3 scl 	= GetScale();
			camera.SetTransMatrix(pos, rot, scl);
			MotionMngr.DriveCameraMotion(camera_id, camera);
		}
	}
	
	/*
	====================
	モデル
	====================
	*/
	
	///<summary>
	/// ChrModelコンストラクタ
	/// dataIDを管理して新規ChrModelを生成する
	///</summary>
	public CHRINFO_MODEL NewModelInfo(mgCStack stack, int data_id)
	{
		// The size 4 matches the table size allocated in InitChara.
		return NewModelInfo(ModelInfo, 4, stack, data_id);
	}

	///<summary>
	/// shadowModelコンストラクタ
	/// dataIDを管理して新規shadowModelを生成する
	///</summary>
	public CHRINFO_MODEL NewShadowModelInfo(mgCStack stack, int data_id)
	{
		return NewModelInfo(ShadowModelInfo, 4, stack, data_id);
	}

	/// <summary>
	/// Clears every slot with this data_id, not just the first, and resets the sub body that slot
	/// points to; ModelInfo must already exist, which InitChara ensures.
	/// </summary>
	public void DeleteModel(int data_id)
	{
		for (int i = 0; i < 4; i++) {
			CHRINFO_MODEL info = ModelInfo[i];
			if (info.m_DataID == data_id) {
				mgCModelBody body = GetSubBody(info.m_BodyID);
				if (body) {
					body.InitModelBody();
				}
				info.Init();
			}
		}
	}

	/// <summary>
	/// Clears every slot with this data_id in ShadowModelInfo, the same way DeleteModel does for
	/// ModelInfo.
	/// </summary>
	public void DeleteShadowModel(int data_id)
	{
		for (int i = 0; i < 4; i++) {
			CHRINFO_MODEL info = ShadowModelInfo[i];
			if (info.m_DataID == data_id) {
				// This looks in the SubShadowBody table, not the main SubBody.
				mgCModelBody body = GetSubShadowBody(info.m_BodyID);
				if (body) {
					body.InitModelBody();
				}
				info.Init();
			}
		}
	}

	/// <summary>
	/// Claims the first slot whose m_BodyID is negative by writing data_id into it; m_BodyID itself
	/// is left unchanged here, and null is returned when all num slots are taken.
	/// </summary>
	protected CHRINFO_MODEL NewModelInfo
	(
		CHRINFO_MODEL[] list,
		int num,
		mgCStack stack,
		int data_id
	)
	{
		for (int i = 0; i < num; i++) {
			CHRINFO_MODEL info = list[i];
			if (info.m_BodyID < 0) {
				info.m_DataID = data_id;
				return(info);
			}
		}
		return(null);
	}
	
	/// <summary>
	/// Returns the first slot whose data id matches, or null when none does.
	/// </summary>
	protected CHRINFO_MODEL SearchModelInfo
	(
		CHRINFO_MODEL[] top_list,
		int num,
		int data_id
	)
	{
		for (int i = 0; i < num; i++) {
			CHRINFO_MODEL info = top_list[i];
			if (info.m_DataID == data_id) {
				return(info);
			}
		}
		return(null);
	}

	/*
	====================
	テクスチャ画像
	====================
	*/

	///<summary>
	/// テクスチャ画像データを削除する処理。
	///</summary>
	public void DeleteImage(int data_id = 0)
	{
	}

	/*
	====================
	テクスチャアニメ
	====================
	*/

	public void AddTpaList(
		TexPatternAnime tpa,
		int data_id,
		string name,
		AssetAccessor texAnimAsset
	)
	{
		// Replacing an entry with the same data_id keeps data ids unique; the new entry goes to
		// the end of the list, so a replaced animation loses its old position.
		if (GetTexAnime(data_id) != null) {
			DeleteTexAnime(data_id);
		}

		CHRINFO_TPA chrinfo = new CHRINFO_TPA();
		chrinfo.texAnimAsset = texAnimAsset;
		chrinfo.tpa = tpa;
		chrinfo.data_id = data_id;
		chrinfo.name = name;
		TpaList.Add(chrinfo);		// listの末尾に追加
	}
	
	public CHRINFO_TPA SearchTpaList(int data_id)
	{
		foreach(CHRINFO_TPA chrinfo in TpaList) {
			if (chrinfo.data_id == data_id) {
				return chrinfo;
			}
		}
		return null;
	}

	public TexPatternAnime GetTexAnime(int data_id)
	{
		CHRINFO_TPA info = SearchTpaList(data_id);
		if (info != null) {
			return(info.tpa);
		}
		return(null);
	}

	/// <summary>
	/// Searches the entries in list order and returns the first animation that has a group with
	/// this name; group stays 0 on failure or when name is null.
	/// </summary>
	public TexPatternAnime GetTexAnime(string name, out int group)
	{
		group = 0;

		if (name == null) {
			return(null);
		}

		foreach (CHRINFO_TPA info in TpaList) {
			TexPatternAnime tpa = info.tpa;
			if (tpa != null) {
				int g = tpa.SearchGroupName(name);
				if (g >= 0) {
					group = g;
					return(tpa);
				}
			}
		}

		return(null);
	}

	public void TexAnimeOn(string name)
	{
		// An empty list returns early, before the name lookup and the log that reads
		// unityCharacter.filepath.
		if (TpaList.Count <= 0) {
			return;
		}

		int group = 0;
		TexPatternAnime tpa = GetTexAnime(name, out group);
		if (tpa != null) {
			tpa.Enable(group);
			DebugDefs.CharaLog(
				"[face anime]on : " + name
			  + "\nfrom " + unityCharacter.filepath);
		} else {
			DebugDefs.CharaLogWarning(
				"[face anime on ]anim not found : " + name
			  + "\nfrom " + unityCharacter.filepath);
		}
	}

	public void TexAnimeOff(string name)
	{
		if (TpaList.Count <= 0) {
			return;
		}

		// Unlike TexAnimeOn, a missing name is silently ignored here.
		int group = 0;
		TexPatternAnime tpa = GetTexAnime(name, out group);
		if (tpa != null) {
			tpa.Disable(group);
		} else {
		}
	}

	/// <summary>
	/// Resets only the first group found with this name; nothing happens when the name is unknown.
	/// </summary>
	public void TexAnimeReset(string name)
	{
		int group = 0;
		TexPatternAnime tpa = GetTexAnime(name, out group);
		if (tpa != null) {
			tpa.Reset(group);
		}
	}

	/// <summary>
	/// Returns false both when the name is unknown and when the animation group's own check fails.
	/// </summary>
	public bool CheckTexAnime(string name)
	{
		int group = 0;
		TexPatternAnime tpa = GetTexAnime(name, out group);
		if (tpa != null) {
			return tpa.Check(group);
		}
		return false;
	}

	public void TexAnimeAllOff()
	{
		// Disables every group of every animation; one log line is written per list entry.
		foreach (CHRINFO_TPA info in TpaList) {
		TexPatternAnime tpa = info.tpa;
			if (tpa != null) {
				tpa.DisableAll();
			}
			DebugDefs.CharaLog(
				"[face anime]all off : " + unityCharacter.filepath);
		}
	}

	/// <summary>
	/// Only paths containing "chara" or "event" are tried; anything else returns 0. The file name
	/// without its extension and the directory just before it are joined as "dir/file". For a path
	/// ending in "&lt;sep&gt;chara/face01.bin", that gives "chara/face01", which is then loaded by
	/// the two-argument overload.
	/// </summary>
	public int LoadTexAnime
	(
		string pac_name,			// eg) M0000000256
		string img_name,			// img name
		int data_id
	)
	{
		bool f;
		f = pac_name.Contains("chara");
		f = f || pac_name.Contains("event");
		if (!f) {
			return(0);
		}

		int pos, posEnd, len;
		int ret = 0;
		string fnameWrk;
		string dirname;
		bool notFound = false;

		/* チャレンジ1 */
		/* challenge 1 */
		pos = pac_name.LastIndexOf("/") + "/".Length;
		posEnd = pac_name.LastIndexOf(".");
		len = posEnd - pos;
		// A slash at the end, or no dot after the last slash, leaves no file name, so notFound
		// stops the second step.
		if (pos < pac_name.Length && len > 0) {
			fnameWrk = pac_name.Substring(pos, len);
		} else {
			notFound = true;
			fnameWrk = string.Empty;
		}
		if (ret <= 0 && !notFound) {
			// The directory starts just after the last occurrence of the first relative path
			// separator and ends at the last slash; if that gives a non-positive length, nothing
			// is loaded and 0 is returned.
			string seps = PathManager.GetRelativePathSeparator()[0];
			pos = pac_name.LastIndexOf(seps) + seps.Length;
			posEnd = pac_name.LastIndexOf("/");
			len = posEnd - pos;
			if (pos < pac_name.Length && len > 0) {
				dirname = pac_name.Substring(pos, len);
				fnameWrk = dirname + "/" + fnameWrk;
				ret = LoadTexAnime(fnameWrk, data_id);
			}
		}

		return ret;
	}

	/// <summary>
	/// Resolves the development full path first, then checks that the file exists there.
	/// </summary>
	bool IsExistCfgFile(string cfgname)
	{
		string fullPath;
		@file.GetDevFullPath(cfgname, out fullPath);
		if (PathManager.IsExist(fullPath)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs both "&lt;name&gt;.img.texcfg" on disk and "&lt;name&gt;.unity3d" already loaded
	/// through the asset manager. On success the built animation is added to TpaList under id and 1
	/// is returned; every failure logs a warning and returns 0 without changing the list.
	/// </summary>
	public int LoadTexAnime(string name, int id)
	{
		string fullname = name + ".img.texcfg";

		if (!IsExistCfgFile(fullname)) {
			DebugDefs.CharaLogWarning(
				"[face anime]file not found : " + fullname);
			return(0);
		}
		
		int total = 0;
		FileBytePtr buff = new FileBytePtr();
		
		bool loaded = @file.LoadFile2(fullname, ref buff, out total);
		if (loaded) {
			string texAnimAssetName = name + ".unity3d";
			AssetAccessor texAnimAsset =
					App.assetManager.GetAssetAccessor(texAnimAssetName);

			// The asset is only checked, never waited for; an asset still loading counts as a
			// failure.
			if ((texAnimAsset != null) && texAnimAsset.isLoaded) {
				TexPatternAnime tpa =
					 TpaBuilder.Build(buff, total, texAnimAsset);
				if (tpa == null) {
					DebugDefs.CharaLogWarning(
						 "[face anime]tpa data create failed : " 
						 + texAnimAssetName);
					return 0;
				}

				AddTpaList(tpa, id, name, texAnimAsset);
				DebugDefs.CharaLog("[face anime]load : " + texAnimAssetName);
			} else {
				if (texAnimAsset == null) {
					DebugDefs.CharaLogWarning(
						"[face anime]asset not found : " + texAnimAssetName);
				} else {
					DebugDefs.CharaLogWarning(
						"[face anime]asset load unfinished : " 
						+ texAnimAssetName);
				}
				return 0;
			}
		} else {
			DebugDefs.CharaLogWarning(
				"[face anime]file not found : " + fullname);
			return 0;
		}

		return 1;
	}

	/// <summary>
	/// Each entry releases its own animation before the list is emptied and its capacity trimmed.
	/// </summary>
	public void DeleteTexAnime()
	{
		foreach (CHRINFO_TPA info in TpaList) {
			info.DeleteTexAnime();
		}
		TpaList.Clear();	// listの中身をクリア
		TpaList.TrimExcess();	// listの容量を減らす
	}

	public void DeleteTexAnime(int data_id)
	{
		CHRINFO_TPA info = SearchTpaList(data_id);
		if (info != null) {
			info.DeleteTexAnime();

			// listから削除
			TpaList.Remove(info);

			// テクスチャアニメ描画フラグを再構築
			for (int i = 0; i < TpaList.Count; i++) {
				info = TpaList[i];
				if (info != null) {
					info.tpa.need_draw = true;
				}
			}
		}
	}

	/// <summary>
	/// Binds each not-yet-bound entry to the model renderers; entries already bound are skipped, so
	/// repeated calls are harmless.
	/// </summary>
	public void BindTexAnime()
	{
		if (unityCharacter == null || TpaList.Count <= 0) {
			return;
		}

		UnityEngine.Renderer[] renderer = unityCharacter.modelRenderers;
		if (renderer == null) {
			DebugDefs.CharaLogWarning(
				"[face anime]bind failed. renderer is null : "
			  + unityCharacter.filepath);
			return;
		}

		foreach (CHRINFO_TPA info in TpaList) {
			if (!info.bind) {
				info.tpa.Bind(renderer);
				info.bind = true;
				// A count of 3 makes the next three TexAnime calls draw even when need_draw is
				// false, because TexAnime decrements it and draws while it is positive.
				info.count = 3;
			}
		}
	}

	public void UnbindTexAnime()
	{
		foreach (CHRINFO_TPA info in TpaList) {
			if (info.bind) {
				info.tpa.Unbind();
				info.bind = false;
			}
		}
	}

	public void RebuildTexAnime(int data_id)
	{
	}

	/// <summary>
	/// Reordering changes which animation wins a name search in GetTexAnime and the order in which
	/// TexAnime draws.
	/// </summary>
	public void MoveImageList(int data_id, int move_type = 0)
	{
		CHRINFO_TPA info = SearchTpaList(data_id);
		if (info != null) {
			// listから削除・挿入
			TpaList.Remove(info);

			if (move_type == MOVE_BOTTOM) {
				TpaList.Add(info);
			} else if (move_type == MOVE_TOP) {
				TpaList.Insert(0, info);
			}
		}
	}

	///<summary>
	/// テクスチャアニメの利用有効／無効を設定する。
	/// DisableAllModelTexAnim関数の後に呼び出したら、
	/// 描画でモデルが表示されなくなってしまうのに注意する。
	///</summary>
	public void SetTexAnimeFlag(bool f)
	{
		// Every entry is marked for redraw so that switching between Draw and DrawDefaultTexture
		// shows on the next TexAnime call.
		TexAnimeEnable = f;
		// テクスチャアニメ描画フラグを再構築
		for (int i = 0; i < TpaList.Count; i++) {
			CHRINFO_TPA info = TpaList[i];
			if (info != null) {
				info.tpa.need_draw = true;
			}
		}
	}

	public bool GetTexAnimeFlag()
	{
		return TexAnimeEnable;
	}

	/// <summary>
	/// Advances every entry by the same step.
	/// </summary>
	public void StepTexAnime(float step = 1.0f)
	{
		foreach (CHRINFO_TPA info in TpaList) {
			TexPatternAnime tpa = info.tpa;
			tpa.Step(step);
		}
	}
		
	///<summary>
	/// テクスチャアニメの描画を行う。
	/// TexAnimeList中の全アニメーションの描画を行う。
	///</summary>
	public void TexAnime()
	{
		// The first pass does not stop early, so every entry's count is decremented on each call.
		// If any entry has a pending count or need_draw, all entries are drawn, with their
		// animated textures when TexAnimeEnable is set and with their default textures when it is
		// not.
		bool bDraw = false;

		foreach (CHRINFO_TPA info in TpaList) {
			TexPatternAnime tpa = info.tpa;
			
			if (info.count > 0) {
				info.count--;
				bDraw = true;
			}
			if (tpa.need_draw) {
				bDraw = true;
			}
		}

		if (bDraw) {
			if (TexAnimeEnable) {
				foreach (CHRINFO_TPA info in TpaList) {
					TexPatternAnime tpa = info.tpa;
					tpa.Draw();
				}
			} else {
				foreach (CHRINFO_TPA info in TpaList) {
					TexPatternAnime tpa = info.tpa;
					tpa.DrawDefaultTexture();
				}
			}
		}
	}

	///<summary>
	/// [PORTING]
	/// このキャラクタに対するアルファ値をマスクに適用する
	///</summary>
	public void SetBlurMaskAlpha(float alpha = 1.0f)
	{
		m_BlurMaskAlpha = alpha;
	}

	/// <summary>
	/// Motion is stepped before texture animation, both with the same step.
	/// </summary>
	public virtual void Step(float step = 1.0f)
	{
		StepMotion(step);
		StepTexAnime(step);
	}

	/*
	====================
	キャラクタ
	====================
	*/
	
	///<summary>
	/// キャラクタを描画する。
	/// 描画までの準備調整はPreDraw関数で行われる。
	///</summary>
	public override int DrawDirect()
	{
		// Nothing is drawn when PreDraw fails, and the method returns 0 on every path.
		if (!PreDraw()) {
			return 0;
		}
		
		// Effective alpha is CharaAlpha, times the fade alpha while fading; for example 0.8 × 0.5
		// gives 0.4. The model alpha is set only when this value changes, and at 0 or below
		// neither the character nor its texture animation is drawn.
		float alpha = CharaAlpha;
		if (GetFadeFlag()) {
			alpha *= GetFadeAlpha();
		}
		if (alpha != GetModelAlpha()) {
			SetModelAlpha(alpha);
		}
		if (alpha <= 0.0f) {
			return 0;
		}
		if (unityCharacter) {
			unityCharacter.Draw(this);
			TexAnime();
		}
		return 0;
	}
	
	///<summary>
	/// キャラクタの影を描画する。
	///</summary>
	public int DrawShadow()
	{
		return 0;
	}
	
	///<summary>
	/// コンバートされたキャラクタ（モデル・モーション・テクスチャ）ファイルを読み込む。
	///</summary>
	public void LoadChrFile(LoadChrInfo info)
	{
		// After the scan fills this character, it reattaches whatever unityCharacter now holds; if
		// that is null, the null branch of UnityAttachCharacter deletes all texture animations.
		character.ScanInfoFile(this, info);

		UnityAttachCharacter(unityCharacter);
	}

	///<summary>
	/// スキンデータだけを読み込む。
	///</summary>
	public void LoadSkinFile(LoadChrInfo info)
	{
		character.ScanInfoSkinFile(this, info);
		UnityAttachCharacter(unityCharacter);
	}

	/// <summary>
	/// Returns 0 when info has no model stack, and 1 otherwise. The Unity model is loaded before
	/// CreateModel reads unityCharacter.modelObject, and the sub body tables are sized to
	/// SUB_BODY_MAX after that.
	/// </summary>
	public int ConstructChrModel(LoadChrInfo info, string fname)
	{
		mgCStack stack = info.model_stack;
		if (!stack) {
			return 0;
		}
		
		info.unity.SetModel(fname);
		mgCDrawManager draw = mglib.mgGetDrawManager();
		UnityMain.instance.CharaModelLoadModel(this, info);
		GameObject go = unityCharacter.modelObject;
		this.CreateModel(go, draw, stack);
		CreateSubBodyTable(SUB_BODY_MAX, stack);
		
		return 1;
	}
	
	/// <summary>
	/// Returns null when there is no motion stack or when creating the motion data fails; the
	/// motion id is recorded on info only on success, but a DELETE_KEY number is used up whenever
	/// creation is attempted.
	/// </summary>
	public CMotionData ConstructChrMotion
	(
		LoadChrInfo info,
		int nowMotionID,
		string mot_name,
		int parts_id = 0
	)
	{
		mgCStack stack = info.motion_stack;
		if (!stack) {
			return null;
		}
		info.unity.AddMotion(mot_name);
		
		UnityMain.instance.CharaMotionLoadModel(this, info, nowMotionID);
		CMotionManager manager = GetMotionManager();
		CMotionData mdata = manager.CreateMotionData
		(
			parts_id,
			nowMotionID,
			stack,
			new DELETE_KEY(sDeleteKeyCounter++)
		);
		if (!mdata) {
			return null;
		}
		info.AddMotDataID(nowMotionID);

		return mdata;
	}
	
	///<summary>
	/// メインモデル型以外のモデル型を作成する。
	///</summary>
	public void CreateSubBodyTable(int num, mgCStack stack)
	{
		// 関数を読んでもindexobjectは作成しない --- from LDCCharaData.cpp(s)
		if (num == 0) {
			return;
		}
		
		SubBody = mg_memory.NEW_TABLE<mgCModelBody>(null, num);
		SubShadowBody = mg_memory.NEW_TABLE<mgCModelBody>(null, num);
		if (SubBody != null && SubShadowBody != null) {
			SubBodyNum = num;
			for (int i = 0; i < num; i++) {
				SubBody[i].InitModelBody();
				SubShadowBody[i].InitModelBody();
			}
		} else {
			SubShadowBody = SubBody = null;
			SubBodyNum = 0;
		}
	}
	
	///<summary>
	/// I/Oにあるインデックスオブジェクトを作成する。
	///</summary>
	public void CreateEntryObject(int obj_num, mgCStack stack)
	{
		if (obj_num > 0) {
			this.IndexObjectNum = obj_num;
			IndexObject = mg_memory.NEW_TABLE<CHRINFO_INDEXOBJ>(null, obj_num);
			if (IndexObject == null) {
				this.IndexObjectNum = 0;
			} else {
				for (int i = 0; i < IndexObjectNum; i++) {
					IndexObject[i].frm_id = null;
				}
			}
		} else {
			this.IndexObjectNum = 0;
			this.IndexObject = null;
		}
	}
	
	/// <summary>
	/// Copies this character into chara. With a stack, the sub bodies are deep-copied into new
	/// tables; without one, chara shares this character's arrays. ShadowFrameMatching and the
	/// texture-animation assets are shared either way, while each animation is copied through
	/// TpaBuilder.Copy.
	/// </summary>
	public void Copy(CCharacter chara, mgCStack stack = null)
	{
		base.Copy(chara, stack);
		CopyIndexObj(chara, stack);
		if (stack) {
			if (SubBodyNum > 0 && SubBody != null && SubShadowBody != null) {
				chara.SubBody =
					mg_memory.NEW_TABLE<mgCModelBody>(null, this.SubBodyNum);
				chara.SubShadowBody =
					mg_memory.NEW_TABLE<mgCModelBody>(null, this.SubBodyNum);
				if (chara.SubBody != null) {
					for (int i = 0; i < SubBodyNum; i++) {
						SubBody[i].Copy(chara.SubBody[i], stack);
						SubShadowBody[i].Copy(chara.SubShadowBody[i], stack);
					}
					// The count is set only after the copy loop has filled the new tables.
					chara.SubBodyNum = this.SubBodyNum;
				}
			} else {
				chara.SubBodyNum = 0;
				chara.SubBody = null;
				chara.SubShadowBody = null;
			}
		} else {
			chara.SubBodyNum = SubBodyNum;
			chara.SubBody = SubBody;
			chara.SubShadowBody = SubShadowBody;
		}
		chara.ShadowModelEnable = ShadowModelEnable;
		this.ShadowModel.Copy(chara.ShadowModel, stack);
		chara.ShadowFrameMatching = ShadowFrameMatching;
		for (int i = 0; i < (int)(CharaObjectID.MAX); i++) {
			chara.ObjectID[i] = this.ObjectID[i];
		}
		chara.Velo = Velo;
		chara.ChrScale = ChrScale;
		chara.Name = Name + "_copy";
		chara.CharaAlpha = CharaAlpha;
		chara.Width 	= Width;
		chara.Height 	= Height;
		chara.scn_type = scn_type;
		
		// TexAnime
		chara.DeleteTexAnime();
		if (TpaList != null) {
			foreach (CHRINFO_TPA info in TpaList) {
				TexPatternAnime newTexAnim = TpaBuilder.Copy(info.tpa);
				chara.AddTpaList(
					newTexAnim,
					info.data_id,
					info.name,
					info.texAnimAsset
				);
			}
		}
		chara.TexAnimeEnable = TexAnimeEnable;
		chara.m_BlurMaskAlpha		= m_BlurMaskAlpha;

		// unity化
		chara.UnityDetachCharacter();
		if (unityCharacter)
		{
			UnityCharacter uc = UnityMain.instance.CharaClone(chara, this);
			chara.UnityAttachCharacter(uc);
		}
	}
	
	/// <summary>
	/// Without a stack, chara shares this IndexObject array. With a stack, chara gets a new table
	/// of the same size, or the method stops if that allocation fails.
	/// </summary>
	protected void CopyIndexObj(CCharacter chara, mgCStack stack = null)
	{
		if (IndexObjectNum == 0)
		{
			chara.IndexObjectNum = 0;
			chara.IndexObject = null;
		}

		if (!stack)
		{
			chara.IndexObjectNum = IndexObjectNum;
			chara.IndexObject = IndexObject;
			return;
		}
		
		chara.CreateEntryObject(IndexObjectNum, stack);
		if (IndexObjectNum != chara.IndexObjectNum) {
			return;
		}
		
		for (int i = 0; i < IndexObjectNum; i++) {
			CHRINFO_INDEXOBJ src = GetEntryObject(i);
			CHRINFO_INDEXOBJ dst = chara.GetEntryObject(i);
			if (dst && src) {
				// The source entry object itself is placed into the new table, so both characters
				// refer to the same entry objects.
				chara.IndexObject[i] = src;
			}
		}
	}
	
	///<summary>
	/// すべてのキャラクタを管理リストから削除する関数
	///</summary>
	public virtual void InitChara(bool init)
	{
		if (unityCharacter) {
			UnityDeleteReference();
			// !init || false evaluates to !init.
			unityCharacter.Remove(!init || false);
			unityCharacter = null;
		}
		if (!init) {
			DeleteTexAnime();
		}
		if (ModelInfo == null) {
			ShadowModel = new mgCModel();
			ShadowFrameMatching = new CCharaFrameMatching();
			ModelInfo = mg_memory.NEW_TABLE<CHRINFO_MODEL>(null, 4);
			ShadowModelInfo = mg_memory.NEW_TABLE<CHRINFO_MODEL>(null, 4);
		}
		InitMotionObject();
		Velo = Vector3.zero;
		ChrScale = Vector3.one;
		Name = string.Empty;
		CharaAlpha = 1.0f;
		Width = Height = 0.0f;
		TexAnimeEnable = true;
		for (int i = 0; i < 4; i++) {
			if (ModelInfo != null) {
				ModelInfo[i].Init();
			}
			if (ShadowModelInfo != null) {
				ShadowModelInfo[i].Init();
			}
		}
		IndexObject = null;
		IndexObjectNum = 0;
		for (int i = 0; i < (int)(CharaObjectID.MAX); i++) {
			ObjectID[i] = null;
		}
		SubBodyNum = 0;
		SubBody = null;
		SubShadowBody = null;
		if (ShadowModel != null) {
			ShadowModel.InitModel();
			ShadowModelEnable = false;
			ShadowBBoxFlag = false;
		}
		if (ShadowFrameMatching != null) {
			ShadowFrameMatching.Initialize();
		}
		m_BlurMaskAlpha	= 1.0f;
		UnitInitRoot();
	}

	///<summary>
	/// dataIDで指定したデータを各Model,Motion,Imageから削除する関数
	/// このときModelは参照されているか否かチェックしている
	///</summary>
	public virtual void DeleteData(int data_id)
	{
		this.DeleteModel(data_id);
		this.DeleteShadowModel(data_id);
		this.DeleteImage(data_id);
		if (unityCharacter) {
			MotionMngr.DeleteUnityAnimationClip(data_id, unityCharacter);
			unityCharacter.DeleteExtMotionData(data_id);
		}
		MotionMngr.DeleteMotionDataID(data_id);
		this.DeleteTexAnime(data_id);
	}
	
	///<summary>
	/// すべてのキャラクタを管理リストから削除する関数
	///</summary>
	public virtual void DeleteChara()
	{
		this.InitChara(false);	// DeleteCharaから呼ばれる場合は初期化したくないのでfalse
	}
}

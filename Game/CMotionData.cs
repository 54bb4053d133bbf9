/*
 * Holds motion-key tables and the static entry points that drive model and camera motion.
 * CMotionData keeps MOTION_KEY entries, each with a name, start key, end key and step. It converts
 * between motion ids, names, absolute keys, local keys and 0 to 1 rates. Each id lookup passes
 * through CheckMotionID, so a bad id yields null, 0 or the input unchanged. The Drive methods ask
 * CMotionData for clip info at a time and size a MotionDataTable to the model's frame count. They
 * then hand its data to SetMotionData.
 */
using System;
using System.Collections.Generic;

public class AMIX_CLIP_INFO2 {

}

public static class motion {

	public const int MAX_MOTION_FRAME    = (256);
	public const int MAX_MOTION_MATERIAL = (256);
	public const int MAX_CLIP_NUM        = (16);
	/* パーツ登録番号 ：トピックス専用 */
	public const int MOTION_PARTS_TOP    = (-1);
	/* その場動きのクリップ区間の設定方法 */
	public const int MTN_STEP_DEF        = (0);
	public const int MTN_STEP_EXCHG      = (1);
	public const int MTN_STEP_EXCHG_RATE = (2);
	public const int MTN_STEP_DEF_RATE   = (3);

	// 通常の動きをモデルに適応します
	public static bool DriveMotion(mgCModel model, CMotionData mdata, float time) {
		if(model == null || mdata == null)
			return false;
		mgCSet<mgCFrame> frame_set = model.GetFrameSet();
		if(frame_set == null)
			return false;
		int frame_num     = frame_set.GetSize();
		int material_num  = 0;
		List<AMIX_CLIP_INFO2> info = new List<AMIX_CLIP_INFO2>();

		int info_num = mdata.GetMotionData(time, info);
		if(info_num == 0) {
			return true;;
		}
		// モデルのフレームの個数だけ、フレームデータを取得できるように領域を作成する
		// 同じように、マテリアル数分の領域を作成する
		MotionDataTable mdt = new MotionDataTable(frame_num, material_num);

		int use_info_num = 0;
		int max_info_num = info.Count;
		int ic2;
		for(ic2 = 0; ic2 < max_info_num; ic2++) {
			AMIX_CLIP_INFO2 p_info = info[ic2];
			use_info_num++;
		}
		if(use_info_num > 0) { // マーカーテーブルの設定するべきデータがあるとき
			SetMotionData(mdt.GetData(), model);
		}
		return true;;
	}

	// 2つのモーションをミックスし、モデルに適応します
	public static bool DriveMotion(mgCModel model, CMotionData mdata1,
		float time1, CMotionData mdata2, float time2,
		float alpha) {
		List<AMIX_CLIP_INFO2>[] info = new List<AMIX_CLIP_INFO2>[2] {
			new List<AMIX_CLIP_INFO2>(),
			new List<AMIX_CLIP_INFO2>()
		};
		int ibf;
		int frame_num    = 0;
		int material_num = 0;

		if(model == null || mdata1 == null || mdata2 == null)
			return false;

		// With neither motion carrying mixer data, the model is left untouched and the call
		// succeeds.
		if(!mdata1.EnableMixerData() && !mdata2.EnableMixerData())
			return true;

		mgCSet<mgCFrame>  frame_set = model.GetFrameSet();
		if(frame_set == null)
			return false;
		frame_num     = frame_set.GetSize();
		material_num  = 0;

		MotionDataTable mdt = new MotionDataTable(frame_num, material_num);

		// Mixerデータの影響度をあらかじめ求めておく
		float[] alpha2 = new float[2] {1-alpha, alpha};

		CMotionData[] mdata = new CMotionData[2] {
			mdata1, mdata2
		};

		float[] time = new float[2] {
			time1,  time2
		};

		for(ibf = 0; ibf < 2; ibf++) {
			List<AMIX_CLIP_INFO2> pinfo = info[ibf];
			int num = mdata[ibf].GetMotionData(time[ibf], pinfo);
			if(num != 0) {
				int info_num = pinfo.Count;
				for(int ic2 = 0; ic2 < info_num; ic2++) {
					AMIX_CLIP_INFO2 p_info = pinfo[ic2];
				}
			}
		}
		SetMotionData(mdt.GetData(), model);
		return true;;
	}

	// カメラモーションをカメラオブジェクトに適応します
	public static bool DriveCameraMotion(
		int camera_id, mgCCamera camera,
		CMotionData mdata, float time) {

		if(camera==null || mdata==null)
			return false;

		List<AMIX_CLIP_INFO2> info = new List<AMIX_CLIP_INFO2>();
		int info_num = mdata.GetMotionData(time, info);
		if(info_num != 0) {
			int info_num2 = info.Count;
			for(int ic2 = 0; ic2 < info_num2; ic2++) {
				AMIX_CLIP_INFO2 p_info = info[ic2];
			}
		}
		return true;
	}

	public static void SetMotionData(mgGET_MOTION_DATA data, mgCModel model) {
		if(data == null || model == null)
			return;
		mgCSet<mgCFrame>  fs  = model.GetFrameSet();
		// Uses the set's own bool conversion to reject an unusable frame set.
		if(!fs)
			return;
		int fs_size = fs.GetSize();
		for(int i=0; i<fs_size; i++) {
			mgCFrame pf = fs.GetFast(i);
		}
	}
}; // struct motion

// cppのポインタをごまかすためのクラス
public class MotionDataTable {
	private mgGET_MOTION_DATA mdata_;
	/// <summary>
	/// fnum and mnum size the arrays, and zero gives an empty array.
	/// </summary>
	public MotionDataTable(int fnum, int mnum) {
		mgMOTION_FRAME_DATA[] fdata = new mgMOTION_FRAME_DATA[fnum];
		mgMOTION_MATERIAL_DATA[] mdata = new mgMOTION_MATERIAL_DATA[mnum];
		mdata_ = new mgGET_MOTION_DATA();
		mdata_.SetData(fdata,fnum,mdata,mnum);
	}
	public mgGET_MOTION_DATA GetData() {
		return mdata_;
	}
	// 以下保存用
	private MotionDataTable(){}
}; // class

public class MOTION_KEY : CppClass {
	public const int NAME_LEN = 36;
	public String name;
	public float start_key;
	public float end_key;
	public float step;
}

//! @brief モーション情報クラス.
public class CMotionData : CppClass {
	protected int MotionKeyNum;
	protected MOTION_KEY[] MotionKey;
	protected mgCMotionData MotionData = new mgCMotionData();
	public CMotionData() {
		InitMotionData();
	}

	//! @brief 情報を複製する.
	//! @param src 複製元のCMotionData.
	public void CopyFrom(CMotionData src) {
		MotionData    = src.MotionData;
		MotionKeyNum  = src.MotionKeyNum;
		MotionKey     = src.MotionKey;
	}

	//!	@brief ミクサー情報をもっているか.
	//! @returns ミクサー情報をもっていればtrue.
	public bool EnableMixerData() {
		return false;
	}

	//! @brief ミックスさせるトラック数を取得する.
	//! @returns トラック数.
	public int GetMixerTrackNum() {
		return 0;
	}
	public mgCMotionData GetMotionData()  { return MotionData; }
	public mgCMotionData pGetMotionData()  { return MotionData; }

	//! @brief あるamfileのtime[s]における, イベント情報を取得する.
	//! @param time イベント取得時の時間.
	//! @param info イベント情報取得先.
	//! @returns 取得したイベント数.
	public int GetMotionData(float time, List<AMIX_CLIP_INFO2> info) {
		return 0;
	}





	//------------------------------------------プロトタイプ宣言
	public bool CheckMotionID(int mid) {
		// Valid ids run 0 to MotionKeyNum-1; SetMotionKey's num must not exceed the array length.
		if(MotionKey == null) return false;
		if(mid < 0 || mid >= MotionKeyNum) return false;
		return true;
	}
	public MOTION_KEY GetMotionKey(int mid) {
		if(!CheckMotionID(mid)) return null;
		return MotionKey[mid];
	}
	public MOTION_KEY GetMotionKey(String name) {
		return GetMotionKey(GetMotionKeyIdx(name));
	}
	public MOTION_KEY[] GetMotionKeyTable(out int num) {
		num = MotionKeyNum;
		return MotionKey;
	}
	/// <summary>
	/// A null name gives -1 and no table gives 0, which CheckMotionID then rejects. An unknown name
	/// gives -1; with duplicate names the first match wins.
	/// </summary>
	public int GetMotionKeyIdx(String name) {
		if(name == null) return -1;
		if(MotionKey == null) return 0;
		for(int i=0; i<MotionKeyNum; i++) {
			if(name.Equals(MotionKey[i].name)) {
				return i;
			}
		}
		return -1;
	}
	/* その場移動なしのステップ計算 */
	public float GetStep(int mid) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.step;
	}
	/* その場移動なしのresource config 計算　*/
	public float GetStepRate(int mid) {
		// Step divided by key range: step 10 over keys 0 to 40 gives 0.25. Equal start and end
		// keys divide by zero.
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.step/(mk.end_key-mk.start_key);
	}
	/* その場移動なしのresource config 計算　*/
	public float GetStepRate(int mid, float step) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return step/(mk.end_key-mk.start_key);
	}
	/* その場移動なしのresource config から step 計算　*/
	public float GetKeyStep(int mid, float step_rate) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return step_rate * (mk.end_key-mk.start_key);
	}
	/* キーの始点を取得 */
	public float GetStart(int mid) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.start_key;
	}
	/* キーの終点を取得 */
	public float GetEnd(int mid) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.end_key;
	}
	/* キーの幅を取得 */
	public float GetKeyRange(int mid) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.end_key-mk.start_key;
	}
	/* キーの時間位相ののキーの位置を求める */
	public float GetKeyFrame(int mid, float rate) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return mk.start_key + rate*(mk.end_key-mk.start_key);
	}
	/* ローカル時間位相ののキーの位置を求める */
	public float GetLocalKeyFrame(int mid, float rate) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return                rate*(mk.end_key-mk.start_key);
	}
	/* キーの０〜１の時間位相ののキーの位置を求める */
	public float GetKeyNormalFrame(int mid, float key) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return (key-mk.start_key)/(mk.end_key-mk.start_key);
	}
	/* ローカルキーの０〜１の時間位相ののキーの位置を求める */
	public float GetLocalKeyNormalFrame(int mid, float key) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return 0;
		return         key/(mk.end_key-mk.start_key);
	}
	/* ローカルキーからキーへの変換 */
	public float LocalKeyToKey(int mid, float lkey) {
		MOTION_KEY mk = GetMotionKey(mid);
		if(mk == null) return lkey;
		return lkey+mk.start_key;
	}
	public int CreateMixer(BytePtr pack_file, String mix_fname, mgCStack stack,  bool copy_mot = true) {
		return 0;
	}
	/// <summary>
	/// Stores the array reference itself, so later edits to mkey affect this table.
	/// </summary>
	public void SetMotionKey(MOTION_KEY[] mkey, int num) {
		MotionKey    = mkey;
		MotionKeyNum = num;
	}
	public void InitMotionData() {
		MotionKeyNum    = 0;
		MotionKey       = null;
	}
	public String GetMotionName(int motion_id) {
		MOTION_KEY mk = GetMotionKey(motion_id);
		if(mk != null) return mk.name;
		return null;
	}
};

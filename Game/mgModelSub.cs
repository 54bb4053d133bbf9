/*
 * Data records for motion playback: per-frame channel flags, weights and values, material alpha
 * and diffuse channels, camera channels, and mgGET_MOTION_DATA, which bundles frame and material
 * arrays with their counts. mgCMotionData wraps motion data with copy helpers.
 */
using UnityEngine;
public class mgMOTION_FRAME_DATA : CppClass
{
	//クオータニオン、回転、ポジション、スケール、可視属性
	//flag,wgt//
    public int quat_flag_;            // 回転クオータニオンチャンネル の有効フラグ
    public float quat_wgt_;             // 回転クオータニオンチャンネル の重みづけ
    public int rot_flag_;            // 回転チャンネル の有効フラグ
    public float rot_wgt_;             // 回転チャンネル の重みづけ
    public int pos_flag_;            // 平行移動チャンネル の有効フラグ
    public float pos_wgt_;             // 平行移動チャンネル の重みづけ
    public int scale_flag_;          // スケールチャンネル の有効フラグ
    public float scale_wgt_;           // スケールチャンネル の重みづけ
    public int visible_flag_;        // 可視属性の有効フラグ
    public float visible_wgt_;         // 可視属性の重みづけ

    public mgMOTION_FRAME_DATA()
    {
    }

    public void ResetFlag()
    {
    }

    public int visible;             // 可視属性の値（描画属性）
    public sceVu0FVECTOR pos;          // 平行移動チャンネル の値
    public sceVu0FVECTOR rot;          // 回転チャンネル の値
    public sceVu0FVECTOR scale;        // スケールチャンネル の値
	
}

public class mgMOTION_MATERIAL_DATA : CppClass
{
	public int alpha_flag_;
	public float alpha_wgt_;
	public int diff_flag_;
	public float diff_wgt_;
	
    public sceVu0FVECTOR alpha;        	// alphaチャンネル の値
    public sceVu0FVECTOR diffuse;      	// diffuseチャンネル の値
	
	public mgMOTION_MATERIAL_DATA()
	{
	}
	
	public void	ResetFlag()
	{
		// Only the flags are cleared; weights and values keep their last contents.
		alpha_flag_ = diff_flag_ = 0;
	}
}


/////

public class mgMOTION_CAMERA_DATA : CppClass
{
	//camera用に使われるポジション
  	public int pose_flag;
  	public int ref_flag;
  	public int pos_flag;
  	public int fov_flag;
  	public int roll_flag;
  	
	//カメラ
    public float fov;   // カメラの画角（垂直）
    public float roll;  // カメラのロール
    public sceVu0FVECTOR pose_quat;
    public sceVu0FVECTOR pos;  // カメラ座標
    public sceVu0FVECTOR _ref;  // カメラの注視点

	public mgMOTION_CAMERA_DATA()
	{
	}
    public void ResetFlag()
    {
  	  // All five flags are cleared; fov, roll and the vectors are left as they are.
  	  pose_flag = pos_flag = fov_flag = roll_flag = ref_flag = 0;
    }
}

//======================================================//
//剛体モーションでボーンの行列データを補完したデータを受け渡す
//======================================================//
public class mgGET_MOTION_DATA : CppClass
{
    public int fNum;  //フレームデータの数
    public mgMOTION_FRAME_DATA[] fData;//フレームデータ

    public int mNum;  //マテリアルデータの数
    public mgMOTION_MATERIAL_DATA[] mData;//マテリアルデータ	

    public mgGET_MOTION_DATA()
    {
        fNum = mNum = 0;
    }
	
	/// <summary>
	/// The arrays are kept by reference and the counts are stored as given, without checking them
	/// against the array lengths.
	/// </summary>
	public void SetData(mgMOTION_FRAME_DATA[] f, int fn, mgMOTION_MATERIAL_DATA[] m, int mn)
	{
		fNum = fn;
		fData = f;
		mNum = mn;
		mData = m;
	}

};

//======================================================//
//モーションデータ
//======================================================//
public class mgCMotionData : CppClass
{
	public mgCMotionData()
	{
	}

	public mgCMotionData Clone()
	{
		// A shallow copy: reference fields are shared with the original.
		return (mgCMotionData)this.MemberwiseClone();
	}

	public int AssignData(object mot)
	{
		return 0;
	}

	public int CreateMotion(BytePtr mot2, mgCStack stack, int malloc_data_size = 0)
	{
		return 0;
	}

	public void Copy(out mgCMotionData mot)
	{
		// mot receives this same instance, not a copy; Clone gives a separate object.
		mot = this;
	}

	public int RebuildMot(mgCStack stack)
	{
		return 0;
	}
}

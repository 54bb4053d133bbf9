/*
 * Tracks per-object visibility and alpha fading, and layers it onto models, motion-driven models
 * and transform frames. CObjectDrawFlag holds a bitmask of reasons to hide, an optional near/far
 * camera-distance clip and a fade counter. Each DrawStep first turns the clip result into a hide
 * bit and then steps the fade toward whatever DrawCheck now reports, so the distance decides the
 * fade direction in the same call. CModelObject and CObjectFrame each own one flag object and
 * forward to it. CObjectFrameBase keeps either separate scale, rotation and position or a direct
 * matrix, mirrors changes onto an optional Unity Transform, and chains reference frames to build
 * world matrices. The last two classes read fixed-width pack headers from a byte cursor.
 */
using UnityEngine;
using System;

public class CObjectDrawFlag : CppClass
{
	public const int DCLIP_CENTER = 0;
	public const int DCLIP_BOX = 1;

	/// <summary>
	/// Bitmask of reasons to hide the object; any set bit hides it. Each reason is set and cleared
	/// on its own bit, so two callers hiding for different reasons do not undo each other.
	/// </summary>
	private uint DrawOff;

	public bool DistClipFlag;
	public int DistClipType;
	public float FarClipDist;
	public float NearClipDist;

	/// <summary>
	/// While a fade runs, AlphaFadeCnt moves between 0 and 1; a negative count means the fade is
	/// not seeded yet, and FadeStep then picks its starting end.
	/// </summary>
	public bool AlphaFadeFlag;
	public float AlphaFadeCnt;
	public float AlphaFadeStepOn;
	public float AlphaFadeStepOff;

	//コンストラクタ
	public CObjectDrawFlag()
	{
	}

	//描画フラグのチェック
	public bool DrawCheck()
	{
		if (DrawOff != 0)
			return false;
		return true;
	}

	//すべての描画フラグをチェック
	public bool AllFlagCheck(float dist)
	{
		// During a fade the hide bits and distance clip are ignored: the object keeps drawing
		// until the counter reaches 0, so a fade-out stays visible while it dims.
		if (AlphaFadeFlag)
		{
			if (AlphaFadeCnt != 0) return true;
			return false;
		}
		if (!DrawCheck()) return false;
		if (!CheckDistClip(dist)) return false;
		return true;
	}

	//すべての描画フラグをチェック
	public bool AllFlagCheck()
	{
		if (AlphaFadeFlag)
		{
			if (AlphaFadeCnt != 0) return true;
			return false;
		}
		if (!DrawCheck()) return false;
		return true;
	}

	//描画フラグをセット
	public void SetDrawOffFlag(uint flag)
	{
		DrawOff |= flag;
	}

	//描画フラグをリセット
	public void ResetDrawOffFlag(uint flag)
	{
		DrawOff &= ~flag;
	}

	//描画フラグを取得
	public uint GetDrawOffFlag()
	{
		return DrawOff;
	}

	//一定距離以上離れていたら描画しない
	public bool DistClip(float dist)
	{
		// Stores the result as the OFF_DISTCLIP hide bit so DrawCheck, and through it FadeStep's
		// direction, sees it; other hide bits are left as they are.
		bool in_range = CheckDistClip(dist);

		if (!in_range)
			SetDrawOffFlag((uint)mgCObjDraw.E_OBJDRAW_OFF.OFF_DISTCLIP);
		else
			ResetDrawOffFlag((uint)mgCObjDraw.E_OBJDRAW_OFF.OFF_DISTCLIP);
 
		return in_range;
	}

	//一定距離以上離れていたら描画しない
	public bool CheckDistClip(float dist)
	{
		// With clipping off every distance passes, which is why GetClipDist can return 0 without
		// measuring anything.
		if(!DistClipFlag)
		{
			return true;
		}

		// A bound that is zero or negative is switched off. With Far 100 and Near -1, distance 150
		// fails and 5 passes; with Near 10 as well, distance 5 fails.
		if (FarClipDist > 0 && dist > FarClipDist) return false;
		if (NearClipDist > 0 && dist < NearClipDist) return false;

		return true;
	}

	//Fade係数のセット
	public void SetFadeSpeed(FADE_SP_TYPE t)
	{
		xobject.GetFadeSpeedRate(t, out AlphaFadeStepOn, out AlphaFadeStepOff);
	}

	//フェードの値 (-1.0f 〜 1.0f)
	public float GetFadeAlpha()
	{
		// Outside a running fade, or before it is seeded, this reports full opacity 1, even when a
		// finished fade-out left the counter at 0.
		if (AlphaFadeFlag && AlphaFadeCnt >= 0) return AlphaFadeCnt;
		return 1.0f;
	}

	//フェードの値 (-1.0f 〜 1.0f)
	public float GetFadeAlpha_pm()
	{
		if (AlphaFadeFlag && AlphaFadeCnt >= 0) return AlphaFadeCnt;
		// Unlike GetFadeAlpha, a counter at or below 0 here yields 0, so an object that finished
		// fading out reports 0, as does a running but unseeded fade at -1.
		if (AlphaFadeCnt <= 0) return 0.0f;
		return 1.0f;
	}

	//フェードの値をリセット
	public void ResetAlphaFade(bool flag = true)
	{
		// With flag false the counter is parked at 0; with flag true it ends at -1, which FadeStep
		// reads as unseeded and restarts from the end that matches the current visibility.
		if (!flag)
		{
			AlphaFadeCnt = 0;
			return;
		}
		else
		{
			if (DrawCheck())
			{
				AlphaFadeCnt = 1;
			}
			else
			{
				AlphaFadeCnt = 0;
			}
		}
		AlphaFadeCnt = -1.0f;
	}

	//フェードのステップ処理
	public bool FadeStep(float step = 1.0f)
	{
		// Does nothing and reports false unless a fade is running.
		if (!AlphaFadeFlag) return false;

		//表示オブジェクト登録されているかチェック
		bool shown = DrawCheck();

		//フェードさせていいか判定
		if (AlphaFadeCnt < 0)
		{
			// && binds tighter than ||. A shown object with a positive fade-in step starts at 0
			// and fades in; a hidden one with a non-negative fade-out step starts at 1 and fades
			// out.
			if (shown && AlphaFadeStepOn < 0 || !shown && AlphaFadeStepOff >= 0)
				AlphaFadeCnt = 1;
			else
				AlphaFadeCnt = 0;
		}

		//フラグによって処理を切り替えて処理する
		if (shown)
		{
			// Example: fade-in step 0.1 with step 1 climbs 0.1 per call and reaches 1 after about
			// ten calls; step 2 halves that. Reaching an end clamps the counter, clears
			// AlphaFadeFlag and returns true on that call only.
			AlphaFadeCnt += AlphaFadeStepOn * step;
			if (AlphaFadeCnt >= 1.0f)
			{
				AlphaFadeCnt = 1.0f;
				AlphaFadeFlag = false;
				return true;
			}
		}
		else
		{
			AlphaFadeCnt -= AlphaFadeStepOff * step;
			if (AlphaFadeCnt <= 0)
			{
				AlphaFadeCnt = 0;
				AlphaFadeFlag = false;
				return true;
			}
		}

		return false;
	}

	//初期化
	public void InitDrawFlag()
	{
		// Clears every hide bit, disables both distance bounds with -1, turns clipping and fading
		// off and loads the default fade speeds.
		DrawOff = 0;
		DistClipType = DCLIP_CENTER;
		FarClipDist = -1.0f;
		NearClipDist = -1.0f;
		AlphaFadeFlag = false;
		AlphaFadeCnt = 0;
		SetFadeSpeed(FADE_SP_TYPE.FADE_SP_DEF);
		DistClipFlag = false;
	}

	/// <summary>
	/// Copies clip and fade settings but not DrawOff, so the destination keeps its own hide bits.
	/// </summary>
	public void CopyFrom(CObjectDrawFlag src)
	{
		DistClipFlag = src.DistClipFlag;
		DistClipType = src.DistClipType;
		FarClipDist = src.FarClipDist;
		NearClipDist = src.NearClipDist;
		AlphaFadeFlag = src.AlphaFadeFlag;
		AlphaFadeCnt = src.AlphaFadeCnt;
		AlphaFadeStepOn = src.AlphaFadeStepOn;
		AlphaFadeStepOff = src.AlphaFadeStepOff;
	}

}

//モデルクラス
public class CModelObject : mgCModel
{
	/**********************/
	/*		フィールド			 */
	/**********************/
	protected bool EnableFlag;
	protected CObjectDrawFlag DrawFlag = new CObjectDrawFlag();

	//コンストラクタ
	public CModelObject()
	{
	}

	//距離クリップ用の距離を取得
	protected virtual float GetClipDist()
	{
		// Measures the camera distance of the model position; with a reference frame, the local
		// Pos.Pos is first carried into world space through it.
		if (!DrawFlag.DistClipFlag) return 0.0f;
		mgCFrame refFrame = GetRefFrame();
		if (!refFrame) return mglib.mgGetDrawManager().GetDistFromCamera(Pos.Pos);
		Vector3 wpos;
		refFrame.GetWorldPosition(out wpos, Pos.Pos);
		return mglib.mgGetDrawManager().GetDistFromCamera(wpos);
	}

	//描画用ステップの前処理
	protected virtual bool PreDraw()
	{
		// Checks the draw and fade flags only; EnableFlag is tested by CheckDraw.
		return DrawFlag.AllFlagCheck();
	}

	//描画チェック(距離未更新)
	protected bool CheckDraw(float dist)
	{
		if (!IsEnable()) return false;
		return DrawFlag.AllFlagCheck(dist);
	}

	//描画チェック(距離あり，フェードなし)
	protected bool CheckDrawFlag(float dist)
	{
		// Same as CheckDraw but ignores any running fade, testing only hide bits and the distance
		// bounds.
		if (!IsEnable()) return false;
		if (!DrawFlag.DrawCheck()) return false;
		if (!DrawFlag.CheckDistClip(dist)) return false;
		return true;
	}

	//描画フラグの取得, 設定
	public bool IsEnable()
	{
		return EnableFlag;
	}

	public void Enable()
	{
		EnableFlag = true;
	}

	public void Disable()
	{
		EnableFlag = false;
	}

	public void SetEnable(bool flag)
	{
		EnableFlag = flag;
	}

	/// <summary>
	/// Alias of SetEnable; it changes EnableFlag, not the hide bits.
	/// </summary>
	public void Show(bool flag)
	{
		SetEnable(flag);
	}

	//描画フラグ制御
	public void SetDrawOffFlag(uint flag)
	{
		DrawFlag.SetDrawOffFlag(flag);
	}

	public void ResetDrawOffFlag(uint flag)
	{
		DrawFlag.ResetDrawOffFlag(flag);
	}

	public uint GetDrawOffFlag()
	{
		return DrawFlag.GetDrawOffFlag();
	}

	/// <summary>
	/// Returns the owned flag object itself, so changes made through it affect this model.
	/// </summary>
	public CObjectDrawFlag GetDrawFlag()
	{
		return DrawFlag;
	}

	public bool GetFadeFlag()
	{
		return DrawFlag.AlphaFadeFlag;
	}

	public bool GetDistClipFlag()
	{
		return DrawFlag.DistClipFlag;
	}

	public float GetNearDist()
	{
		return DrawFlag.NearClipDist;
	}

	public float GetFarDist()
	{
		return DrawFlag.FarClipDist;
	}

	public void SetFadeFlag(bool flag)
	{
		DrawFlag.AlphaFadeFlag = flag;
	}

	public void SetDistClipFlag(bool flag)
	{
		DrawFlag.DistClipFlag = flag;
	}

	public void SetNearDist(float d)
	{
		DrawFlag.NearClipDist = d;
	}

	public void SetFarDist(float d)
	{
		DrawFlag.FarClipDist = d;
	}

	public void SetFadeInStep(float s)
	{
		DrawFlag.AlphaFadeStepOn = s;
	}

	public void SetFadeOutStep(float s)
	{
		DrawFlag.AlphaFadeStepOff = s;
	}

	//ステップ
	public virtual void DrawStep(float step = 1.0f)
	{
		//距離クリップ
		float dist = GetClipDist();
		// The clip must be stored as a hide bit before FadeStep, which reads DrawCheck to choose
		// its direction; crossing the far distance therefore starts a fade-out in this same call
		// when fading is on.
		DrawFlag.DistClip(dist);
		// Only a CCharacter has an engine character to update; other models skip that step.
		CCharacter me = this as CCharacter;
		//フェード
		if (step > 0)
		{
			// A step of 0 or less leaves the fade untouched; larger steps advance it
			// proportionally.
			DrawFlag.FadeStep(step);
		}
		if (me != null && me.unityCharacter != null)
		{
			me.unityCharacter.DrawStep(me);
		}
	}

	//フェードの値を取得 (-1.0f 〜 1.0f)
	public virtual float GetFadeAlpha()
	{
		return DrawFlag.GetFadeAlpha();
	}

	//フェードの値を取得 (-1.0f 〜 1.0f)
	public virtual float GetFadeAlpha_pm()
	{
		return DrawFlag.GetFadeAlpha_pm();
	}

	//フェードの初期化
	public void ResetAlphaFade()
	{
		// Reseeds from the enable state: an enabled model gets the unseeded -1 counter, a disabled
		// one a counter of 0.
		DrawFlag.ResetAlphaFade(IsEnable());
	}

	//描画チェック（距離計算あり）
	public virtual bool CheckDraw()
	{
		// Measures the clip distance itself; call CheckDraw(float) when the distance is already
		// known.
		float dist = GetClipDist();
		return CheckDraw(dist);
	}

	//更新済みの行列で直接描画
	public virtual int DrawDirect()
	{
		if (!PreDraw()) return 0;
		return 0;
	}

	//描画
	public virtual int Draw()
	{
		if (!PreDraw()) return 0;
		return 0;
	}

	//コピー
	public void Copy(CModelObject obj, mgCStack stack = null)
	{
		// Copies from this object into obj: base model data first, then the enable state and clip
		// and fade settings; obj keeps its own hide bits.
		base.Copy(obj, stack);

		obj.EnableFlag = this.EnableFlag;
		obj.DrawFlag.CopyFrom(this.DrawFlag);
	}

	//初期化
	public void InitModelObject()
	{
		// InitModel runs first, then the model is enabled and its draw flags reset.
		InitModel();
		EnableFlag = true;
		DrawFlag.InitDrawFlag();
	}

	//初期化
	public virtual void InitObject()
	{
		InitModelObject();
	}

}

//モーションつきモデルクラス
public class CMotionObject : CModelObject
{
	/**********************/
	/*		フィールド			 */
	/**********************/
	protected CMotionManager MotionMngr = new CMotionManager();

	//コンストラクタ
	//==================================================
	public CMotionObject()
	{
	}

	public CMotionManager GetMotionManager()
	{
		return MotionMngr;
	}

	public void Copy(CMotionObject obj, mgCStack stack = null)
	{
		base.Copy(obj, stack);
		// The motion state goes from this manager into obj's; obj's field is passed by ref, so the
		// manager may replace that instance.
		MotionMngr.Copy(ref obj.MotionMngr, stack);
	}

	//==================================================
	//モデルのモーションをセット
	public void SetMotion(string name, MTN type = MTN.PLAY)
	{
		// The name is applied to every motion control in the manager, then mirrored to the engine
		// character when this is a CCharacter that has one, keeping both sides on the same motion.
		MotionMngr.SetAllMotion(name, type);
		CCharacter pCharacter = this as CCharacter;
		if (pCharacter != null && pCharacter.unityCharacter != null)
			pCharacter.unityCharacter.SetMotion(name, type);
	}

	//==================================================
	//モデルのモーションをセット ID指定
	public void SetMotion(int motion_id, MTN type = MTN.PLAY)
	{
		MotionMngr.SetAllMotionID(motion_id, type);
		CCharacter pCharacter = this as CCharacter;
		if (pCharacter != null && pCharacter.unityCharacter != null)
		{
			// The engine side is keyed by name, so the ID is turned into a name through the
			// manager first.
			string name = MotionMngr.GetMotionName(motion_id);
			pCharacter.unityCharacter.SetMotion(name, type);
		}
	}

	//モーションリセット
	public virtual void ResetMotion()
	{
		MotionMngr.ResetMotion();
	}

	//モーションフレームの加算
	public void StepMotion(float step = 1.0f)
	{
		// Advancing frames does not move the model by itself; DriveMotion applies the new keys.
		MotionMngr.StepMotion(step);

		//モーションの処理を加算
		DriveMotion();
	}

	//モーションが終わったかチェック
	public bool CheckMotionEnd()
	{
		return MotionMngr.CheckMotionEnd(-1);
	}

	//モーションが設定されていないかチェック
	public bool CheckMotionNot()
	{
		return MotionMngr.CheckMotionNot(-1);
	}

	//現在のモーションの再生状態を取得
	public MTN_ST GetNowMotionStatus()
	{
		return MotionMngr.GetNowMotionStatus(-1);
	}

	//モーションの処理を加算
	public void DriveMotion()
	{
		// Walks every node of the manager's list, skipping empty ones. A control not switching
		// drives the model from one motion at its key; one mid-switch blends current and next
		// motion by change_alpha.
		CList<CMotionControl> n = MotionMngr.GetList();

		if (n == null) return;
		for (; n != null; n = n.GetNext())
		{
			CMotionControl ctrl = n.pGetData();
			if (ctrl == null) continue;

			CMotionControl.MotionInfo info;
			ctrl.GetNowMotionInfo(out info);

			if (!info.change_motion)
			{
				//モデルドライブ(１つのモーションで)
				motion.DriveMotion(this, info.now_motion, info.now_key);
			}
			else
			{
				//モデルドライブ(２つのモーションをブレンドで)
				motion.DriveMotion(this, info.now_motion, info.now_key, info.next_motion, info.next_key, info.change_alpha);
			}
		}
	}

	//初期化
	public void InitMotionObject()
	{
		InitModelObject();
		MotionMngr.InitMotionManager();
	}

	//初期化
	public override void InitObject()
	{
		InitMotionObject();
	}

}

//オブジェクトフレーム
public class CObjectFrameBase : CppClass
{
	/**********************/
	/*		フィールド			 */
	/**********************/
	protected Matrix4x4 Matrix;						//フレーム
	/// <summary>
	/// Used only while MatrixMode is false; in matrix mode Matrix alone holds the transform.
	/// </summary>
	protected Vector3 Rot;
	protected Vector3 Scale;
	protected Vector3 Pos;
	protected bool MatrixMode;						//行列を直接もち行列モードかどうか
	protected bool EnableFlag;						//フレームが有効かどうか

	/// <summary>
	/// The SetReference overloads never leave both set; GetLWMatrix would prefer Ref.
	/// </summary>
	protected CObjectFrameBase Ref;					//参照フレーム
	protected mgCFrame RefFrame;					//参照mgCBaseFrame

	//コンストラクタ
	public CObjectFrameBase()
	{
	}

	/**********************/
	/*			メソッド			 */
	/**********************/
	//座標を（３コ）指定しセット
	public void SetPosition(float x, float y, float z)
	{
		SetPosition(new Vector3(x, y, z));
	}

	//座標をセット
	public void SetPosition(Vector3 p)
	{
		// In matrix mode the position lives in the translation column of Matrix, otherwise in Pos;
		// either way the attached Unity node gets the converted position.
		if (MatrixMode)
		{
			Matrix[0, 3] = p.x;
			Matrix[1, 3] = p.y;
			Matrix[2, 3] = p.z;
		}
		else
			Pos = p;

		if (unityNode)
			unityNode.localPosition = Conversion.DQ8ToUnityPos(p);
	}

	//座標を取得
	public Vector3 GetPosition()
	{
		if (MatrixMode)
		{
			Vector3 pos = new Vector3();
			pos.x = Matrix[0, 3];
			pos.y = Matrix[1, 3];
			pos.z = Matrix[2, 3];
			return pos;
		}

		return Pos;
	}

	//回転角度を（３コ）指定しセット
	public void SetRotation(float x, float y, float z)
	{
		SetRotation(new Vector3(x, y, z));
	}

	//回転角度をセット
	public void SetRotation(Vector3 p)
	{
		// Rotation and scale cannot change in matrix mode: the setters return silently, and the
		// getters report zero rotation and unit scale whatever the matrix holds.
		if (MatrixMode) return;
		Rot = p;
		if (unityNode)
			unityNode.localRotation = Conversion.DQ8ToUnityRot(p);
	}

	//回転角度を取得
	public Vector3 GetRotation()
	{
		if (MatrixMode)
		{
			return Vector3.zero;
		}

		return Rot;
	}

	//スケールを（３コ）指定しセット
	public void SetScale(float x, float y, float z)
	{
		SetScale(new Vector3(x, y, z));
	}

	//スケールをセット
	public void SetScale(Vector3 p)
	{
		if (MatrixMode) return;
		Scale = p;
		// Scale goes to Unity unconverted, unlike position and rotation.
		if (unityNode)
			unityNode.localScale = p;
	}

	//スケールを取得
	public Vector3 GetScale()
	{
		if (MatrixMode)
		{
			return Vector3.one;
		}

		return Scale;
	}

	//座標を行列に固定
	public void FixPosition()
	{
		// Bakes scale, rotation and position into one matrix and switches to matrix mode; the
		// matrix has to be built before SetTransMatrix turns that mode on.
		Matrix4x4 mtx;
		GetTransMatrix(out mtx);
		SetTransMatrix(mtx);
	}

	//参照フレームのセット
	//オブジェクトフレームを参照
	public void SetReference(CObjectFrameBase oframe)
	{
		// Setting an object frame drops any base-frame reference, and the Unity node is reparented
		// under the new frame's node keeping its local transform.
		Ref = oframe;
		RefFrame = null;

		unitySetReference(oframe);
	}

	//参照フレームのセット
	//BaseFrameを参照
	public void SetReference(mgCFrame frame)
	{
		RefFrame = frame;
		Ref = null;

		unitySetReference(frame);
	}

	public void SetReference(Transform parent)
	{
		// Only the Unity node is parented; with both references cleared GetLWMatrix reads the
		// world matrix from that parent when it differs from the one recorded at attach time.
		Ref = null;
		RefFrame = null;
		if (unityNode) unityNode.SetParentKeepLocal(parent);
	}

	//参照フレームの削除
	public void DeleteReference()
	{
		// Clears both references and returns the Unity node to the parent recorded at attach time.
		Ref = null;
		RefFrame = null;
		UnityDeleteReference();
	}

	//描画フラグの取得, 設定
	public bool IsEnable()
	{
		return EnableFlag;
	}

	public void Enable()
	{
		EnableFlag = true;
	}

	public void Disable()
	{
		EnableFlag = false;
	}

	public void SetEnable(bool flag)
	{
		EnableFlag = flag;
	}

	public void Show(bool flag)
	{
		SetEnable(flag);
	}

	//ワールド行列を計算
	public void GetLWMatrix(out Matrix4x4 lw_mat)
	{
		// World is parent world times local. Sources in order: the referenced object frame,
		// recursing up its chain; the referenced base frame; a Unity parent other than the
		// recorded one; else the local matrix alone.
		if (Ref)
		{
			Matrix4x4 _lw_mat;
			Ref.GetLWMatrix(out _lw_mat);

			Matrix4x4 _mat;
			GetTransMatrix(out _mat);

			lw_mat = _lw_mat * _mat;
		}
		else if (RefFrame)
		{
			Matrix4x4 _lw_mat;
			RefFrame.GetLWMatrix(out _lw_mat);

			Matrix4x4 _mat;
			GetTransMatrix(out _mat);

			lw_mat = _lw_mat * _mat;
		}
		else if (unityNode != null && unityNode.parent != unityDefParent)
		{
			// 他のオブジェクトを参照している場合
			Matrix4x4 _mat = Conversion.UnityMatrixToDQ8(unityNode.parent.localToWorldMatrix);

			Matrix4x4 _mat2;
			GetTransMatrix(out _mat2);

			lw_mat = _mat * _mat2;
		}
		else
		{
			GetTransMatrix(out lw_mat);
		}
	}

	//ワールド座標を求める
	public Vector3 GetWorldPosition(Vector3 lpos)
	{
		Matrix4x4 lw_mat;
		GetLWMatrix(out lw_mat);
		return lw_mat.MultiplyPoint3x4(lpos);
	}
	public Vector3 GetWorldPosition0()
	{
		Matrix4x4 lw_mat;
		GetLWMatrix(out lw_mat);
		// Column 3 of the world matrix is the frame's world origin, the same point as
		// GetWorldPosition(Vector3.zero).
		return lw_mat.GetColumn(3);
	}

	//ワールド方向を求める
	public Vector3 GetWorldDir(Vector3 ldir)
	{
		Matrix4x4 lw_mat;
		GetLWMatrix(out lw_mat);
		// MultiplyVector ignores translation, so the direction is rotated and scaled but not
		// moved.
		return lw_mat.MultiplyVector(ldir);
	}

	//座標変換
	public void GetTransMatrix(out Matrix4x4 m)
	{
		if (MatrixMode)
		{
			m = Matrix;
			return;
		}

		// In component mode the matrix is rebuilt from scale, rotation and position on every call.
		mg_calc.mgvu0CreateMatrixSRT(out m, Scale, Rot, Pos);
	}

	public void SetTransMatrix(Matrix4x4 mat)
	{
		// The frame stays in matrix mode until InitObjFrameBase, or CopyFrom from a component-mode
		// frame, clears it.
		MatrixMode = true;
		Matrix = mat;
		UnitySetTransMatrix(mat);
	}

	public void SetTranslate(sceVu0FVECTOR pos)
	{
		SetPosition((Vector3)pos);
		throw new Exception("使われてないみたいなのでマーキング");
	}

	//オブジェクトフレームの初期化
	public void InitObjFrameBase()
	{
		EnableFlag = true;
		// Matrix mode is cleared before the setters so they write the component fields; they also
		// reset the attached Unity node.
		MatrixMode = false;
		Ref = null;
		RefFrame = null;
		SetPosition(Vector3.zero);
		SetRotation(Vector3.zero);
		SetScale(Vector3.one);
	}

	//内容をコピー
	public virtual void CopyFrom(object _src)
	{
		// Throws InvalidCastException unless _src is a CObjectFrameBase. References are shared,
		// not cloned, and the Unity node and its recorded parent are not copied.
		CObjectFrameBase src = (CObjectFrameBase)_src;
		Matrix = src.Matrix;
		Rot = src.Rot;
		Scale = src.Scale;
		Pos = src.Pos;
		MatrixMode = src.MatrixMode;
		EnableFlag = src.EnableFlag;
		Ref = src.Ref;
		RefFrame = src.RefFrame;
	}

	/**************************/
	/*		ユニティ拡張		 */
	/**************************/
	// ユニティ座標のものと紐づいたもの
	public Transform unityNode { get; private set; }

	private Transform unityDefParent;		//ノード登録時の親
	private bool unityThereAreParent;		//ノード登録時に親があったかどうか

	/// <summary>
	/// ノードをユニティに持たせる
	/// </summary>
	/// <param name="node">Node.</param>
	public void UnityAttachNode(Transform node)
	{
		// The parent at attach time is recorded for UnityDeleteReference to restore; passing null
		// just detaches.
		unityNode = node;

		if (node)
		{
			unityDefParent = node.parent;
			unityThereAreParent = (unityDefParent != null);
		}
		else
		{
			unityDefParent = null;
			unityThereAreParent = false;
		}
	}

	private void unitySetReference(mgCFrame frame)
	{
		if (frame == null) return;
		if (unityNode) unityNode.SetParentKeepLocal(frame.unityNode);
	}

	private void unitySetReference(CObjectFrameBase frame)
	{
		if (frame == null) return;
		if (unityNode) unityNode.SetParentKeepLocal(frame.unityNode);
	}

	public void UnityDeleteReference()
	{
		if (unityNode)
		{
			// If that recorded parent has since been destroyed, Unity compares it equal to null,
			// so the node cannot go back: its GameObject is destroyed and detached from this
			// frame.
			if (unityThereAreParent)
			{
				if (unityDefParent != null)
				{
					unityNode.SetParentKeepLocal(unityDefParent);
				}
				else
				{
					// 元の親がなくなっている場合はオブジェクトを削除する
					unityNode.parent = null;

					UnityEngine.GameObject.Destroy(unityNode.gameObject);
					UnityAttachNode(null);

				}

			}
			else
			{
				// A node that had no parent when attached is given back its recorded parent, null.
				unityNode.SetParentKeepLocal(unityDefParent);
			}
		}
	}

	public void UnitySetTransMatrix(Matrix4x4 mtx)
	{
		if (!unityNode) return;
		Vector3 pos, scale;
		Quaternion rot;
		// Conversion splits the matrix into the node's local position, rotation and scale.
		Conversion.DQ8MatrixToUnity(mtx, out pos, out rot, out scale);
		unityNode.localPosition = pos;
		unityNode.localRotation = rot;
		unityNode.localScale = scale;
	}

	// ユニティツリーから自分にコピー
	public void SyncParameterByUnity()
	{
		Transform unityTemp = unityNode;
		try
		{
			// The node is unset while the setters run so they store the values without writing
			// them back to the transform; finally restores it even if a setter throws. In matrix
			// mode only the position is taken over.
			unityNode = null;
			SetPosition(unityTemp.localPosition.ToDQ8Pos());
			SetRotation(unityTemp.localEulerAngles.ToDQ8Rot());
			SetScale(unityTemp.localScale);
		}
		finally
		{
			unityNode = unityTemp;
		}
	}
}

//オブジェクトフレームクラス
public class CObjectFrame : CObjectFrameBase
{
	/**********************/
	/*		フィールド			 */
	/**********************/
	protected float ObjAlpha;						//オブジェクト全体のアルファ値
	protected CObjectDrawFlag DrawFlag = new CObjectDrawFlag();

	//コンストラクタ
	public CObjectFrame()
	{
	}

	public void SetObjAlpha(float a)
	{
		ObjAlpha = a;
	}

	/**********************/
	/*			メソッド			 */
	/**********************/
	//描画フラグの取得, 設定
	public float GetObjAlpha()
	{
		return ObjAlpha;
	}

	public CObjectDrawFlag GetDrawFlag()
	{
		return DrawFlag;
	}

	public void SetDrawFlag(CObjectDrawFlag src)
	{
		DrawFlag.CopyFrom(src);
	}

	public void SetDrawOffFlag(uint flag)
	{
		DrawFlag.SetDrawOffFlag(flag);
	}

	public void ResetDrawOffFlag(uint flag)
	{
		DrawFlag.ResetDrawOffFlag(flag);
	}

	public bool GetFadeFlag()
	{
		return DrawFlag.AlphaFadeFlag;
	}

	public float GetNearDist()
	{
		return DrawFlag.NearClipDist;
	}

	public void SetFadeFlag(bool flag)
	{
		DrawFlag.AlphaFadeFlag = flag;
	}

	public void SetDistClipFlag(bool flag)
	{
		DrawFlag.DistClipFlag = flag;
	}

	public void SetNearDist(float d)
	{
		DrawFlag.NearClipDist = d;
	}

	//==================================================
	//オブジェクトフレームの距離（クリップ用）
	public virtual float GetClipDist()
	{
		if (!DrawFlag.DistClipFlag) return 0.0f;
		// Distance is taken from the frame's world origin, through any reference chain.
		Vector3 wpos = GetWorldPosition0();
		return mglib.mgGetDrawManager().GetDistFromCamera(wpos);
	}

	// アルファ値取得
	//==================================================
	public virtual float GetFadeAlpha()
	{
		return DrawFlag.GetFadeAlpha();
	}

	// フェード初期化
	//==================================================
	public void ResetAlphaFade()
	{
		DrawFlag.ResetAlphaFade(IsEnable());
	}

	//内容をコピー
	public virtual void CopyObjectFrame(CObjectFrame obj)
	{
		// Copies from this into obj: transform and references, then clip and fade settings, where
		// obj keeps its hide bits, and the object alpha.
		obj.CopyFrom(this);
		obj.DrawFlag.CopyFrom(this.DrawFlag);
		obj.ObjAlpha = this.ObjAlpha;
	}

	public virtual void DrawStep(float step = 1.0f)
	{
		//距離クリップ
		float dist = GetClipDist();
		// Same order as CModelObject.DrawStep: the clip bit is stored before the fade so FadeStep
		// picks its direction from it.
		DrawFlag.DistClip(dist);
		//フェード
		if (step > 0)
		{
			DrawFlag.FadeStep(step);
		}
	}

	//描画用ステップの前処理
	protected virtual bool PreDraw()
	{
		// Unlike CModelObject.PreDraw, a disabled frame fails here too.
		if (!IsEnable()) return false;
		return DrawFlag.AllFlagCheck();
	}

	public virtual bool IsDraw()
	{
		return (IsEnable() && GetDrawFlag().AllFlagCheck());
	}

	public virtual int Draw()
	{
		return 0;
	}

	public virtual int DrawDirect()
	{
		return 0;
	}

	//オブジェクトフレームの初期化
	public void InitObjectFrame()
	{
		InitObjFrameBase();
		// The transform is reset first, alpha defaults to fully opaque, then the draw flags reset.
		ObjAlpha = 1.0f;
		DrawFlag.InitDrawFlag();
	}

	public virtual void InitFrame()
	{
		InitObjectFrame();
	}

}

//-----------------------------------------------------------------
//ファイル制御クラス (途中)
//-----------------------------------------------------------------
//bin ファイル ヘッダクラス
public class FILE_PACK_HEADER : CppClass
{
	/// <summary>
	/// The field comments give byte size and offset: a 64-byte name then four 32-bit ints, 80 bytes
	/// in all, matching GetClassSize.
	/// </summary>
	public string fname;		// 64  0
	public int adr;			// 4  64
	public int size;			// 4  68
	public int next_adr;		// 4  72
	public int version;		// 4  76

	// コンストラクタ
	public FILE_PACK_HEADER()
	{
	}

	public static int GetClassSize()
	{
		return 80;
	}

	//有効かどうか判定
	public bool EnableData()
	{
		// A header is valid with a non-empty name and a non-negative next_adr, so one left by Init
		// or a short read is invalid.
		return !string.IsNullOrEmpty(fname) && next_adr >= 0;
	}

	//なにもない状態で初期化
	public void Init()
	{
		fname = string.Empty;
		adr = 0;
		size = 0;
		next_adr = 0;
		version = 0;
	}

	//--------------
	//ファイルから読み＆書き
	//--------------
	public static FILE_PACK_HEADER LoadCreate(BytePtr p)
	{
		FILE_PACK_HEADER nfp = new FILE_PACK_HEADER();
		nfp.Load(p);
		return nfp;
	}

	//ファイルから読み込む
	public void Load(BytePtr p)
	{
		// Reads only when a whole 80-byte record remains; a shorter buffer gives an empty header
		// rather than a partial one.
		if (p.remain >= GetClassSize())
		{
			fname = p.GetString(64, false);
			adr = p.GetInt32();
			size = p.GetInt32();
			next_adr = p.GetInt32();
			version = p.GetInt32();
		}
		else
			Init();
	}

	//ファイルへ書き出す
	public void Store(BytePtr p)
	{
		// Writes the fields in the same order and widths that Load reads them.
		p.Set(fname, 64, true);
		p.Set(adr);
		p.Set(size);
		p.Set(next_adr);
		p.Set(version);
	}

}

//デバック用、フルパスを記農したもの
public class FILE_PACK_HEADER_DBG : CppClass
{
	public const int FPATH_LEN = 256;

	public string fname;		// 64  0
	public int adr;			// 4  64
	public int size;		// 4  68
	public int next_adr;	// 4  72
	public int version;		// 4  76

	/// <summary>
	/// Comes after the 80 bytes of header fields, so one debug record spans 80 plus FPATH_LEN
	/// bytes.
	/// </summary>
	public string fullpath;			// 256  64+16

	// コンストラクタ
	public FILE_PACK_HEADER_DBG()
	{
	}

	// 一応メソッド化
	public static FILE_PACK_HEADER_DBG Get(BytePtr p)
	{
		FILE_PACK_HEADER_DBG nfp = new FILE_PACK_HEADER_DBG();
		nfp.Load(p);
		return nfp;
	}

	//ファイルから読み込む
	public void Load(BytePtr p)
	{
		fname = p.GetString(64, false);
		adr = p.GetInt32();
		size = p.GetInt32();
		next_adr = p.GetInt32();
		version = p.GetInt32();
		fullpath = p.GetString(FPATH_LEN, false);
	}
}

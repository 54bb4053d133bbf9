/*
 * A map part groups a linked chain of CMapPiece blocks with function points (lights, fire, flare,
 * start, animations) and draws them as one unit. StepFuncPoint and AnimeStep advance the function
 * points and the object animations. DrawSub may swap in a blank light set, applies light points to
 * the draw manager's lights and ambient, hides pieces outside FuncCheck.time, and draws each piece
 * with the part's alpha. It then tells the attached UnityMapParts whether the part is shown. Copy
 * either rebuilds every piece or shares the piece chain with the source.
 */
using UnityEngine;
using System;

public class CMapParts : CObjectFrame {

	/// <summary>
	/// Single-bit values that combine into one int, e.g. MV_NX|MV_PZ is 9.
	/// </summary>
	public const int MV_NX = (1<<0);
	public const int MV_NZ = (1<<1);
	public const int MV_PX = (1<<2);
	public const int MV_PZ = (1<<3);

	//------------------------------------------変数
	protected String name; //パーツのインスタンス名
	protected String parts_name; // パーツ名
	protected String parts_id;	// CMapMng内のID
	/// <summary>
	/// Head node of a CList chain; AddPiece, SearchPiece, DrawSub, DrawStep and Copy all walk it
	/// with GetNext.
	/// </summary>
	protected CList<CMapPiece> PieceList;
	protected bool BBoxFlag;
	protected mgVu0FBOX BBox;
	public int move_flag;
	public bool light_off;
	public bool anime_stop;
	public CList<CObjAnime> ObjAnime;
	public bool rect_draw;
	public CFuncPointMngr FuncPointMngr = new CFuncPointMngr();
	public CFuncPointCheck FuncCheck = new CFuncPointCheck();

	public CMapParts() {
		InitMapParts();
	}
	//------------------------------------------プロトタイプ宣言
	public bool AssignFuncAnime() {
		// GetStart picks the point type and each Get returns the next point of that type, ending
		// with null.
		FuncPointMngr.GetStart(FP_TYPE.ANIME);
		CFuncPoint p; 
		while (((p = FuncPointMngr.Get()) != null)) {
			CList<CObjAnime> lp = new CList<CObjAnime>();
			if (lp == null)
				return false;
			lp.Initialize();
			if (ObjAnime == null) {
				ObjAnime = lp;
			} else {
				ObjAnime.AddLast(lp);
			}
			lp.pGetData().AssignFuncAnime(p, this);
		}
		return true;
	}
	public bool IsEmpty() {
		return String.IsNullOrEmpty(name);
	}
	public bool IsBuilt {
		get {
			return unityMapParts != null;
		}
	}
	public void SetName(String n) {
		name = n;
	}
	public String GetName() {
		return name;
	}
	public void SetPartsName(String n) {
		parts_name = n;
	}
	public String GetPartsName() {
		return parts_name;
	}
	public void SetPartsID(String n) {
		parts_id = n;
	}
	public String GetPartsID() {
		return parts_id;
	}

	public CList<CMapPiece> GetPieceList() {
		return PieceList;
	}
	/// <summary>
	/// A null node, or a node with no piece, is ignored. The first accepted node becomes the head;
	/// later ones go to AddLast on the head.
	/// </summary>
	public void AddPiece(CList<CMapPiece> pc) {
		if (pc == null)
			return;
		CMapPiece piece = pc.GetData();
		if (piece == null)
			return;
		if (PieceList == null) {
			PieceList = pc;
		} else {
			PieceList.AddLast(pc);
		}
	}

	/// <summary>
	/// Linear walk; string == compares content, so with duplicate names the earliest piece in the
	/// chain wins.
	/// </summary>
	public CMapPiece SearchPiece(String name) {
		if (PieceList == null || name == null) {
			return null;
		}
		for (CList<CMapPiece> loop = PieceList; loop != null; loop = loop.GetNext()) {
			CMapPiece p = loop.GetData();
			if (p.GetName() == name) {
				return p;
			}
		}
		return null;
	}

	public bool CreateBoundBox() {
		BBoxFlag = false;
		return false;
	}
	public bool GetBoundBox(out mgVu0FBOX box) {
		box = new mgVu0FBOX();
		if (!BBoxFlag)
			return false;
		// The stored local box corners are moved into world space with this part's local-to-world
		// matrix.
		Matrix4x4 mat;
		GetLWMatrix(out mat);
		Matrix4x4 wm = mat;
		mg_calc.mgApplyMatrix(out box.max, out box.min, wm,
			BBox.max, BBox.min);
		return true;
	}
	public void GetLWMatrix(out Matrix4x4 m) {
		base.GetLWMatrix(out m);
	}
	/// <summary>
	/// FIRE, FLARE and START flags are updated from chk before the LIGHT points are stepped.
	/// </summary>
	public void StepFuncPoint(ref CFuncPointCheck chk) {
		FuncPointMngr.UpdateFlag(FP_TYPE.FIRE, chk);
		FuncPointMngr.UpdateFlag(FP_TYPE.FLARE, chk);
		FuncPointMngr.UpdateFlag(FP_TYPE.START, chk);
		FuncPointMngr.Step(FP_TYPE.LIGHT, chk);
	}
	/// <summary>
	/// With DistClipType non-zero, the camera is moved into the part's local space. The distance is
	/// then the largest amount by which it lies outside the box on any axis. For box -1..1 and
	/// local camera (3,0,0): a=(2,-1,-1), b=(-4,-1,-1), max=(2,-1,-1), so d=2. Inside the box every
	/// component is negative and d is clamped to 0.
	/// </summary>
	public override float GetClipDist() {
		if (DrawFlag.DistClipType == 0)
			return base.GetClipDist();
		else {
			Matrix4x4 mat;
			Vector3 p = mglib.mgGetDrawManager().GetCameraPos(); // 描画マネージャに設定されているカメラ位置を取得する
			Vector3 a, b, v;

			// ワールド座標行列を求める
			GetLWMatrix(out mat);
			/* パーツからカメラ位置を見た時のカメラ座標を求める */
			mg_calc.mgInverseMatrix(out mat, mat);
			mg_calc.mgApplyMatrixW1(out p, mat, p);
			// 操作するバウンディングボックスをセットする
			mg_calc.mgVu0SubVector(out a, p, BBox.max);
			mg_calc.mgVu0SubVector(out b, BBox.min, p);
			mg_calc.mgVectorMax(out v, a, b);
			float d = mg_calc.mg_max3(v[0], v[1], v[2]); // 最大値を求める
			if (d < 0)
				d = 0; // マイナスになることはない
			return d;
		}
	}
	/// <summary>
	/// anime_stop skips every animation; otherwise each one steps only when its function point
	/// passes chk.
	/// </summary>
	public virtual void AnimeStep(CFuncPointCheck chk, CObjAnimeEnv env = null) {
		if (anime_stop)
			return;
		for (CList<CObjAnime> loop = ObjAnime; loop != null; loop = loop.GetNext()) {
			CObjAnime p = loop.pGetData();
			if (p.func != null && p.func.Check(chk)) {
				p.Step(env);
			}
		}
	}
	protected override bool PreDraw() {
		if (!base.PreDraw()) return false;
		return true;
	}
	int DrawSub(bool direct) {
		// A part that fails PreDraw still tells its Unity object to hide and skips all light work.
		if (!PreDraw()) {
			if (unityMapParts != null) {
				unityMapParts.Draw(false);
			}
			return 0;

		}

		mgCDrawManager dm = mglib.mgGetDrawManager();

		mgLightInfo light_old = null;
		// The old light info is kept and popped at the end, so push and pop stay paired within
		// this call.
		if (light_off) {
			mgLightInfo light_new = new mgLightInfo();
			light_new.InitLightInfo();
			light_old = dm.PushLightInfo(ref light_new, false);
		}

		// Parallel lights take slots 3, 2, 1, 0 in order; once draw_cnt reaches -1, further PARA
		// points are ignored.
		int draw_cnt = 3;
		if ((FuncPointMngr.GetFuncStatus() & FUNC_ST.LIGHT) != 0) {
			FuncPointMngr.GetStart(FP_TYPE.LIGHT);
			CFuncPoint fp;
			while (((fp = FuncPointMngr.Get()) != null)) {
				if (fp.work_flag) {
					float weight = 1.0f;
					float a = mapfunc.GetLightAnimeWeight(fp, FuncCheck.anm_cnt);
					weight *= a;
					switch (fp.light_data.type) {
						case FP_LTYPE.PARA: {
								if (draw_cnt >= 0) {
									Vector3 vd, v;
									Color c;
									v = fp.GetPosition();
									vd = GetWorldDir(v);
									mg_calc.mgVu0Normalize(out vd, vd);
									c = fp.light_data.color * weight;
									// The directional colour is sent with zero alpha.
									c.a = 0;
									mglib.mgSetLight(draw_cnt, vd, c);
									draw_cnt--;
								}
								break;
							}
						// AMB replaces the ambient RGB with the weighted colour and keeps the
						// ambient alpha. AMB_ADD adds the weighted colour. DEC multiplies without
						// weight: ambient 0.5 grey with DEC (0.5,1,1) gives (0.25,0.5,0.5).
						case FP_LTYPE.AMB: {
								Color c = mglib.mgGetAmbient();
								c.r = fp.light_data.color.r * weight;
								c.g = fp.light_data.color.g * weight;
								c.b = fp.light_data.color.b * weight;
								mglib.mgSetAmbient(c);
								break;
							}
						case FP_LTYPE.AMB_ADD: {
								Color c = mglib.mgGetAmbient();
								float w = c.a;// 環境光のアルファ値を保存
								Color d = fp.light_data.color * weight;
								c += d;
								c.a = w; // 保存したアルファ値に戻す
								mglib.mgSetAmbient(c);
								break;
							}
						case FP_LTYPE.DEC: {
								Color dec_color = fp.light_data.color;
								Color amb = mglib.mgGetAmbient();
								float w = amb.a;// 環境光のアルファ値を保存
								amb *= dec_color;
								amb.a = w; // 保存したアルファ値に戻す
								mglib.mgSetAmbient(amb);
								break;
							}
					}
				}
			}
		}
		float alpha = GetObjAlpha();
		if (GetFadeFlag())
			alpha *= GetFadeAlpha();
		int cnt = 0;
		for (CList<CMapPiece> loop = PieceList; loop != null; loop = loop.GetNext()) {
			CMapPiece p = loop.GetData();
			// 表示非表示制御
			if (!mapfunc.CheckTime(FuncCheck.time, p.GetSTime(), p.GetETime()))
				p.SetDrawOffFlag(0x40000000u);
			else {
				p.ResetDrawOffFlag(0x40000000u);
			}

			// Piece alpha is scaled only for this draw and then restored, so frames do not
			// compound. A piece at 0.5 in a part at 0.6 draws at 0.3 and goes back to 0.5.
			float a = p.GetObjAlpha();
			p.SetObjAlpha(a * alpha);
			if (!direct)
				cnt += p.Draw();
			else
				cnt += p.DrawDirect();
			p.SetObjAlpha(a);
		}
		if (unityMapParts != null) {
			unityMapParts.Draw(true);
		}
		if (light_old != null) {
			dm.PopLightInfo(light_old);
		}
		return cnt;
	}
	public override int Draw() {
		return DrawSub(false);
	}
	public override int DrawDirect() {
		return DrawSub(true);
	}

	/// <summary>
	/// A step of zero or less advances neither the frame nor any piece.
	/// </summary>
	public override void DrawStep(float step = 1.0f) {
		CList<CMapPiece> loop = PieceList;
		if (step > 0) {
			base.DrawStep(step);
			for (; loop != null; loop = loop.GetNext()) {
				CMapPiece p = loop.GetData();
				p.DrawStep(step);
			}
		}
	}

	/// <summary>
	/// With stack true, every piece is copied into a new chain, so the clone can change pieces
	/// freely. With stack false, the clone shares PieceList, ObjAnime and names with the source.
	/// Only DrawFlag, FuncPointMngr and FuncCheck are separated in that branch.
	/// </summary>
	public void Copy(out CMapParts pts, bool stack, bool assign_func_anime) {
		if (stack) {
			// MemberwiseClone copies references, including unityMapParts, until a field is
			// replaced below.
			pts = ShallowCopy();
			pts.FuncPointMngr = new CFuncPointMngr();
			pts.FuncCheck = FuncCheck.ShallowCopy();
			pts.DrawFlag = new CObjectDrawFlag();
			pts.DrawFlag.CopyFrom(DrawFlag);
			CList<CMapPiece> prev = null;
			for (CList<CMapPiece> loop = PieceList; loop != null; loop = loop.GetNext()) {
				CList<CMapPiece> lp = new CList<CMapPiece>();
				CMapPiece p = new CMapPiece();
				if (lp == null || p == null) {
					return;
				}
				lp.SetData(p);
				CMapPiece piece = loop.GetData();
				if (piece != null) {
					piece.Copy(p);
				}
				// The first new node becomes the head and later nodes are appended to it, keeping
				// the source order.
				if (prev != null) {
					prev.AddLast(lp);
				} else {
					prev = lp;
				}
			}
			pts.PieceList = prev;
			pts.FuncPointMngr.CopyFrom(FuncPointMngr);
			if (assign_func_anime) {
				// Cleared first so AssignFuncAnime does not append onto the animation list still
				// shared with the source.
				pts.ObjAnime = null;
				pts.AssignFuncAnime();
			}
		} else {
			pts = ShallowCopy();
			pts.DrawFlag = new CObjectDrawFlag();
			pts.DrawFlag.CopyFrom(DrawFlag);
			pts.FuncPointMngr = new CFuncPointMngr();
			pts.FuncPointMngr.CopyFrom(FuncPointMngr);
			pts.FuncCheck = FuncCheck.ShallowCopy();
		}
	}

	public void InitMapParts() {
		InitObjectFrame();
		DrawFlag.InitDrawFlag();
		PieceList = null;
		// An empty name makes IsEmpty true.
		name = String.Empty;
		parts_name = null;
		parts_id = null;
		rect_draw = true;
		FuncPointMngr.Initialize();
		FuncCheck.Initialize();
		light_off = false;
		move_flag = 0;
		ObjAnime = null;
		BBoxFlag = false;
		mg_calc.mgZeroVectorW(out BBox.max);
		mg_calc.mgZeroVectorW(out BBox.min);
		anime_stop = false;

		unityMapParts = null;
	}

	public override void InitFrame() {
		InitMapParts();
	}
	public CMapParts ShallowCopy() {
		return (CMapParts)MemberwiseClone();
	}
	// jn に1対1に対応するUnity用オブジェクト.
	public UnityMapParts unityMapParts {get; private set;}

	public void UnityAttachParts(UnityMapParts parts) {
		unityMapParts = parts;
		UnityAttachNode(parts.node);
	}
	/*-----------------------------------------------------------
	全ての点光のfireを追従する
	------------------------------------------------------------*/
	public void AttachFire() {
		// Needs a Unity node, so it only has an effect after UnityAttachParts.
		if(unityNode == null) return;
		if(FuncPointMngr == null) return;
		FuncPointMngr.AttachTransform(unityNode);
	}
};

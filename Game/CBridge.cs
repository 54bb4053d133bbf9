/*
 * Simulates a swaying suspension bridge of up to 23 bones on a map part and makes characters ride
 * it. SetUp, through ResetCtrlFrame, picks the bridge part nearest the controlled character and
 * collects its bones. It then builds a spring-mass chain: one deck node per bone, each hung by a
 * spring from a fixed node above it, with both end deck nodes fixed. Each frame, OnChara maps
 * characters onto deck segments, snaps them to the deck, rolls the bones and pushes the chain.
 * Update then steps the springs and writes node heights back to bone positions until nobody is on
 * and the chain has settled.
 */
using UnityEngine;

public class CBridge : CppClass {
	//定義
	const int BNUM = 23;	//橋モデル本数
	/// <summary>
	/// Two nodes per bone, a deck node and a fixed hanging node; the ropes are the deck links
	/// between neighbours plus one hanger per bone, which gives 2*BNUM-1.
	/// </summary>
	const int NNUM = BNUM * 2;	//D8super質点数
	const int RNUM = NNUM - 1;	//D8superばね数

	//橋の状態
	public const int BRG_NULL = 0x00000000;		//ダミー
	/// <summary>
	/// Set by OnChara when anyone stands on the deck; Move drops back to BRG_NULL once nobody is on
	/// and IsStop holds.
	/// </summary>
	public const int BRG_MOVE = 0x00000001;		//動作中

	string m_bridge_name = null;	//橋の名前
	int m_stat;	//状態
	int m_num;	//足場の数
	/// <summary>
	/// Push, Update and OnChara do nothing until SetUp has finished; Reset clears this flag again.
	/// </summary>
	bool setup_flg;	//橋が準備完了したかのフラグ
	
	//D8super
	int m_born_num;	//ドラえもんの骨の数
	/// <summary>
	/// SetUp derives this as 2*m_born_num and the rope count as one less; m_born_num above counts
	/// the consecutive bones b1, b2, … that were found, at most BNUM.
	/// </summary>
	int m_node_num;	//D8super質点数
	int m_rope_num;	//D8superばね数
	/// <summary>
	/// Null after ExcludeControl, which makes the next ResetCtrlFrame fetch bones again instead of
	/// taking its same-bridge shortcut.
	/// </summary>
	CMapParts m_controlling_parts;	//制御中の橋
	/// <summary>
	/// Indexes 0..m_born_num-1 are deck nodes and m_born_num..2*m_born_num-1 are the fixed hanging
	/// nodes above them.
	/// </summary>
	HBNODE[] m_node = mg_memory.NEW_TABLE<HBNODE>(null, NNUM);	//D8super質点
	HBROPE[] m_rope = mg_memory.NEW_TABLE<HBROPE>(null, RNUM);	//D8superばね

	Transform[] m_born = new Transform[BNUM];	//ドラえもんの骨
	Vector3[] m_born_euler = new Vector3[BNUM];	//オイラー角
	/// <summary>
	/// Move writes each bone's position as this value plus the simulated offset, and ResetBorn
	/// restores it.
	/// </summary>
	Vector3[] m_born_initial_pos = new Vector3[BNUM];	//初期位置
	Quaternion[] m_born_initial_rot = new Quaternion[BNUM];	//初期回転
	
	//判定用
	int[] m_idx = new int[8];	//乗った位置（m_born[]のインデックス）
	/// <summary>
	/// One quad per deck segment, rebuilt from the bone positions in each OnChara call and tested
	/// by GetOnBoard; m_idx above holds each character's segment or -1, so at most 8 characters are
	/// handled.
	/// </summary>
	Vector3[][] m_sqr = InitSqr();	//橋の下敷き

	static Vector3[][] InitSqr() {
		Vector3[][] array = new Vector3[BNUM - 1][];
		for (int i = 0; i < array.Length; ++i)
			array[i] = new Vector3[4];
		return array;
	}

	//初期化
	public CBridge() {
		Init();
	}

	//四角の中にあるか
	public bool InSquare(Vector3[] sqr, Vector3 p) {
		// Splits the quad into the triangles (0,1,2) and (2,3,0) and passes each through
		// tkTriangleScale with 1.2 before the tkInTriangleY test.
		Vector3[] sq = new Vector3[3];	//サイズ調整用ワーク
		sq[0] = sqr[0];
		sq[1] = sqr[1];
		sq[2] = sqr[2];
		dq_wind_forUnity.tkTriangleScale(sq, sq, 3, 1.2f);
		if (dq_wind_forUnity.tkInTriangleY(p, sq)) {
			return true;
		}
		
		sq[0] = sqr[2];
		sq[1] = sqr[3];
		sq[2] = sqr[0];
		dq_wind_forUnity.tkTriangleScale(sq, sq, 3, 1.2f);
		if (dq_wind_forUnity.tkInTriangleY(p, sq)) {
			return true;
		}

		return false;
	}
	//橋を回転
	public void SetBridgeRotationX(Vector3[] bpos, BRIDGEINFO[] inf, int[] idx, int num) {
		// For each character on a segment, builds a roll amount from its signed sideways distance
		// and spreads it along the bones with a fading falloff. It blends this with a second
		// spread centred on the neighbouring segment, clamps the sum, rolls the inner bones about
		// X, then moves the character up or down by the tilt.
		Vector3 p0, p1, p2;		//橋頭，橋尾，キャラ
		Vector3 v0, v1, v2;
		float[] prpndclr = new float[8];	//垂線の長さ
		float a;	//角度
		float r;	//パーセント
		float len;	//距離割合
		int i, j;
		float[] work = new float[BNUM];	//合成結果

		for (j = 0; j < num; ++j) {
			if (idx[j] < 0)
				continue;
			
			float[] work1 = new float[BNUM];	//足し合わせ用バッファ（偶数のやつ）
			float[] work2 = new float[BNUM];	//足し合わせ用バッファ（奇数のやつ）
			//点と線分の距離の２乗で足場を判定
			p0 = bpos[idx[j]];
			p0.y = 0;
			p1 = bpos[idx[j]+1];
			p1.y = 0;
			p2 = inf[j].pos;
			p2.y = 0;

			prpndclr[j] = dq_wind_forUnity.tkPerpendicularLength(p0, p1, p2);	//キャラから橋に対して引いた垂線の長さ

			//左右判定もやっとく
			v0 = p1 - p0;
			v1 = p2 - p0;
			v2 = Vector3.Cross(v0, v1);		//半時計回り=->足が外に出ている
			// This sign lets the side of the segment the character stands on decide the roll
			// direction.
			if (v2.y < 0) {	//符号反転
				prpndclr[j] = -prpndclr[j];
			}

			//角度（パーセント）
			a = -0.314f * (prpndclr[j] / 42);	//時計回りが要素として正

			//角度調整
			{
				// The roll amount a grows linearly with the signed offset: 42 units out gives
				// -0.314, and 21 units gives -0.157.
				float mg, dis0, dis1;
				float[] b1, b2;
				int id;
				
				b1 = work1;	//偶数=～
				b2 = work2;	//奇数=～

				dis0 = (p1 - p0).magnitude;
				dis1 = (p2 - p0).magnitude;
				len = dis1 / dis0;	//長さのわりあい

				// len is how far along the segment the character stands, as a fraction of the
				// segment's length; past the middle the second spread is centred one segment
				// forward, otherwise one segment back.
				if (len > 0.5f ) {	//前半(1歩目を1番とする)=->息子の方向へ進んでて，橋は逆回転してほしい=->idx[j]の方面をいじる
					id = idx[j] + 1;
				} else {	//後半(1歩目を1番とする)=->父の方向へ進んでて，橋は逆回転してほしい=->idx[j]+1の方面をいじる
					id = idx[j] - 1;
				}

				r = a;	//初期値 

				//側面中央からの角度差
				mg = Mathf.Abs((idx[j] + 1) - (float)m_born_num / 2);
				mg = (float)(m_born_num - 1) / 2 - mg;
				mg /= (float)(m_born_num - 1) / 2;
				
				/// ドラ本体 ///
				r *= mg;
				b1[idx[j]] += r;
				b1[idx[j] + 1] += r;
				
				//後ろも
				mg = Mathf.Abs(m_born_num - (idx[j]));
				// The falloff runs |m_born_num - idx| - 2 steps, e.g. 11 for idx 10 of 23; each
				// step divides r by 1.15 and adds it one bone further out on both sides, skipping
				// indexes past either end.
				mg -= 2/* ドラ本体の部分 */;
				
				for (i = 0; i < mg; ++i) {
					r /= 1.15f;	//たす量を小さくする
					if (idx[j]-i-1 >= 0 ) {
						b1[idx[j]-i-1] += r;
					}
					if (idx[j]+i+2 < m_born_num) {
						b1[idx[j]+i+2] += r;
					}
				}
				
				/// もう片方 ///
				if (id > 0 && id < m_born_num - 1) {
					//偶数=～
					r = a;	//初期値
					
					//側面中央からの角度差
					mg = Mathf.Abs((id + 1) - (float)m_born_num / 2);
					// Same weighting as above, but with m_born_num/2 in place of (m_born_num-1)/2.
					mg = (float)m_born_num / 2 - mg;
					mg /= (float)m_born_num / 2;
					
					/// ドラ本体 ///
					r *= mg;
					b2[id] += r;
					b2[id + 1] += r;

					//後ろも
					mg = Mathf.Abs(m_born_num - (id));
					mg -= 2/* ドラ本体の部分 */;

					for (i = 0; i < mg; ++i) {
						r /= 1.15f;	//たす量を小さくする
						if (id-i-1 >= 0 ) {
							b2[id-i-1] += r;
						}
						if (id+i+2 < m_born_num) {
							b2[id+i+2] += r;
						}
					}
				}
				//合成
				len = 1.0f - Mathf.Abs(len - 0.5f); //特異点からの距離で補完

				// The weight 1-|len-0.5| is 1 at the segment's middle, giving pure b1, and 0.5 at
				// either end, giving an even mix with b2; the end bones are never written, so they
				// stay unrolled.
				for (i = 1; i < m_born_num - 1; ++i) {
					work[i] += Mathf.Lerp(b2[i], b1[i], len);
				}
			}
		}

		/// 角度補正 ///
		for (i = 0; i < m_born_num; ++i ) {
			if ( work[i] > 0.2f ) {	//0.2 -> 約12°
				work[i] = 0.2f;
			}
			if (work[i] < -0.2f) {
				work[i] = -0.2f;
			}
		}

		/// 回転処理
		for (j = 1; j < m_born_num - 1; ++j) {
			// Only bones 1..m_born_num-2 get a new roll; the X of the two end bones keeps the
			// value read at setup.
			Vector3 euler = m_born_euler[j];
			a = work[j];
			euler.x = a;	
			m_born_euler[j] = euler;			
			m_born[j].localRotation = CalculateRot(j);	//回転を反映
		}

		/// 上下コントロール ///
		for (j = 0; j < num; ++j) {
			if (idx[j] == -1)
				continue;

			//オイラー→ラジアン
			Vector3 euler = m_born_euler[idx[j]];
			// The character follows the tilted deck: it is moved by the sine of its segment's roll
			// times its signed sideways distance.
			r = Mathf.Sin(euler[0]);	//角度からサインを取得（百分率）			
			inf[j].pos.y += r * prpndclr[j];
		}
	}
	//キャラがどこに乗っているか判定
	public int GetOnBoard(Vector3 p) {
		// Returns the deck segment under p, or -1. The search radius is three times the first
		// segment's length, compared squared. The first bone within it starts a window of up to
		// six quads, capped at the last segment, which are tested with InSquare in order.
		int ret = -1;
		int i;	//ループ用
		int s;	//始点
		int e;	//終端
		float dis = 0;

		//タイル一枚サイズによるキャラの有効範囲を算出
		Vector3 v0 = Conversion.ToDQ8Pos(m_born[0].position);	//座標系は右手系固定なのでZ座標の反転は考えないでいい
		Vector3 v1 = Conversion.ToDQ8Pos(m_born[1].position);
		v0 = v0 - v1;

		/// 矩形の長さ調整はここで ///
		v0 = v0 * 3.0f;

		dis = v0[0] * v0[0] + v0[1] * v0[1] + v0[2] * v0[2];	//長さ

		//始点を決める
		for ( i = 0; i < (m_born_num - 2); ++i ) {
			v0 = Conversion.ToDQ8Pos(m_born[i].position);
			v1 = v0 - p;			
			if ( (v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) < dis ) {	//右手系->回り込みを防ぐために三角形を使用しない->判定エリアは長方形にしない
				break;
			}
		}

		// No bone among the first m_born_num-2 was close enough.
		if ( i == (m_born_num - 2) ) {
			return -1;
		}
		
		s = i;
		
		e = s + 6;
		if ( e > m_born_num-1 ) {
			e = m_born_num - 1;
		}
		
		for ( i = s; i < e; ++i ) {
			if ( InSquare(m_sqr[i], p) ) {	//四点判定
				ret = i;
				break;
			}
		}


		return ret;
	}
	
	//止まっているか
	public bool IsStop() {
		Vector3 v0;
		int i;	//ループ用
		
		for ( i = 2; i < (m_born_num - 3); ++ i ) {	//端から２番目は外部要因に移動することがあるため，セキュリティチェック
			m_node[i].GetVelocity(out v0);	//速度の成分のみの判定
			// Only bones 2..m_born_num-4 are checked. A bone counts as still while (int)(v.y*10)
			// is 0, that is while |v.y| is below 0.1: 0.09 passes and 0.1 fails.
			if ( ((int)(v0.y*10.0f)) != 0 )	{
				return false;
			}
		}

		return true;
	}

	//橋を動かす
	public void Move() {
		int i;
		Vector3 pos;

		// Forces are cleared before the ropes update, and the nodes are stepped after; only deck
		// nodes are cleared and stepped, since the hanging nodes are fixed.
		for (i = 0; i < m_born_num; ++i) {
			m_node[i].InitForce();	//力を初期化
		}

		for (i = 0; i < m_rope_num; ++i) {
			m_rope[i].Update();
		}

		for (i = 0; i < m_born_num; ++i) {	
			m_node[i].Update();	//質点を更新
			m_node[i].GetPosition(out pos);	//D8s位置を取得
			pos[0] = 0.0f;	//X除去
			m_born[i].localPosition = m_born_initial_pos[i] + Conversion.DQ8ToUnityPos(pos);	//位置をUnityでセット
		}
		
		// With nobody aboard and the chain settled, the bones return to their rest pose, the bone
		// handles are dropped and Update stops moving the bridge.
		if ( m_num == 0 ) {
			if ( IsStop() ) {
				ExcludeControl();
				m_stat = BRG_NULL;
			}
		}
	}
	//橋を押す
	public void Push(int idx, float amp) {
		int i, num;
		Vector3 p;

		if ( !setup_flg ) {
			return;
		}
		
		/// 橋が端に行くと落ちた時に速度がゼロにならない ///
		if ( idx < 0 || idx >= (m_born_num - 1) ) {
			return;
		}
		
		// Sets the spread width: with 23 bones, idx 11 gives (11-0)/2 = 5 steps and idx 3 gives
		// (11-8)/2 = 1.
		num = m_born_num / 2 - Mathf.Abs( idx - (m_born_num / 2) );
		num /= 2;
		
		p = Vector3.zero;
		
		// With 23 bones this is -0.0875 before amp is applied, a downward velocity since +y is up
		// in node space.
		p.y = -(-0.1125f*m_born_num+2.675f);	//速度の調整(数値が小さい->ゆらゆら->デフォルト状態でおもしろいのは-0.1125fと2.675fのとき)
		
		p.y *= amp;
		m_node[idx].AddVelocity(p);	//プレイヤー座標下２点の速度を調整
		m_node[idx+1].AddVelocity(p);

		for ( i = 0; i < num; ++i) {
			p[1] /= 1.2f;	//たす量を小さくする
			// Index 0 and the last node are fixed, so the spread never reaches them.
			if ( idx-i-1 > 0 )	{
				m_node[idx-i-1].AddVelocity(p);
			}
			if ( idx+i+2 < m_born_num-1)	{
				m_node[idx+i+2].AddVelocity(p);
			}
		}
	}
	//制御先を設定
	public bool ResetCtrlFrame(dqCScene scene) {
		// Picks the part named m_bridge_name that is nearest the controlled character, among up to
		// 8 found in the active maps. If that part is already controlled, returns true without
		// refetching bones; otherwise the old bridge is released and bones b1, b2, … of its "hasi"
		// piece are collected.
		CMap[] amap = new CMap[32];	//読み込まれているマップ
		int numactive;	//読み込まれているマップの数
		CMapParts lparts = null;	//一番近い橋
		CMapParts[] parts = new CMapParts[8];	//見つかった橋
		int numparts = 0;	//見つかった橋の数
		Vector3 mp, lp;
		float dis = 0.0f;

		CCharacter2 chara = scene.GetControlChara();
		if ( chara == null ) {
			return false;
		}

		numactive = scene.GetActiveMap(amap, 32);
		if ( numactive <= 0 ) {
			return false;
		}

		if ( m_bridge_name == null ) {
			return false;
		}

		for ( int j = 0; j < numactive; ++j ) {
			// Each map may add at most the remaining capacity, written after the entries already
			// found.
			numparts += amap[j].GetPlaceParts(m_bridge_name, parts, 8 - numparts, numparts);
			if ( numparts >= 8 ) {
				break;
			}
		}
		
		if ( numparts == 0 ) {
			return false;
		}

		//一番近い橋を求める
		mp = chara.GetPosition();
		float mdis = 100000000.0f;
		for ( int i = 0; i < numparts; ++i ) {
			lp = parts[i].GetPosition();
			dis = (mp - lp).sqrMagnitude;
			if ( dis < mdis ) {
				lparts = parts[i];
				mdis = dis;
			}
		}

		if ( lparts == null ) {
			return false;
		}

		//同一橋チェック
		if ( m_controlling_parts == lparts ) {
			return true;
		}
		
		//新しく動かす橋
		m_controlling_parts = lparts;
		// ChangeControl runs ExcludeControl while the old bones are still held, so they are put
		// back to their old initial pose before the arrays below are overwritten.
		ChangeControl(lparts);

		/// ここから，ドラえもんの骨を取得する ///
		CMapPiece part = lparts.SearchPiece("hasi");
		if ( !part ) {
			return false;
		}
		Transform b0 = part.unityNode;
		if ( !b0 ) {
			return false;
		}
		
		m_born_num = 0;
		while (m_born_num < BNUM)
		{
			// The first missing name ends the list, so only an unbroken run from b1 is used.
			m_born[m_born_num] = Utility.FindTransform(b0, "b" + (m_born_num+1));	//骨をセット
			if (!m_born[m_born_num]) {
				break;
			}
			m_born_euler[m_born_num] = Conversion.ToDQ8Rot(m_born[m_born_num].localEulerAngles);	//オイラー角

			m_born_initial_pos[m_born_num] =  m_born[m_born_num].localPosition;	//初期位置
			m_born_initial_rot[m_born_num] = m_born[m_born_num].localRotation;	//初期回転

			++m_born_num;
		}

		if ( m_born_num <= 0 ) {
			return false;
		}

		return true;
	}

	//初期化
	public void Init() {
		m_bridge_name = string.Empty;
		m_stat = BRG_NULL;
		setup_flg = false;
		
		setup_flg = false;	//準備不完了
		
		m_born_num = 0;
		m_node_num = 0;
		m_rope_num = 0;

		for (int i = 0; i < BNUM; ++i) {
			m_born[i] = null;
		}
	}
	//セットアップ
	public void SetUp(CMap map, string bridge_name, dqCScene scene) {
		int i;	//ループ用
		Vector3 vt;
		int n0, n1;

		if ( map == null ) {
			return;
		}
		if ( bridge_name == null ) {
			return;
		}	
		if ( scene == null ) {
			return;
		}
		
		// ExcludeControl runs first, so ResetCtrlFrame never takes its same-bridge shortcut here
		// and always fetches bones.
		m_bridge_name = bridge_name;

		//現在制御しているものを解除
		ExcludeControl();
		
		//最も近い橋を探す
		if (!ResetCtrlFrame(scene)) {
			return;
		}
		
		/// ここから，D8Sの初期化 ///

		m_node_num = m_born_num * 2;	//ドラえもんの骨の数は偶数である前提
		m_rope_num = m_node_num - 1;

		//質点をセット
		for ( i = 0; i < m_born_num; ++i )	{	//ドラ本体
			n0 = i;
			n1 = i + m_born_num;	//n0をD8s空間で浮かせたもの
		
			//足場
			//各質点の位置，速度，重量を設定
			vt = new Vector3((i*16), 0, 0);	//X座標をドラえもんの骨に合わせる
			m_node[n0].SetPosition(vt);		//位置
			vt = Vector3.zero;
			m_node[n0].SetVelocity(vt);		//速度
			m_node[n0].SetMass(5);		//重量
			m_node[n0].SetMass2(0);			//近似重量
			
			//両端はどちらの方向にも移動させない
			if (i == 0 || i == m_born_num-1) {
				m_node[n0].SetFix(true);
			} else {
				m_node[n0].SetFix(false);
			}
			
			//つるし天井
			vt.Set((i*16), 6, 0);	//-z：奥，+y：上，-y：下
			m_node[n1].SetPosition(vt);		//位置
			vt = Vector3.zero;
			m_node[n1].SetVelocity(vt);		//速度
			m_node[n1].SetMass(1);		//重量
			m_node[n1].SetMass2(0);			//近似重量
			m_node[n1].SetFix(true);		//この質点は固定する
		}

		//ばねをセット
		for ( i = 0; i < m_born_num-1; ++i ) {	//床
			m_rope[i].Connect(m_node[i], m_node[i+1]);
			m_rope[i].SetSpring(192.0f);	//ばね係数->多すぎるとまともに稼働しないから注意
		}
		
		for ( i = 0; i < m_born_num; ++i ) {	//つるしとの間
			// Hanger ropes follow the m_born_num-1 deck ropes, so with 23 bones they occupy
			// indexes 22..44.
			int spnum = m_born_num + i - 1;
			m_rope[spnum].Connect(m_node[i], m_node[i+m_born_num]);
			m_rope[spnum].SetSpring(12.4f);
		}

		//とりあえず質点の位置を補正して一度動かしておく
		Move();

		setup_flg = true;
	}
	//更新
	public void Update() {
		if (!setup_flg) {
			return;
		}
		
		if ( m_stat == BRG_NULL) {
			return;
		}

		Move();
	}
	//リセット
	public void Reset() {
		setup_flg = false;
	}
	
	//当たり判定
	public void OnChara(BRIDGEINFO[] inf, int num, dqCScene scene) {
		int i;
		Vector3[] p0;
		Vector3 wv0 = Vector3.zero;
		Vector3 wv1, wv2;

		float tf = Conversion.ToDQ8PosY(0.04155f);	//ドラ骨がいくらか低く設定されているから，それを打ち消す

		p0 = new Vector3[BNUM];
		
		if (scene == null) {
			return;
		}

		if (!setup_flg) {
			return;
		}		
		
		//足場ID再取得
		if ( !ResetCtrlFrame(scene) ) {
			return;
		}
		
		//足場を取得(D8s座標)
		for (i = 0; i < m_born_num; ++i)
		{
			p0[i] = Conversion.ToDQ8Pos(m_born[i].position);	//座標系は右手系固定なのでZ座標の反転は考えないでいい
		}
		
		for ( i = 0; i < (m_born_num - 1); ++i ) {
			Vector3[] sp = { p0[i], p0[i + 1] };
			// Each quad surrounds one segment with a width of 150, and GetOnBoard reads these
			// quads.
			dq_wind_forUnity.tkCreateSquareFromSegment(m_sqr[i], sp, 150.0f);	//ゆるゆるなので橋の幅と見た目と合わない可能性がある
		}
		
		//乗った位置取得
		for ( i = 0; i < num; ++i ) {
			Vector3 ppos = inf[i].pos;	//プレイヤーの座標		
			ppos.y -= tf;	//この補正を行わないと貫通によって上下反転する
			// num must not exceed 8, the length of m_idx and h.
			m_idx[i] = GetOnBoard(ppos);
		}
		
		m_num = 0;	//乗っている数
		for ( i = 0; i < num; ++i ) {
			if (m_idx[i] != -1) {
				m_num++;
			}
		}
		
		// m_stat is only raised here; Move lowers it again.
		if ( m_num > 0 ) {
			m_stat = BRG_MOVE;
		}

		Vector3 p;
		float[] h = new float[8];

		for ( i = 0; i < num; ++i ) {
			if (m_idx[i] < 0) {	//外れている		
				inf[i].on = false;
			} else {
				wv0 = p0[m_idx[i]];		//橋全体の両端座標(DQ8)
				wv1 = p0[m_idx[i]+1];	//橋全体の左側の橋座標(DQ8)
				wv2 = inf[i].pos;		//キャラの座標(DQ8)
				wv2.y -= tf;	//めり込み防止用補正

				dq_wind_forUnity.tkPerpendicularFoot(out p, wv0, wv1, wv2);	//板上のキャラからの垂線の足の座標を取得(y成分はいらない)
				h[i] = p.y;	
				
				//当たり判定判定
				if (inf[i].pos.y > (h[i] - 16) && inf[i].pos.y < (h[i] + 16)) {	//+-16px以内なら乗っていると判定するか
					//ここまで来たら当たっているので，当たった板の座標へ移動
					inf[i].pos.y = h[i] + tf;	//垂直座標を反映(めり込み回避)
					inf[i].velo.y = 0;			//垂直巣迂度を0にする。0にしないと，力が加算されて徐々に移動してしまう
					inf[i].on = true;
				} else {
					inf[i].on = false;
				}
			}		
		}
		//回転(回転は重力と並列的に加えられる)。板の下にキャラが来るとぷるぷるする。　-> yプレイヤーの速度を反転するとあんどおよろし
		SetBridgeRotationX(p0, inf, m_idx, num);
		
		for ( i = 0; i < num; ++i ) {	//乗ったときになる
			if (inf[i].on && inf[i].swing) {
				Push(m_idx[i], inf[i].swing_amp);
			}
		}
	}
	
	public int GetStatus() {
		return m_stat;
	}

	// オイラー角 -> 四元数
	//回転するインデックス
	Quaternion CalculateRot(int index) {
		return Conversion.DQ8ToUnityRot(m_born_euler[index]); 
	}

	void ResetBorn() {
		for (int i = 0; i < m_born.Length; ++i) {
			if(m_born[i]) {
				m_born[i].localPosition = m_born_initial_pos[i];
				m_born[i].localRotation = m_born_initial_rot[i];
			}
		}
	}

	void ExcludeControl() {
		if(!m_controlling_parts) {
			return;
		}

		ResetBorn();
		
		//ボーンの取得をクリアする
		for (int i = 0; i < m_born.Length; ++i) {
			m_born[i] = null;
		}

		m_controlling_parts = null;
	}

	void ChangeControl(CMapParts parts) {
		ExcludeControl();
		m_controlling_parts = parts;
	}
}

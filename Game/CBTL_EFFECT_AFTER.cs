// 戦闘エフェクト残像処理

//----------------------------------------------------------------
public class SW_RECT
{
	/// <summary>
	/// Screen-space rectangle: x, y is the position, w, h the size and u, v the texture
	/// coordinates. Copy overwrites all six values from the source.
	/// </summary>
	public int x, y;
	public int w, h;
	public int u, v;
	
	public SW_RECT()
	{
	}
	
	public void Copy(SW_RECT src)
	{
		x = src.x;
		y = src.y;
		w = src.w;
		h = src.h;
		u = src.u;
		v = src.v;
	}
}

public class SW_RGBA
{
	public int	r, g, b, a;
	/// <summary>
	/// Every channel defaults to 128 when it is omitted. CSWordAfterEffect uses 128 on all four
	/// channels as its neutral colour.
	/// </summary>
	public SW_RGBA(int pr = 128, int pg = 128, int pb = 128, int pa = 128)
	{
		Set(pr, pg, pb, pa);
	}
	public void Set(int pr, int pg, int pb, int pa)
	{
		r = pr; g = pg; b = pb; a = pa;
	}
	public void Copy(SW_RGBA src)
	{
		r = src.r;
		g = src.g;
		b = src.b;
		a = src.a;
	}
}

/// <summary>
/// Trail between two frames. Each Step stores the world positions of f1 and f2 in the ring buffers
/// point/point2. CreatPointList smooths them into out1/out2. Draw shortens the trail as time_rate
/// falls. Initialize must run before StartEffect, because the arrays and num_max_point are only set
/// there.
/// </summary>
public class CSWordAfterEffect
{
	//データ入出力
	public mgCFrame f1, f2;					//どこの場所情報を使うか？

	public UnityEngine.Vector3[] point;
	public UnityEngine.Vector3[] point2;
	public UnityEngine.Vector3[] out1;
	public UnityEngine.Vector3[] out2;

	public SW_RGBA color1 = new SW_RGBA(128, 128, 128, 128);
	public SW_RGBA color2 = new SW_RGBA(128, 128, 128, 128);
	public int inter_point;

	public int total_point;

	public int texture_block;
	public mgCTexture tex;					//テクスチャ

	public int tu;							//テクスチャ座標ｕｖ
	public int tv;
	public int tw;
	public int th;

	public SW_RECT uv = new SW_RECT();

	//データ管理用
	public int num_max_point;				//座標バッファの限界最大数
	public int num_now_point;				//現在の座標管理数
	public int now_count;					//現在の書き込み位置

	public int last_set_count;				//描画時、最後にセットした場所

	public bool frame_flag;					//フレーム取得判断
	public int point_len;					//トレイルの長さ
	public int deray_time;

	public float time_rate;
	public float time_d_rate;

	//コンストラクタ
	public CSWordAfterEffect()
	{
	}

	/// <summary>
	/// The ring buffer fills backwards. The slot at now_count is written, then now_count steps down
	/// and wraps to the last slot. With 4 slots starting at 3, writes go to 3, 2, 1, 0, 3 and so
	/// on. num_now_point stops growing at num_max_point.
	/// </summary>
	protected void AddPoint(sceVu0FVECTOR pos, sceVu0FVECTOR pos2)
	{
		point[now_count] = (UnityEngine.Vector3)pos;
		point2[now_count] = (UnityEngine.Vector3)pos2;

		last_set_count = now_count;			//最後にセットした数を記録

		if (num_now_point < num_max_point)
		{
			num_now_point++;
		}

		now_count--;
		if (now_count < 0)
		{
			now_count = num_max_point - 1;
		}
	}

	//総ポイント数取得
	public int GetTotalPointNum()
	{
		return total_point;
	}

	//Ｘ－ｚ平面ポイント１取得
	public UnityEngine.Vector3[] GetInterPoint1()
	{
		return out1;
	}

	//Ｘ－ｚ平面ポイント２取得
	public UnityEngine.Vector3[] GetInterPoint2()
	{
		return out2;
	}

	//3D座標配列の作成
	public void CreatPointList()
	{
		if (!frame_flag)
		{
			return;
		}

		if (num_now_point <= 0)				//座標が一つもない
		{
			return;
		}

		// total_point comes only from the out1 pass. The count returned by the out2 pass is not
		// used.
		total_point = dq_btleffect.CreatSmoothPassSW(out1, point, num_now_point, inter_point, last_set_count, num_max_point);

		dq_btleffect.CreatSmoothPassSW(out2, point2, num_now_point, inter_point, last_set_count, num_max_point);
	}

	//３Ｄ残像軌道開始
	public void StartEffect(mgCFrame frm1, mgCFrame frm2, int len, int frm_time, int deray)
	{
		f1 = frm1;
		f2 = frm2;
		point_len = len;
		deray_time = deray;
		frame_flag = true;
		time_rate = 1.0f;
		// After the delay, time_rate falls from 1 to 0 in frm_time steps. For example, frm_time 20
		// gives 0.05 per Step.
		time_d_rate = 1f / frm_time;

		//３Ｄポイント積み込みイニシャライズ
		total_point = 0;					//現在の総ポイント数を算出
		num_now_point = 0;					//記録更新されている頂点バッファの数
		// Both indices start at the last slot, so the first AddPoint writes the end of the buffer.
		now_count = num_max_point - 1;
		last_set_count = num_max_point - 1;
	}

	// 色調設定
	public void SetColor(int r, int g, int b, int a, int r2, int g2, int b2, int a2)
	{
		color1.r = r;
		color1.g = g;
		color1.b = b;
		color1.a = a;

		color2.r = r2;
		color2.g = g2;
		color2.b = b2;
		color2.a = a2;
	}

	// 3D残像描画
	public void Draw()
	{
		if (!IsDraw())
		{
			return;
		}

		// The visible length shrinks with time. point_len 32 at time_rate 0.5 gives 16 points,
		// clamped to total_point.
		int point_num = (int)(point_len * time_rate);

		if (point_num > total_point)
		{
			point_num = total_point;
		}

		if (point_num <= 0)
		{
			return;
		}

		// ---- ポリゴン描画 ----
		mgCDrawManager mgr = mglib.mgGetDrawManager();
		mgCDrawPrim prim = mgr.BeginDrawPrim();
		mgCDrawPrim pm = prim;

		pm.AlphaBlendEnable(true);
		pm.AlphaBlend(2);
		pm.AlphaTestEnable(true);
		pm.AlphaTest(1, 0);
		pm.ZMask(1);
		pm.Bilinear(1);

		// テクスチャ有無を判定する
		if (tex)
		{
			pm.TextureMapEnable(true);
		}
		else
		{
			pm.TextureMapEnable(false);
		}

		pm.Coord(1);
		pm.Shading(1);

		pm.DepthTestEnable(true);
		pm.DepthTest(2);

		pm.Begin(4);

		// テクスチャセット
		if (tex)
		{
			pm.Texture(tex);
		}

		float		alpha = time_rate;
		// Alpha drops linearly from time_rate towards 0 over point_num points.
		float		col_d_rate = (time_rate / point_num);
		int			u;
		float       uu=0;

		if (!tex)
		{
			// テクスチャ無し
			for (int count = 0; count < point_num; count++)
			{
				alpha -= col_d_rate;
			}
		}
		else
		{
			uu = tu;
			// The u coordinate advances evenly across the texture width. tw 63 over 16 points
			// gives about 3.94 per point, starting at tu.
			float hh = (float)tw / (float)point_num;

			for (int count = 0; count < point_num; count++)
			{
				u = (int)uu;
				uu += hh;

				alpha -= col_d_rate;
			}
		}
		pm.End();
	}

	// 処理
	public void Step()
	{
		if (!frame_flag)
		{
			return;
		}

		// フレームの有無判定
		if (!f1 || !f2)
		{
			return;
		}

		// 2つのフレームの座標を保存
		UnityEngine.Vector3 pos;
		f1.GetWorldPosition0(out pos);
		UnityEngine.Vector3 pos2;
		f2.GetWorldPosition0(out pos2);
		AddPoint((sceVu0FVECTOR)pos, (sceVu0FVECTOR)pos2);

		// While the delay counts down, positions are still recorded, but time_rate is not reduced.
		if(deray_time>0)
		{
			deray_time--;
			return ;
		}

		time_rate -= time_d_rate;

		// 時間切れで終了
		if (time_rate <= 0.0f)
		{
			// Clearing frame_flag stops sampling, and it makes IsDraw and CreatPointList return
			// early.
			frame_flag = false;
		}
	}

	// テクスチャ設定
	public void SetTexture(int t_block, mgCTexture t, int u, int v, int w, int h)
	{
		texture_block = t_block;
		tex = t;
		tu = u;
		tv = v;
		// tw and th store the size minus one, so w 64 becomes 63.
		tw = w - 1;
		th = h - 1;
		// Setting a texture resets both colours to 128 on every channel.
		color1.r = color1.g = color1.b = color1.a = 128;
		color2.r = color2.g = color2.b = color2.a = 128;
	}

	public void Clear()
	{
		frame_flag = false;
		f1 = f2 = null;
	}

	// 描画できるかどうか
	public bool IsDraw()
	{
		if (!frame_flag)
		{
			return false;
		}

		// 座標が一つもない
		if (num_now_point <= 0)
		{
			return false;
		}

		// This repeats Draw's length calculation, so IsDraw is true exactly when Draw would have
		// at least one point.
		int point_num = (int)(point_len * time_rate);

		//時間が終わり？
		if (point_num > total_point)
		{
			point_num = total_point;
		}

		if (point_num <= 0)
		{
			return false;
		}

		return true;
	}

	public void Initialize(mgCStack mem, int max_num, int inter_num)
	{
		f1 = f2 = null;

		point	= new UnityEngine.Vector3[max_num];
		point2	= new UnityEngine.Vector3[max_num];
		// Each smoothed array holds max_num * inter_num * 2 entries. For example, max_num 32 with
		// inter_num 4 gives 256.
		out1	= new UnityEngine.Vector3[max_num * (inter_num * 2)];
		out2	= new UnityEngine.Vector3[max_num * (inter_num * 2)];

		color1.r = 96;
		color1.g = 64;
		color1.b = 48;
		color1.a = 128;
		color2.r = 64;
		color2.g = 48;
		color2.b = 32;
		color2.a = 64;

		tex = null;

		num_max_point = max_num;			//座標バッファの限界最大数
		inter_point = inter_num;

		total_point = 0;					//現在の総ポイント数を算出
		num_now_point = 0;					//記録更新されている頂点バッファの数
		now_count = max_num - 1;
		last_set_count = max_num - 1;

		//残像設定
		frame_flag = false;
		time_rate = 0.0f;
		time_d_rate = 0.0f;
		deray_time = 0;
		// The trail length defaults to 32 points until StartEffect sets it.
		point_len = 32;
	}
}

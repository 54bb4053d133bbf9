using UnityEngine;

/// <summary>
/// Entry in a fixed table of FIRE_RASTER_NUM records, reset by CFireRaster.Initialize.
/// </summary>
public class CFireRasterData : CppClass
{
	public Vector3 pos;
	public float width;
	public int cnt;
	public int max_cnt;
	public CFireRasterData()
	{
		Initialize();
	}

	public void Initialize()
	{

	}
}


public class CFireRaster : CppClass
{
	private const int FIRE_RASTER_NUM = 20;

	private bool enable;
	private Vector3 cr_pos;

	/// <summary>
	/// glare用
	/// </summary>
	public mgCTexture work_tex;


	public CFireRasterData[] Data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CFireRaster()
	{
		Initialize();
	}

	/// <summary>
	/// 機能の有効無効化
	/// </summary>
	/// <param name="flag"></param>
	public void SetEnableFlag(bool flag)
	{
		enable = flag;
	}

	/// <summary>
	/// 機能の有効無効
	/// </summary>
	/// <returns>有効無効</returns>
	public bool GetEnableFlag()
	{
		return enable;
	}

	/// <summary>
	/// テクスチャ設定
	/// </summary>
	/// <param name="tex">to be set up</param>
	public void SetTexture(mgCTexture tex)
	{
		if (!tex)
		{
			return;
		}
		work_tex = tex;
		// The work texture is set to TCC = 0 whenever it is assigned here.
		work_tex.TEX0.TCC = 0;
	}

	/// <summary>
	/// 発生座標設定
	/// </summary>
	/// <param name="p"></param>
	public void SetCreatePos(sceVu0FVECTOR p)
	{
		this.cr_pos = (Vector3)p;
	}

	/// <summary>
	/// ステップ処理
	/// </summary>
	public void Step()
	{

	}

	/// <summary>
	/// 描画処理
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="scale"></param>
	public void Draw(sceVu0FVECTOR pos, sceVu0FVECTOR scale)
	{
		
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// The table is allocated once and reused; later calls only reset its entries.
		if (Data == null)
		{
			this.Data = mg_memory.NEW_TABLE<CFireRasterData>(null, FIRE_RASTER_NUM);
		}

		this.enable = true;

		mg_calc.mgZeroVectorW(out this.cr_pos);

		for (int i = 0; i < FIRE_RASTER_NUM; i++)
		{
			this.Data[i].Initialize();
		}
	}
}

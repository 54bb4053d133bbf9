/// <summary>
/// Holds sky settings filled in by the map_effect script handlers. The per-slot names and rotations
/// use SKY_NUM entries indexed by sky id. The animation lists hold up to SKY_ANIME_NUM entries,
/// with anm_sky and anmb_sky storing each entry's sky id. Rotations are in radians.
/// </summary>
public class MAP_SKY_INFO : CppClass
{
	public bool mirror_off;	//鏡像反転を行わない（特殊な場所で使用）

	/// <summary>
	/// Sky_bg
	/// </summary>
	public string sky_bg;
	public float sky_bg_height;

	/// <summary>
	/// 空デザイン画像名
	/// </summary>
	public string[] img = new string[map_effect.SKY_NUM];

	//Skyリソース
	public string[] sky = new string[map_effect.SKY_NUM];
	public float[] sky_rot = new float[map_effect.SKY_NUM];

	//太陽リソース
	public string[] sun = new string[map_effect.SKY_NUM];

	//skybフラットリソース
	public string[] skyb = new string[map_effect.SKY_NUM];
	public float[] skyb_rot = new float[map_effect.SKY_NUM];


	public int[] anm_sky = new int[CMapSky.SKY_ANIME_NUM];
	public string[] anm_frame = new string[CMapSky.SKY_ANIME_NUM];
	public float[] anm_rot = new float[CMapSky.SKY_ANIME_NUM];


	//skyfbアニメーション
	public int[] anmb_sky = new int[CMapSky.SKY_ANIME_NUM];
	public string[] anmb_frame = new string[CMapSky.SKY_ANIME_NUM];
	public float[] anmb_rot = new float[CMapSky.SKY_ANIME_NUM];
}

/*
 * Animates a light rate that dims a battle map and brightens it again. SetEnv stores the time of
 * day and whether a map exists; LightAnimeSet reads both, sets the lower bound for the chosen
 * darkness level and can call Start. Step, called once per frame, lowers light_rate toward that
 * bound while switch_flg is 1 and raises it back to 1.0 after End sets it to 2. GetLightRate
 * reports 1.0 whenever no map is enabled.
 */
using UnityEngine;

public class CMapLightAnime{

	/*
	 * フィールド
	 */
	protected float		time;				// 内部時刻
	protected bool		map_enable_flg;		// マップ有り無しフラグ
	protected sbyte		switch_flg;			// 処理切り替えフラグ
	protected BTLMAP_LIGHT_ANIM anime_type;	// アニメ種別
	protected float		light_rate;			// 光度
	protected float		limmit_light_rate_min;	//光度下限
	protected float		limmit_light_rate_max;	//光度上限
	
	/*
	 * コンストラクタ
	 */
	public CMapLightAnime()
	{
	}

	//-----------------------------------------------------------------------------
	/**
	 * @brief 時間とマップ有無を指定して初期化を行う
	 * @param t 0.0～24.0
	 */
	//-----------------------------------------------------------------------------
	public void SetEnv( float t, bool map_enable )
	{
		time = t;
		map_enable_flg = map_enable;
	}

	//-----------------------------------------------------------------------------
	/**
	 * @brief	フレームカウント
	 */
	//-----------------------------------------------------------------------------
	public void Step()
	{
		if( !map_enable_flg ) return;	// マップが無効なら何もしない

		if( switch_flg != 0 ){
			switch( anime_type ){
				case BTLMAP_LIGHT_ANIM.DARK_0:	//50%0.5f
				case BTLMAP_LIGHT_ANIM.DARK_1:	//35%0.35f
				case BTLMAP_LIGHT_ANIM.DARK_2:	//5%0.05f
					//暗く
					if( switch_flg == 1 && light_rate > limmit_light_rate_min ){
						// Each step removes a tenth of the range, e.g. min 0.5 gives 0.05 per
						// step, so 1.0 falls to 0.5 in 10 steps.
						light_rate -= (1-limmit_light_rate_min)/10;
						if( light_rate < limmit_light_rate_min ){
							light_rate = limmit_light_rate_min;
						}
					}
					//明るく
					if( switch_flg == 2 ){
						if( light_rate < 1.0f ){
							// Brightening is three times slower than darkening: min 0.5 gives
							// about 0.0167 per step, so about 30 steps. One increment can take
							// light_rate past 1.0; the next Step clamps it.
							light_rate += (1-limmit_light_rate_min)/30;
						}else{
							// Reaching 1.0 ends the animation, and Step does nothing more until
							// Start or End sets the flag again.
							switch_flg = 0;
							light_rate = 1.0f;
						}
						
					}
					break;
				default:
					break;
			}
		}
	}
	//-----------------------------------------------------------------------------
	/**
	 * @brief	light_rate をもとめる
	 */
	//-----------------------------------------------------------------------------
	public float GetLightRate()
	{
		if( !map_enable_flg ) return 1.0f;	// マップが無効なら何もしない
		return light_rate;
	}

	public void LightAnimeSet( BTLMAP_LIGHT_ANIM animetype = BTLMAP_LIGHT_ANIM.DARK_0 , int st = 1 )
	{
		bool light_anime_valid = true;
		// Only times from 8 up to, but not including, 20 allow the animation; 19.9 passes and 20
		// is rejected.
		if( (time >= 20) || (time < 8) ){ light_anime_valid = false; }	// 夜だったら無効にする
		if( !map_enable_flg ){ light_anime_valid = false; } 			// マップがなければ、アニメを行わない

		if( !light_anime_valid ) return;	// 光のアニメ設定を行わない

		// 光のアニメ設定
		switch( animetype ){
			case BTLMAP_LIGHT_ANIM.DARK_0:	//50%
				limmit_light_rate_min = 0.50f;
				limmit_light_rate_max = 1.0f;
				break;
			case BTLMAP_LIGHT_ANIM.DARK_1:	//35%
				limmit_light_rate_min = 0.35f;
				limmit_light_rate_max = 1.0f;
				break;
			case BTLMAP_LIGHT_ANIM.DARK_2:	//5%
				limmit_light_rate_min = 0.05f;
				limmit_light_rate_max = 1.0f;
				break;
		}
		// 動作開始フラグのセット
		if( st == 1 )
			Start();
	}
	//-----------------------------------------------------------------------------
	/**
	 * @brief	実行開始フラグのセット
	 */
	//-----------------------------------------------------------------------------
	public void Start()
	{
		switch_flg = 1;
	}
	//-----------------------------------------------------------------------------
	/**
	 * @brief	実行終了フラグのセット
	 */
	//-----------------------------------------------------------------------------
		public void End()
	{
		switch_flg = 2;
	}

	//-----------------------------------------------------------------------------
	/**
	 * @brief	初期化処理
	 */
	//-----------------------------------------------------------------------------
	public void Initialize()
	{
		// After this, map_enable_flg is false, so Step and GetLightRate stay inert until SetEnv
		// enables the map.
		time							= 0;
		map_enable_flg					= false;
		switch_flg						= 0;
		anime_type						= BTLMAP_LIGHT_ANIM.DARK_0;
		light_rate						= 1.0f;
		limmit_light_rate_min			= 0.5f;
		limmit_light_rate_max			= 1.0f;
	}

}

/// <summary>
/// カラーパレット
/// </summary>
public class CMPARTS_PALLET : CMPARTS_ANIMEBASE
{
	/// <summary>
	/// Selects how GetPallet writes out the palette: PALET_GET_PURE overwrites the caller's values,
	/// and PALET_GET_MUL scales them. Any other value leaves the caller's array untouched.
	/// </summary>
	public enum ePALET_GETMODE:int{
		PALET_GET_PURE = 0,
		PALET_GET_MUL,
	}

	public enum ePALLET_ARRAY_ID:int{
		PALET_ID_NEXT = 0, // NEXT側
		PALET_ID_CHNG, // 画面の切り替え時(どちらでもない状態)
	}

	// アニメ情報
	protected CPROG_ANIME	m_anime_info;

	/// <summary>
	/// Holds one factor per eMENU_COLOR_ID channel. Init sets every entry to 1.0, so a fresh
	/// palette leaves colours unchanged under PALET_GET_MUL.
	/// </summary>
	protected float[]	m_pallet = new float[(int)eMENU_COLOR_ID.MENU_COLID_MAX];

	/// <summary>
	/// 初期化処理
	/// </summary>
	public CMPARTS_PALLET()
	{
		Init();
	}
	
	/// <summary>
	/// 不透明度をセット
	/// </summary>
	/// <param name="a"></param>
	public void SetAlpha(float a)
	{
		m_pallet[(int)eMENU_COLOR_ID.MENU_COLID_ALP] = a;
	}

	/// <summary>
	/// 不透明度を取得
	/// </summary>
	/// <returns></returns>
	public float GetAlpha()
	{
		return m_pallet[(int)eMENU_COLOR_ID.MENU_COLID_ALP];
	}

	/// <summary>
	/// カラーパレットをセット
	/// </summary>
	/// <param name="color_id"></param>
	/// <param name="v"></param>
	public void SetPallet(eMENU_COLOR_ID color_id, float v)
	{
		// An id that is negative or at or past MENU_COLID_MAX is silently ignored rather than
		// throwing.
		if(color_id < 0)		{	return;	}
		if(eMENU_COLOR_ID.MENU_COLID_MAX <= color_id)	{	return;	}

		m_pallet[(int)color_id] = v;
	}

	/// <summary>
	/// カラーパレットをセット
	/// </summary>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	/// <param name="a"></param>
	public void SetPallet(float r, float g, float b, float a)
	{
		// The red component goes into the MENU_COLID_BGN slot, so this overload and the
		// single-channel setter write the same slots.
		SetPallet(eMENU_COLOR_ID.MENU_COLID_BGN, r);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_GRE, g);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_BLU, b);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_ALP, a);
	}

	/// <summary>
	/// カラーパレットを取得
	/// </summary>
	public void GetPallet(float[] tbl, ePALET_GETMODE get_mode = ePALET_GETMODE.PALET_GET_PURE)
	{
		if(get_mode == ePALET_GETMODE.PALET_GET_PURE)
		{
			// tbl must have at least MENU_COLID_MAX entries.
			for(int i = 0; i < (int)eMENU_COLOR_ID.MENU_COLID_MAX; i++)
				tbl[i] = m_pallet[i];
		}
		else if(get_mode == ePALET_GETMODE.PALET_GET_MUL)
		{
			// Multiplies per channel, so a caller value of 0.8 with a palette entry of 0.5 becomes
			// 0.4.
			for(int i = 0; i < (int)eMENU_COLOR_ID.MENU_COLID_MAX; i++)
				tbl[i] *= m_pallet[i];
		}
	}

	/// <summary>
	/// アニメ情報を初期化
	/// </summary>
	public void InitAnime()
	{
		m_anime_info.m_type = eMPARTS_PALANIME.PALANIME_NONE;
	}

	/// <summary>
	/// アニメ情報をセット
	/// </summary>
	public void SetAnimeInfo(int id, eMPARTS_PALANIME _type)
	{
		m_anime_info.m_type = _type;

		// Reset first so that types without a case below keep a parameter of 0.
		m_anime_info.m_param_c = 0;

		switch(m_anime_info.m_type)
		{
			case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100:		m_anime_info.m_param_c = 15;	break;
			case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_50:
				m_anime_info.m_param_c = 15;
				// Unlike the full-range blink, this variant also drops alpha to 0.5 as soon as it
				// is set.
				SetAlpha(0.5f);
			break;

			case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_DYING:	// HP==危険側
			case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_PINCHI:	// HP==ピンチ側
				m_anime_info.m_param_c = 15;
			break;

			// 癒しの輝き
			case eMPARTS_PALANIME.PALANIME_HEAL_RECOVERY_STS:
				m_anime_info.m_param_c = (short)(5 * menu_draw_info.menu_draw_info_move_def_animecnt);
			{
				// Because t equals 5 × the default anime count, ct * t is always π/4, so sin gives
				// about 0.707. That makes f about 0.859 and f2 about 1.212: red is dimmed while
				// green and blue are boosted, and alpha is left as is.
				float t = m_anime_info.m_param_c;
				float ct = 3.1415927f/(4 * (5 * menu_draw_info.menu_draw_info_move_def_animecnt));

				float f = 1.0f - 0.2f * Conversion.sinf(ct * t);
				float f2 = 1.0f + 0.3f * Conversion.sinf(ct * t);

				SetPallet(eMENU_COLOR_ID.MENU_COLID_BGN, f);
				SetPallet(eMENU_COLOR_ID.MENU_COLID_GRE, f2);
				SetPallet(eMENU_COLOR_ID.MENU_COLID_BLU, f2);
			}
			break;

			default:
				break;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		// Order matters: base state is reset first, then all channels return to 1.0, then any
		// palette animation is cleared.
		base.Init ();
		for(int i = 0; i < (int)eMENU_COLOR_ID.MENU_COLID_MAX; i++)
			m_pallet[i] = 1.0f;

		InitAnime();
	}
}

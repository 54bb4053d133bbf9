/*
 * Two static helpers. eff_obj builds and evaluates a quadratic curve through sample points.
 * map_effect runs a sky config script through CScriptInterpreter, and its tag handlers write into
 * a MAP_SKY_INFO. LoadSkyPack stores that target in a static field before running the script, so
 * the handlers write into whichever object was passed to the most recent call.
 */
using UnityEngine;



public static class eff_obj
{
	static eff_obj()
	{
	}


	public static void create_intp_matrix(ref Matrix4x4 mat, Vector4 p0, Vector4 p1, Vector4 p2, Vector4 p3)
	{
		// This symmetric matrix maps weights (t², t, 1) to (1−t)², 2t(1−t) and t², the quadratic
		// weights for the first, middle and last column of rwork.
		Matrix4x4 ccmat = Conversion.Matrix(
			1.0f, -2.0f, 1.0f, 0.0f,
			-2.0f, 2.0f, 0.0f, 0.0f,
			+1.0f, 0.0f, 0.0f, 0.0f,
			+0.0f, 0.0f, 0.0f, 0.0f);

		Vector4 pp0 = new Vector4();
		mg_calc.mgSubVector(out pp0, p0, p1);
		mg_calc.mgAddVector(ref pp0, p1);
		mg_calc.mgSubVector(ref pp0, p2);
		mg_calc.mgVu0ScaleVector(out pp0, pp0, 0.5f);
		
		Vector4 h0pp0;
		mg_calc.mgAddVector(out h0pp0, p1, pp0);
		
		Matrix4x4 rwork = Matrix4x4.identity;
		rwork.SetColumn(0, p0);
		rwork.SetColumn(1, h0pp0);
		rwork.SetColumn(2, p1);
		mg_calc.mgMulMatrix(out mat, rwork, ccmat);

		float dist_01 = mg_calc.mgDistVector((Vector3)p0, (Vector3)h0pp0);
		float dist_12 = mg_calc.mgDistVector((Vector3)p1, (Vector3)h0pp0);
		// The split parameter is the share of the path past the middle point. For example, dist_01
		// = 3 and dist_12 = 1 give t = 0.25, stored in mat[0,3] for intp_spline.
		float t = dist_12 / (dist_01 + dist_12);

		mat[0, 3] = t;
	}

	public static void intp_spline(float t, ref Matrix4x4 mat, out Vector4 p)
	{
		// Remaps t so that 0.5 lands on the stored split m. With m = 0.25, t = 0.25 becomes 0.125
		// and t = 0.75 becomes 0.625.
		if (t < 0.5f)
		{
			t = mat[0, 3] * t / 0.5f;
		}
		else
		{
			t = (1.0f - mat[0, 3]) * (t - 0.5f) / 0.5f + mat[0, 3];
		}

		Vector4 wt = new Vector4(t * t, t, 1.0f, 0.0f);
		mg_calc.mgApplyMatrix(out p, mat, wt);
	}
}



public static class map_effect
{
	/// <summary>
	/// Maps script tag names to handlers. Each handler pops its arguments from the stack in the
	/// order shown in its body.
	/// </summary>
	public static SPI_TAG_PARAM[] tag =
	{
		new SPI_TAG_PARAM( "SKY_IMG", _SKY_IMG ),
		new SPI_TAG_PARAM( "SKY_MDS", _SKY_MDS ),
		new SPI_TAG_PARAM( "SKY_ANIME", _SKY_ANIME ),
		new SPI_TAG_PARAM( "SUN_MDS", _SUN_MDS ),

		new SPI_TAG_PARAM( "SKYB_MDS", _SKYB_MDS ),
		new SPI_TAG_PARAM( "SKYB_ANIME", _SKYB_ANIME ),
		new SPI_TAG_PARAM( "SKY_BG", _SKY_BG ),
		new SPI_TAG_PARAM( "SKY_MIRROR_OFF", _SKY_MIRROR_OFF ),
		new SPI_TAG_PARAM( "SKY_BG_HEIGHT", _SKY_BG_HEIGHT ),
	};

	private static MAP_SKY_INFO skyInfo;
	/// <summary>
	/// マップの空アニメ数
	/// </summary>
	private static int skyAnmNum;
	private static int skybAnmNum;

	public const int SKY_NUM = 4;


	/// <summary>
	/// 読込初期処理
	/// </summary>
	/// <param name="info"></param>
	/// <param name="cfg"></param>
	/// <param name="size"></param>
	public static void LoadSkyPack(ref MAP_SKY_INFO info, BytePtr cfg, int size)
	{
		skyInfo = info;
		// The animation counters reset before the empty-input check, so an empty config still
		// clears them.
		skyAnmNum = 0;
		skybAnmNum = 0;

		if (cfg.isNull || (size == 0))
		{
			return;
		}

		CScriptInterpreter skyCfg = new CScriptInterpreter();
		skyCfg.SetTag(tag);

		skyCfg.SetScript(cfg, size);
		skyCfg.Run();
	}


	private static bool CheckSkyID(int id)
	{
		// Valid ids are 0 to SKY_NUM − 1, that is 0–3.
		if ((id < 0) || (SKY_NUM <= id))
		{
			return false;
		}
		return true;
	}




	private static int _SKY_IMG(SPI_STACK st, int n)
	{
		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			// A bad id returns 0 before the remaining arguments are read, leaving skyInfo
			// untouched.
			return 0;
		}

		string name = strinput.spiGetStackString(st++);

		// A null name keeps the previous value; the handlers below do the same.
		if (name != null)
		{
			skyInfo.img[id] = name;
		}
		
		return 1;
	}


	private static int _SKY_MDS(SPI_STACK st, int n)
	{
		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			return 0;
		}

		// ファイル名コピー
		string name = strinput.spiGetStackString(st++);

		if (name != null)
		{
			skyInfo.sky[id] = name;
		}


		// 姿勢
		skyInfo.sky_rot[id] = (float)strinput.spiGetStackFloat(st++) * Mathf.PI / 180.0f;

		
		
		return 1;
	}


	private static int _SUN_MDS(SPI_STACK st, int n)
	{
		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			return 0;
		}

		string name = strinput.spiGetStackString(st++);

		if (name != null)
		{
			skyInfo.sun[id] = name;
		}

		return 1;
	}


	private static int _SKYB_MDS(SPI_STACK st, int n)
	{
		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			return 0;
		}

		string name = strinput.spiGetStackString(st++);

		if (name != null)
		{
			skyInfo.skyb[id] = name;
		}

		skyInfo.skyb_rot[id] = (float)strinput.spiGetStackFloat(st++) * Mathf.PI / 180.0f;
		
		return 1;

	}


	private static int _SKY_BG(SPI_STACK st, int n)
	{
		string name = strinput.spiGetStackString(st++);
		if (name != null)
		{
			skyInfo.sky_bg = name;
		}
		
		return 1;
	}


	private static int _SKY_ANIME(SPI_STACK st, int n)
	{
		// Entries append at the next free slot. Tags beyond 16 are ignored, and a bad id does not
		// use up a slot.
		if (skyAnmNum >= CMapSky.SKY_ANIME_NUM)
		{
			return 0;
		}

		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			return 0;
		}

		skyInfo.anm_sky[skyAnmNum] = id;

		string name = strinput.spiGetStackString(st++);
		if (name != null)
		{
			skyInfo.anm_frame[skyAnmNum] = name;
		}

		skyInfo.anm_rot[skyAnmNum] = (float)strinput.spiGetStackFloat(st++) * Mathf.PI / 180.0f;
		
		++skyAnmNum;
		
		return 1;
	}


	private static int _SKYB_ANIME(SPI_STACK st, int n)
	{
		if (skybAnmNum >= CMapSky.SKY_ANIME_NUM)
		{
			return 0;
		}

		int id = strinput.spiGetStackInt(st++);
		if (!CheckSkyID(id))
		{
			return 0;
		}

		skyInfo.anmb_sky[skybAnmNum] = id;

		string name = strinput.spiGetStackString(st++);
		if (name != null)
		{
			skyInfo.anmb_frame[skybAnmNum] = name;
		}
		skyInfo.anmb_rot[skybAnmNum] = (float)strinput.spiGetStackFloat(st++) * Mathf.PI / 180.0f;
		
		++skybAnmNum;
		
		return 1;
	}

	private static int _SKY_MIRROR_OFF(SPI_STACK st, int n)
	{
		// The tag's presence alone sets the flag; no argument is read.
		skyInfo.mirror_off = true;

		return 1;
	}

	private static int _SKY_BG_HEIGHT(SPI_STACK st, int n)
	{
		// The height is stored as given, with no unit conversion.
		skyInfo.sky_bg_height = (float)strinput.spiGetStackFloat(st++);
		
		return 1;
	}
};

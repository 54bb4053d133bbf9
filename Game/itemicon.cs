/*
 * Maps item numbers to icon sprites in an NGUI atlas and returns texture coordinates for them. An
 * item number goes through itemdata.GetItemIconNo to an index into item_icon_name. The sprite of
 * that name is then looked up in the atlas of the UISprite on a prefab instance. The prefab
 * resource is loaded and unloaded by path through NGUIResource. The instance is created once by
 * CreateItemIconPrefab and kept in a static field until DestroyItemIcon, and GetItemIconTexXYWH
 * needs that instance to exist.
 */
using UnityEngine;
using System.Runtime.InteropServices;		// DLLImport用

// アイテムアイコン関連定義
public static class itemicon
{
	/// <summary>
	/// This resource path is the key for NGUIResource loading and unloading and for creating the
	/// instance.
	/// </summary>
	public const string	ITEM_ICON_PREFAB_PATH		= "NGUI/Renkin/Renkin_Item";
	public const string	ITEM_ICONPACK_PATH			= "menu/item_ic.tm2pak";
	public const string ITEM_ICON_FILEPATH			= "menu/itemicon.img";
	/// <summary>
	/// Evaluates to 1024*32/4 = 8192.
	/// </summary>
	public const int	ITEMICON_THRDBUFF			= 1024*32/4;		/* オープン時に使用 */
	/// <summary>
	/// Icon size in pixels per side, which feeds ITEMICON_BUFFSIZE.
	/// </summary>
	public const int    ICONTEX_GW					= 32;				/* アイテムアイコン横サイズ */
	public const int    ICONTEX_GH					= 32;				/* アイテムアイコン縦サイズ */
	/// <summary>
	/// 32 * 32 * 4 = 4096.
	/// </summary>
	public const int	ITEMICON_BUFFSIZE			= ICONTEX_GW * ICONTEX_GH * 4;
	
	// アイコンのスプライト名
	private static string[] item_icon_name = new string[] {
	"_001_hinokinobou",
	"_002_heishinoken",
	"_003_dounoken",
	"_004_haganenoken",
	"_005_platinumsword",
	"_006_madorominoken",
	"_007_hayabusanoken",
	"_008_hayabusanokenkai",
	"_009_zombiekiller",
	"_010_zombiebastard",
	"_011_doragonkiller",
	"_012_doragonslayer",
	"_013_hubukinoken",
	"_014_kisekinoken",
	"_015_kisekinokenkai",
	"_016_bastardsword",
	"_017_haguremetalnoken",
	"_018_morohanoturugi",
	"_019_morohanoturugikai",
	"_020_hurubitaken",
	"_021_ryuuzinnoken",
	"_022_ryuuzinounoturugi",
	"_023_rapier",
	"_024_templarsword",
	"_025_zigokunosaber",
	"_026_seiginnorapier",
	"_027_datenshinorapier",
	"_028_lightshamshir",
	"_029_shippuunorapier",
	"_030_bronzeknife",
	"_031_daggerknife",
	"_032_dokuganoknife",
	"_033_assassindagger",
	"_034_koorinoyaiba",
	"_035_dokubari",
	"_036_killerpierce",
	"_037_koakumanoknife",
	"_038_swordbreaker",
	"_039_eagledagger",
	"_040_tetunoyari",
	"_041_hollylance",
	"_042_longspear",
	"_043_vartisan",
	"_044_battlefork",
	"_045_sazinnoyari",
	"_046_daemonspear",
	"_047_eiyuunoyari",
	"_048_metalkingnoyari",
	"_049_boomerang",
	"_050_highboomerang",
	"_051_yaibanoboomerang",
	"_052_metalwing",
	"_053_wingedge",
	"_054_twinswallow",
	"_055_honoonoboomerang",
	"_056_ishinoono",
	"_057_tetunoono",
	"_058_kingaxe",
	"_059_moonaxe",
	"_060_sanzokunoono",
	"_061_kinnoono",
	"_062_battleaxe",
	"_063_haounoono",
	"_064_konbou",
	"_065_ookiduchi",
	"_066_ookanaduchi",
	"_067_warhunmer",
	"_068_warhunmerkai",
	"_069_dummy",
	"_070_megatonhunmer",
	"_071_ikarinotekkyuu",
	"_072_hakainotekkyuu",
	"_073_ibaranomuchi",
	"_074_kawanomuchi",
	"_075_hebikawanomuchi",
	"_076_chaincross",
	"_077_doragontail",
	"_078_haganenomuchi",
	"_079_akumanomuchi",
	"_080_busterwhip",
	"_081_guringumnomuchi",
	"_082_tetunokama",
	"_083_dummy",
	"_084_hunsainooonata",
	"_085_zanmatou",
	"_086_zigokunoookama",
	"_087_haganenokama",
	"_088_madoushinotue",
	"_089_ikazuthinotue",
	"_090_tenbatunotue",
	"_091_magumanotue",
	"_092_dummy",
	"_093_mahuuzinotue",
	"_094_roonstaff",
	"_095_hukkatunotue",
	"_096_magicalmace",
	"_097_dummy",
	"_098_crossbow",
	"_099_bigbowgun",
	"_100_shortbow",
	"_101_odinbow",
	"_102_keironnoyumi",
	"_103_erosunoyumi",
	"_104_nunonohuku",
	"_105_touzokunokoshimino",
	"_106_tabibitonohuku",
	"_107_sutetekopantu",
	"_108_odorikonohuku",
	"_109_kawanokoshimaki",
	"_110_kawanodress",
	"_111_kishidannohuku",
	"_112_kegawanoponchyo",
	"_113_mikawashinohuku",
	"_114_bunnysuit",
	"_115_silknobustier",
	"_116_mahounobikini",
	"_117_spangledress",
	"_118_osyarenabest",
	"_119_magicalskirt",
	"_120_hikarinodress",
	"_121_yaminokoromo",
	"_122_dummy",
	"_123_abunaibustier",
	"_124_shinpinobustier",
	"_125_jessicanohudangi",
	"_126_kawanoyoroi",
	"_127_urokonoyoroi",
	"_128_kusarikatabira",
	"_129_seidounoyoroi",
	"_130_tetunomuneate",
	"_131_tetunoyoroi",
	"_132_kamenokoura",
	"_133_haganenoyoroi",
	"_134_ginnomuneate",
	"_135_dancingmale",
	"_136_silvermale",
	"_137_doragonmale",
	"_138_mahounoyoroi",
	"_139_zombiemale",
	"_140_atudenoyoroi",
	"_141_yaibanoyoroi",
	"_142_platinummale",
	"_144_shinpinoyoroi",
	"_145_dummy",
	"_146_gigantarmor",
	"_147_mirrorarmor",
	"_148_haguremetalyoroi",
	"_149_ryuuzinnoyoroi",
	"_150_metalkingnoyoroi",
	"_151_kinunorobe",
	"_152_leathermant",
	"_153_yasuraginorobe",
	"_154_mahounohoui",
	"_155_mizunohagoromo",
	"_156_kenzyanorobe",
	"_157_tenshinorobe",
	"_158_velvetmant",
	"_159_gurennorobe",
	"_160_princessrobe",
	"_161_doragonrobe",
	"_162_onabenohuta",
	"_163_kawanotate",
	"_164_urokonotate",
	"_165_silvertray",
	"_166_kitonshield",
	"_167_seidounotate",
	"_168_kishidannotate",
	"_169_tetunotate",
	"_170_lightshield",
	"_171_whiteshield",
	"_172_haganenotate",
	"_173_mahounotate",
	"_174_doragonshield",
	"_175_dummy",
	"_176_tikaranotate",
	"_177_seizyonotate",
	"_178_boneshield",
	"_179_mirrorshield",
	"_180_orgashield",
	"_181_mizukagaminotate",
	"_182_oooyabunnotate",
	"_183_hametunotate",
	"_184_shinigaminotate",
	"_185_megaminotate",
	"_186_ryuuzinnotate",
	"_187_metalkingnotate",
	"_188_bandanna",
	"_189_kawanoboushi",
	"_190_hairband",
	"_191_tongariboushi",
	"_192_haneboushi",
	"_193_turban",
	"_194_ginnokamikazari",
	"_195_usamimiband",
	"_196_ishinoboushi",
	"_197_tetukabuto",
	"_198_kegawanohood",
	"_199_bronzecap",
	"_200_sangonokamikazari",
	"_201_captainhat",
	"_202_tetukamen",
	"_203_kazenoboushi",
	"_204_platinumhead",
	"_205_magicalhat",
	"_206_shiawasenoboushi",
	"_207_satanhelm",
	"_208_kingslimenokanmuri",
	"_209_mislilehelm",
	"_210_shippuunobandanna",
	"_211_intellihat",
	"_212_dummy",
	"_213_tiryokunokabuto",
	"_214_ironheadgire",
	"_215_mougyuuhelm",
	"_216_ougonnotiara",
	"_217_greathelm",
	"_218_phantommask",
	"_219_dokuronokabuto",
	"_220_ryuuzinnokabuto",
	"_221_taiyounokanmuri",
	"_222_metalkinghelm",
	"_223_dummy",
	"_224_hayatenoring",
	"_225_hoshihuruudewa",
	"_226_tikaranoyubiwa",
	"_227_kinnoyubiwa",
	"_228_inorinoyubiwa",
	"_229_inotinoyubiwa",
	"_230_megaminoyubiwa",
	"_231_gospelring",
	"_232_inotinobracelet",
	"_233_gouketunoudewa",
	"_234_kinnobracelet",
	"_235_dummy",
	"_236_dummy",
	"_237_mamorinoruby",
	"_238_powerbelt",
	"_239_intellimegane",
	"_240_ikarinotattoo",
	"_241_slimepierce",
	"_242_akumanoshippo",
	"_243_amitights",
	"_244_garterbelt",
	"_245_madamnoyubiwa",
	"_246_kinnorosary",
	"_247_dummy",
	"_248_sociallyring",
	"_249_dokuronoyubiwa",
	"_250_mayokenoseiin",
	"_251_mezamashiring",
	"_252_mangetunoring",
	"_253_riseinoring",
	"_254_hagennoring",
	"_255_hadokunoring",
	"_256_superring",
	"_257_dummy",
	"_258_dummy",
	"_261_yakusou",
	"_262_dokukeshisou",
	"_263_mangetusou",
	"_264_zyouyakusou",
	"_265_tokuyakusou",
	"_266_bannougusuri",
	"_267_tyoubannougusuri",
	"_268_iyashigusa",
	"_269_kitukegusa",
	"_270_zyoudokukeshisou",
	"_271_tokudokukeshisou",
	"_272_tukinomegumi",
	"_273_okashinakusuri",
	"_274_sekaizyunoha",
	"_275_sekaizyunoshizuku",
	"_276_amorenomizu",
	"_277_chimeranotubasa",
	"_278_seisui",
	"_279_mahounoseisui",
	"_280_elfnonomigusuri",
	"_281_bakudaniwanokakera",
	"_282_kenzyanoishi",
	"_283_dummy",
	"_284_tikaranotane",
	"_285_subayasanotane",
	"_286_mamorinotane",
	"_287_kashikosanotane",
	"_289_inotinokinomi",
	"_290_hushiginakinomi",
	"_291_tiisanamedal",
	"_292_dummy",
	"_293_touzokunokagi",
	"_294_mahounokagi",
	"_295_saigonokagi",
	"_296_orihalkon",
	"_297_usaginoshippo",
	"_298_hushiginatambourine",
	"_300_dummy",
	"_301_baumlennosuzu",
	"_302_kinkai",
	"_303_tetunokugi",
	"_304_ushinohun",
	"_305_doragonnohun",
	"_306_ganen",
	"_307_dummy",
	"_308_seizyanohai",
	"_309_koumorinohane",
	"_310_manzyuunokawa",
	"_311_oishiimilk",
	"_312_rennetnokona",
	"_313_akaikabi",
	"_314_mizukusanokabi",
	"_315_gokuzyounokabi",
	"_316_hutuunocheese",
	"_317_dummy",
	"_318_karakuchicheese",
	"_319_gekikaracheese",
	"_320_tyoukaracheese",
	"_321_dummy",
	"_322_tumetaicheese",
	"_323_koorinocheese",
	"_324_kogoerucheese",
	"_325_kagayakucheese",
	"_326_dummy",
	"_327_dummy",
	"_328_dummy",
	"_329_dummy",
	"_330_dummy",
	"_331_iyashinocheese",
	"_332_behomaracheese",
	"_333_tenshinocheese",
	"_334_katikaticheese",
	"_335_yawarakacheese",
	"_336_hubahubacheese",
	"_337_harikiricheese",
	"_338_dummy",
	"_339_suisyoudama",
	"_340_otokonodougubukuro",
	"_341_jessicanotegami",
	"_342_seidoukishidannoyubiwa",
	"_343_sekaitizu",
	"_344_venusnonamida",
	"_345_tukikagenoharp",
	"_346_hukakinemurinokona",
	"_347_tokagenoekisu",
	"_348_dummy",
	"_349_algonheart",
	"_350_daialgonhreat",
	"_351_mahounokagami",
	"_352_taiyounokagami",
	"_353_ishinoken",
	"_354_kulancepinel",
	"_355_sekaikekkaizensyuu",
	"_356_medinohukuro",
	"_357_hikarinokaizu",
	"_358_nooksou",
	"_359_shintyounotamashii",
	"_360_ankokutaizyunoha",
	"_361_kishidantyounoyubiwa",
	"_362_dummy",
	"_363_algonring",
	"_364_yamabikonohue",
	"_365_erossnomeno",
	"_366_koakumanomemo",
	"_367_doragonnomemo",
	"_368_touzokunomemo",
	"_369_morrymemo1",
	"_370_morrymemo2",
	"_371_morrymemo3",
	"_372_kakutouzyounokagi",
	"_373_shintyounotue",
	"_375_goldoube",
	"_376_silveroube",
	"_377_redoube",
	"_378_blueoube",
	"_379_greenoube",
	"_380_yelloeoube",
	"_381_purpleoube",
	"_382_monsterdouka",
	"_383_monsterginka",
	"_384_monsterkinka",
	"_143_banditmale",
	"_385_honoonotate",
	"_386_koorinotate",
	"_259_ryuunouroko",
	"_260_shiawasenokutu",
	"_288_skillnotane"
	};


	// アイテム番号を指定して、アイコンのスプライト名を取得する
	public static void GetIconSpriteName(ref string sprite_name, int item_no)
	{
		// The icon number is used directly as an array position, so it must be between 0 and
		// item_icon_name.Length - 1; a number outside that range throws IndexOutOfRangeException.
		int icon_no = itemdata.GetItemIconNo(item_no);		// パネル位置を取得する
		// Positions count entries in the order written, not by the number in each name: index 141
		// holds _142_..., but index 142 holds _144_..., and some numbers appear only at the end of
		// the table, so position and prefix agree only for the early entries.
		sprite_name = item_icon_name[icon_no];
	}

	/// <summary>
	/// The instance created from the prefab; it is null until CreateItemIconPrefab runs and again
	/// after DestroyItemIcon.
	/// </summary>
	private static GameObject	 itemIconPrefab = null;
	/// <summary>
	/// Fetched again from the instance's UISprite on every GetItemIconTexXYWH call, and cleared by
	/// DestroyItemIcon.
	/// </summary>
	private static UIAtlas		 itemIconAtlas = null;
	
	//==============================================
	// アイテムアイコンのプレハブ
	//==============================================
	// プレハブをロードする
	public static void LoadItemIconPrefab() {
		// Loading is skipped when NGUIResource already reports the path as loaded, so repeated
		// calls load it once.
		if (!IsLoadItemIconPrefab()) {
			NGUIResource.Instance.Load(ITEM_ICON_PREFAB_PATH);
		}
	}
	// プレハブがロード済みかチェックする
	public static bool IsLoadItemIconPrefab() {
		// Load state is tracked by NGUIResource per path, not by a field here.
		return NGUIResource.Instance.IsLoaded(ITEM_ICON_PREFAB_PATH);
	}
	// プレハブを削除する
	public static void DestroyItemIcon()
	{
		itemIconAtlas  = null;
		if (itemIconPrefab != null) {
			// Only the instance is destroyed; the loaded resource stays until
			// UnloadItemIconPrefab.
			NGUITools.Destroy(itemIconPrefab);
			itemIconPrefab = null;
		}
	}
	// プレハブをアンロードする
	public static void UnloadItemIconPrefab() {
		if (IsLoadItemIconPrefab()) {
			// Unloading is skipped when the path is not loaded.
			NGUIResource.Instance.Unload(ITEM_ICON_PREFAB_PATH);
		}
	}

	// プレハブからゲームオブジェクトを作成する
	public static void CreateItemIconPrefab()
	{
		// プレハブからゲームオブジェクトを生成する
		if (itemIconPrefab == null) {
			// The instance is created only when none exists, so repeated calls keep the same
			// object.
			itemIconPrefab = GUIUtility.CreatePrefabUI(null, ITEM_ICON_PREFAB_PATH, null, true);
		}
	}
	//==============================================
	// アイコンのテクスチャ情報を取得する
	//==============================================
	public static Texture GetItemIconTexXYWH(int item_no, 
		out float	x,
		out float	y,
		out float	w,
		out float	h)
	{
		// Requires CreateItemIconPrefab to have run, because itemIconPrefab must not be null here.
		itemIconAtlas = itemIconPrefab.GetComponent<UISprite>().atlas;
		string sprite_name = string.Empty;

		itemicon.GetIconSpriteName(ref sprite_name, item_no);
		// The sprite is found by name, so the table entry must match a sprite in the atlas.
		UIAtlas.Sprite grid_sprite_data = itemIconAtlas.GetSprite(sprite_name);

		// The atlas size in pixels is held as float, so the divisions below give fractions rather
		// than integer quotients.
		float atlas_w = itemIconAtlas.texture.width;
		float atlas_h = itemIconAtlas.texture.height;
		// x and w are the left and right edges as fractions of the atlas width, so w is a right
		// edge, not a width; e.g. outer xMin 64 and xMax 96 on a 256-wide atlas give x = 0.25 and
		// w = 0.375.
		x = (float)grid_sprite_data.outer.xMin / atlas_w;
		w = (float)grid_sprite_data.outer.xMax / atlas_w;
		// Vertical edges are flipped with 1 - value, so y comes from yMax and h from yMin; e.g.
		// yMin 32 and yMax 64 on a 256-high atlas give y = 0.75 and h = 0.875, with y below h.
		y = 1.0f - (float)grid_sprite_data.outer.yMax / atlas_h;
		h = 1.0f - (float)grid_sprite_data.outer.yMin / atlas_h;
		// The caller gets the whole atlas texture and uses the four values to pick out the icon.
		return itemIconAtlas.texture;
	}

}

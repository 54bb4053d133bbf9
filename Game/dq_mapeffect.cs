/// <summary>
/// Holds map-effect constants and helpers that classify placed-object ids as tree or grass and turn
/// them into an index and a resource path. get_place_obj_path calls CheckPlaceType and then
/// CheckTreeType or CheckGrassType to build the file name. CheckTreePos tests whether a tree lies
/// inside a horizontal cone in front of the camera, and angle_round folds an angle by counting
/// half-turns. The classifiers depend on the enum declaring each tree and grass id range in
/// ascending order.
/// </summary>
public static class dq_mapeffect
{

public const  float SHAKE_TREE_LODDIST1			=	(700f);
public const  float SHAKE_TREE_LODDIST2			=	(1200f);
public const  float SHAKE_TREE_LODVANISH		=	(11000f);
public const  float SHAKE_TREE_ANIMEDIST_RATE	=	(0.50f);
public const  int TREE_NUM						=	(512);
public const  int TREE_ASSIGN_NUM				=	(128);


//-----------------------------------------------------
// 木の揺れる計算用データ
//-----------------------------------------------------
public const  int  ROD_TREE_ST_HIGH			=	0;
public const  int  ROD_TREE_ST_LOW			=	1;
public const  int  ROD_TREE_ST_LOW2			=	2;



public const	int	LOD_TREE_CHARACTER_NUM			= 	4;

public const	int	F_POWDER_NUM					=  	6;
public const	int	F_POWDER2_NUM					=  	6;

public const	int	F_SMOKE_NUM						= 	30;
public const	int	F_SMOKE_DIV						=	1;
public const	float	F_SMOKE_DIV_F	= 1f;
public const	int	F_DUST_NUM						=	32;

public const	int	F_FIRE_DIV						=	32;
public const	int	F_FIRE_YURAGI_I					=	32;

public const	float	F_FIRE_YURAGI_F		= 32f;

public const int	TORCH_TAIL_FUNC_OFF		=	1;	// 炎の末尾処理 OFF

public const float	MAP_SCALE_ONEMETER		=	20f;




private static float[] fire_div_rate			= new float[]{	1.18f, 1.11f, 1.04f, 0.97f, 0.92f,
															0.88f, 0.82f, 0.73f, 0.68f, 0.63f,
															0.57f, 0.53f, 0.48f, 0.39f, 0.32f,
															0.25f, 0.20f, 0.15f, 0.13f, 0.10f, 0.07f, 0.04f, 0.02f, 0.01f,
															0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f,
															0.00f, 0.00f, 0.00f};

private static float[] fire_div_rate_22		= new float[]{	0.45f, 0.48f, 0.46f, 0.45f, 0.45f,
															0.43f, 0.43f, 0.42f, 0.38f, 0.30f,
															0.27f, 0.25f, 0.25f, 0.23f, 0.22f,
															0.21f, 0.20f, 0.15f, 0.13f, 0.10f,
															0.07f, 0.04f, 0.02f, 0.01f, 0.00f,
															0.00f, 0.00f, 0.00f, 0.00f, 0.00f,
															0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f};

private static float[] fire_div_rate_33		= new float[]{	0.26f, 0.30f, 0.30f, 0.30f, 0.20f,
															0.18f, 0.17f, 0.16f, 0.15f, 0.15f,
															0.14f, 0.14f, 0.14f, 0.13f, 0.13f,
															0.12f, 0.12f, 0.11f, 0.11f, 0.10f,
															0.07f, 0.04f, 0.02f, 0.01f, 0.00f,
															0.00f, 0.00f, 0.00f, 0.00f, 0.00f,
															0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f};


//-------------------------------
//	木揺らし情報の初期設定
//-------------------------------
public static void  InitTreeShakeInfo()
{

}


//-------------------------------
//	木揺らし情報の距離切り替え値
//-------------------------------
public static void  ChangeTreeLoadDist(	float	dist1 = SHAKE_TREE_LODDIST1,
										float	dist2 = SHAKE_TREE_LODDIST2,
										float	vanish_dist = SHAKE_TREE_LODVANISH)
{

}


//-------------------------------
//	木揺らしアニメ一時停止
//-------------------------------
public static void  PauseTreeAnime( bool f )
{

}


//
/* - 角度を丸める -------------------------------------------- */
//
public static float angle_round(float arg_angle)
{
	float	angle	= arg_angle;

	// k is the truncated count of whole mcs.SCE_PI in the input. Only odd counts are folded: the
	// angle is reduced below one sceVu0.SCE_TWOPI and then mirrored as SCE_TWOPI - angle.
	int	k	= (int)(arg_angle / (mcs.SCE_PI));

	if(		((k % 2) == 1) )
	{
		while( (sceVu0.SCE_TWOPI) < angle ) angle -= (sceVu0.SCE_TWOPI);

		angle = (sceVu0.SCE_TWOPI) - angle;
	}

	return angle;
}


// 地形物の地形判定
//
public static CHECK_PLACE_TYPE  CheckPlaceType( DQ_FP_PLACE_DATAID  place_id )
{
	// The default is NONE. The grass test runs after the tree test, so an id that matched both
	// would be reported as grass.
	CHECK_PLACE_TYPE	ret_type = CHECK_PLACE_TYPE.CHK_PLACE_T_NONE;

	// Ids from H1100 to H1199 inclusive count as trees here.
	if(place_id == DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE
	|| (DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_1 <= place_id && place_id <= DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_99 )
	|| (DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1100 <= place_id && place_id <= DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1199 )	)
	{
		ret_type = CHECK_PLACE_TYPE.CHK_PLACE_T_TREE;
	}

	if(place_id == DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS
	|| (DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS_1 <= place_id && place_id <= DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS_99 )	)
	{
		ret_type = CHECK_PLACE_TYPE.CHK_PLACE_T_GRASS;
	}

	return ret_type;
}


// 草木物で植物なしか
//
public static bool			CheckGrassNoneTree( DQ_FP_PLACE_DATAID	place_id )
{
	// This is true only for the H1100–H1199 range, which CheckPlaceType still reports as a tree.
	if(DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1100 <= place_id && place_id <= DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1199) return true;

	return false;
}


// 草木を判断
//
public static int 	CheckTreeType( DQ_FP_PLACE_DATAID	place_id )
{
	// Ids above H1199 give -1. Other ids become an offset from TREE_1, H-range ids an offset from
	// H1100, and plain TREE gives 0, so TREE, TREE_1 and TREE_H1100 all map to 0.
	if( place_id > DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1199 ) return (-1);

	 int	i = (int)place_id - (int)DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_1;

	if(CheckGrassNoneTree( place_id ))	i = (int)place_id - (int)DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE_H1100;

	if(place_id == DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE)	i = 0;

	return (i);
}


// 草木を判断
//
public static int 	CheckGrassType( DQ_FP_PLACE_DATAID	place_id )
{
	// This mirrors CheckTreeType for grass. Ids above GRASS_99 give -1, and both GRASS and GRASS_1
	// give 0.
	if( place_id > DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS_99 ) return (-1);


	int	i = (int)place_id - (int)DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS_1;

	if(place_id == DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_GRASS)	i = 0;

	return (i);
}


// 木物
public static int get_place_obj_path(out string path, DQ_FP_PLACE_DATAID place_id, bool adddir = true)
{
	CHECK_PLACE_TYPE	place_type = CheckPlaceType( place_id );
	int i;
	string workpath = null;

	if(place_type == CHECK_PLACE_TYPE.CHK_PLACE_T_TREE)
	{
		i = CheckTreeType( place_id );

		string workStr;
		// The number passed is 100 plus the tree index, so tree index 5 passes 105 to
		// dq_scene.GetNumber3.
		dq_scene.GetNumber3(out workStr, 100 + i);
		workpath = string.Concat("tree_", workStr);
	}

	// 草物
	if(place_type == CHECK_PLACE_TYPE.CHK_PLACE_T_GRASS)
	{
		i = CheckGrassType( place_id );

		// The grass index is made one-based, so GRASS_1 yields "grass1".
		workpath = string.Concat("grass", (i + 1));
	}

	// Both branches append ".chr", and only adddir adds the "map/place/" prefix. The method
	// returns 1 in every case.
	if(adddir)
	{
		path = "map/place/" + workpath+ ".chr";
	}
	else
	{
		path = workpath+ ".chr";
	}


	return (1);
}


// 木をはっきり見える／消えるの判定
//
public static bool 	CheckTreePos(UnityEngine.Vector3 nowdir, UnityEngine.Vector3 campos, UnityEngine.Vector3 treepos)
{
	UnityEngine.Vector3 	pos;
	float	value;

	mg_calc.mgVu0SubVector(out pos, treepos, campos);

	// Zeroing the y component drops height, so only the horizontal bearing from camera to tree
	// counts.
	pos[1] = 0f;
	mg_calc.mgVu0Normalize(out pos, pos);

	value = mg_calc.mgVu0InnerProduct(nowdir, pos);

	// If nowdir is unit length, the tree counts as visible only within about 65 degrees of it
	// (acos 0.42).
	if(value <= 0.42f )
	{
		return false;
	}

	return true;
}

} // public static class dq_mapeffect

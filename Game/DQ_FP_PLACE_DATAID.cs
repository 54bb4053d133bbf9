/// <summary>
/// Kind of a placed object at a function point (xmap reads it as a number). Trees and grass have
/// numbered variants in ranges: TREE_1..TREE_99, GRASS_1..GRASS_99, high trees H1100..H1199.
/// </summary>
public enum DQ_FP_PLACE_DATAID
{
	DQMAP_FP_PLACE_NONE			= 0,
	DQMAP_FP_PLACE_TREE			= 1,
	DQMAP_FP_PLACE_GRASS		= 2,
	DQMAP_FP_PLACE_TREE_1		= 1001,
	DQMAP_FP_PLACE_TREE_99		= 1099,
	DQMAP_FP_PLACE_TREE_H1100	= 1100,
	DQMAP_FP_PLACE_TREE_H1199	= 1199,
	DQMAP_FP_PLACE_GRASS_1		= 2001,
	DQMAP_FP_PLACE_GRASS_99		= 2099,
}

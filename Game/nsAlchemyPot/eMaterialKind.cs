namespace nsAlchemyPot
{
/// <summary>
/// The material slots of a recipe (DQ_RECIPE_INFO.material), first to third; MAX is the slot count.
/// </summary>
public enum eMaterialKind
{
	MATERIAL_KIND_1 = 0,
	MATERIAL_KIND_2,
	MATERIAL_KIND_3,
	MATERIAL_KIND_MAX,
}
}

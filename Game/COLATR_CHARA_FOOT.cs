/// <summary>
/// Footstep sound set of a floor polygon, passed on as the character's foot SE number. Default
/// (= NONE = 0) takes the map's default set.
/// </summary>
public enum COLATR_CHARA_FOOT
{
	Default = 0,
	NONE = Default,
	HeavyWood,
	Ice,
	Topo1,
	Topo2,
}

/// <summary>
/// Kinds of scene colliders a check includes, combined with |.
/// </summary>
[System.Flags]
public enum UNITY_COL_FLAG
{
	Map				= 1 << 0,
	Tree			= 1 << 1,
	Treasure		= 1 << 2,
	PlaceShip		= 1 << 3,
	SceneCharaAll	= 1 << 4,
	PartyTalk		= 1 << 5,
}

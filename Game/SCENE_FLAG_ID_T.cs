/// <summary>
/// Scenario bit flag ids (CScenario.GetBitFlag).
/// </summary>
public enum SCENE_FLAG_ID_T
{
	ID_6_0_1_TAIKENBAN_SENNREKI_CLEAR = 601,	// 体験版セーブロードクリア
}

/// <summary>
/// Numbers of the special (SP) sound files that dqCScene.GetSeSpFile turns into wav/SP_nnn.VAG.
/// The number is the one the name carries (SE_BAUMU82 is SP_082).
/// </summary>
public enum SeSpFileID
{
	SE_BAUMU82 = 82,
}

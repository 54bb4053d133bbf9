public enum CharaDataBit
{
	TENZEN,
}

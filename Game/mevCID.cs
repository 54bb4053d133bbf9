//音
public enum mevCID
{
	/// <summary>
	/// Consecutive values 0 through 4, with no gaps.
	/// </summary>
	mevCID_BASE		= 0,
	mevCID_SE		= 1,
	mevCID_FOOTSE	= 2,
	mevCID_TEXA		= 3,
	mevCID_EFFECT	= 4,
}

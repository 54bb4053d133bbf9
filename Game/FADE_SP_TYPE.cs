/// <summary>
/// FADE TYPE(特殊)
/// </summary>
/// <remarks>FadeSpecial.cs参照</remarks>
public enum FADE_SP_TYPE
{
	FADE_SP_DEF	= 0,		//通常フェード
	FADE_SP_FAST,			//高速フェード
	FADE_SP_SLOW,			//低速フェード

	/// <summary>
	/// FADE_SP_END is 3 and follows the three fade speeds.
	/// </summary>
	FADE_SP_END,			//フェードなし
};

public enum GETUSER_PARAM
{
	/// <summary>
	/// MAX reads the upper limit and NOW reads the current value.
	/// </summary>
	GETUSER_PARAM_MAX=0,		//最大で取る.
	GETUSER_PARAM_NOW,			//現在で取る.
}

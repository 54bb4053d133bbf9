public enum MENV_GETADR {
	/// <summary>
	/// Zero is the top position.
	/// </summary>
	MENV_GETADR_TOP = 0,			// トップの位置を求める.
	MENV_GETADR_BTM,				// 底の位置を求める.
	MENV_GETADR_NOW,				// 現在の位置を求める.
};

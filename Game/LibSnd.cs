// ストリームハンドルID
public enum eSTRMHDL_ID
{
	STRM_HDL_ID_0 = 0,
	STRM_HDL_ID_1,
	STRM_HDL_ID_2,
	STRM_HDL_ID_3,
	STRM_HDL_ID_4,
	STRM_HDL_ID_5,
	STRM_HDL_ID_MAX,
	/// <summary>
	/// The named roles reuse handles 0 to 5. STRM_HDL_ID_ME equals STRM_HDL_ID_SYS1 (2), so both
	/// use the same stream handle.
	/// </summary>
	STRM_HDL_ID_BGM 	= 0,
	STRM_HDL_ID_BTLBGM 	= 1,
	STRM_HDL_ID_SYS1	= 2,
	STRM_HDL_ID_SYS2 	= 3,
	STRM_HDL_ID_SYS3 	= 4,
	STRM_HDL_ID_EVENT1 	= 5,
	STRM_HDL_ID_ME = STRM_HDL_ID_2,
	
	STRM_HDL_ID_NONE = -1,
};
// ストリーム作成モード
public enum eSTRM_CREATEMODE {       // 作成モード
	STRM_CREATE_BGM,
	STRM_CREATE_VOICE,
};

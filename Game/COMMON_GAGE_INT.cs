using System;

/// <summary>
/// ゲージ値 (現在値・最大値): HP and MP of DQ_PERSON_STATUS_PARAM.
/// </summary>
[Serializable]
public struct COMMON_GAGE_INT
{
	public int now;
	public int max;
}

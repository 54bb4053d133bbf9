/*
 * Pairs a DQ_CMD mode with camera rotation flags.
 */
using UnityEngine;

// メニューモード(メニューシステムとスコープ管理するデータ.

public struct MENU_FUNC_INFO
{
	public DQ_CMD mode;
	public CCameraControl.RotFlag cam_ctrl_flag;

};

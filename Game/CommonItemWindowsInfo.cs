/*
 * Declares MoveForward and MoveBack methods that take no action when called.
 */
using UnityEngine;


// 共通アイテムウィンドウの初期化に必要な情報
public class CommonItemWindowsInfo
{
	public void MoveForward()
	{
		
	}
	
	public void MoveBack()
	{
		
	}
}

/*
 * Button window whose invoke entries hold the back action at 0 and close at 1.
 */
using UnityEngine;

public class FieldBackCloseButtonWindow : GUIDelayWindow
{
	public const int INVOKEINF_BACK  = 0;
	public const int INVOKEINF_CLOSE = 1;

	private enum ListIndex
	{
		MoveTween	= 0,
	};

	public FieldBackCloseButtonWindow()
	{
	}
}

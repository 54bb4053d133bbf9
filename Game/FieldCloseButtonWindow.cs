/*
 * Close button window whose close action sits at invoke entry 0.
 */
using UnityEngine;

public class FieldCloseButtonWindow : GUIDelayWindow
{
	public const int INVOKEINF_CLOSE = 0;

	private enum ListIndex
	{
		MoveTween	= 0,
	};

	public FieldCloseButtonWindow()
	{
	}
}
